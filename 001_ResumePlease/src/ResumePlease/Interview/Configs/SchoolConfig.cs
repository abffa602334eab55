using System;
using System.Collections.Generic;
using GardeRen.ConfigSo;
using BrabeLio.Localization;

namespace ResumePlease.Interview.Configs
{
    /// <summary>
    /// 学校：名称和可选的院系
    /// </summary>
    [Serializable]
    public class SchoolConfig : BaseConfigSo
    {
        public string id;
        public FormattableLocalizationLabel name;
        public List<DepartmentConfig> departments = new List<DepartmentConfig>();
        public bool enable = true;

        public string GetID()
        {
            return id;
        }

        public bool IsEnable()
        {
            return enable;
        }
    }
}
