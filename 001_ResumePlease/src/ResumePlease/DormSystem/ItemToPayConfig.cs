using System;
using GardeRen.ConfigSo;

namespace ResumePlease.DormSystem
{
    /// <summary>
    /// 宿舍电脑上要付的账单
    /// </summary>
    [Serializable]
    public class ItemToPayConfig : BaseConfigSo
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
