using System;
using GardeRen.ConfigSo;

namespace ResumePlease.Interview.Configs
{
    /// <summary>
    /// 头像模板
    /// </summary>
    [Serializable]
    public class HeadImgTempleteConfig : BaseConfigSo
    {
        public string id;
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
