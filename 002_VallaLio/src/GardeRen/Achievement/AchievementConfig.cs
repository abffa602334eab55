using System;
using GardeRen.ConfigSo;
using VallaLio;

namespace GardeRen.Achievement
{
    /// <summary>
    /// 成就配置：各平台上的成就名
    /// </summary>
    [Serializable]
    public class AchievementConfig : BaseConfigSo
    {
        public string id;
        public string steamIdentifier;

        public AchievementBase GetAchievementBase()
        {
            // A new AchievementBase on every call, carrying only the Steam name.
            return new AchievementBase { steamIdentifier = steamIdentifier };
        }

        public string GetID()
        {
            return id;
        }

        public bool IsEnable()
        {
            // Every achievement config counts as enabled.
            return true;
        }
    }
}
