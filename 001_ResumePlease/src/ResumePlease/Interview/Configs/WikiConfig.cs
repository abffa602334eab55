using System;
using UnityEngine;
using BrabeLio.Localization;
using GardeRen.ConfigSo;
using GardeRen.SaveSystem;
using ResumePlease.DormSystem.Config.So;

namespace ResumePlease.Interview.Configs
{
    /// <summary>
    /// 百科条目：等级到了解锁，可带一件可领取的物品
    /// </summary>
    [Serializable]
    public class WikiConfig : BaseConfigSo
    {
        public string id;
        public bool enable = true;
        public int level;
        public FormattableLocalizationLabel title;
        public FormattableLocalizationLabel content;
        public bool canReceiveItem;
        public CommoditySo commoditySo;

        public string GetID()
        {
            return id;
        }

        public bool IsEnable()
        {
            return enable;
        }
    }

    [CreateAssetMenu(fileName = "Wiki", menuName = "ResumePlease/Wiki")]
    public class WikiSo : GameScriptableObject
    {
        public override BaseConfigSo Config => config;

        public WikiConfig config = new WikiConfig();
    }
}
