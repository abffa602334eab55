/*
 * Player progression data: one list names the position for each level, another gives the
 * experience each level requires, and LevelUpRequirement also declares the kinds of unlock a level
 * can grant.
 */
using ResumePlease.DormSystem.Config.So;
using System;
using System.Collections.Generic;
using BrabeLio.Localization;


namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class PlayerLevelConfig
    {
        public List<PositionLevel> positionLevels = new List<PositionLevel>();

        public List<LevelUpRequirement> levelUpRequirements = new List<LevelUpRequirement>();


        [Serializable]
        public class PositionLevel
        {
            public int level;  
            public FormattableLocalizationLabel positionName;
        }

        [Serializable]
        public class LevelUpRequirement
        {
            public int level;
            public int requiredExp;

            [Serializable]
            public class UnlockItem
            {
                public UnlockType type;
                public CommoditySo commoditySo;
                public int addCount;
            }

            /// <summary>
            /// The values are written out explicitly, so the integers Unity stores for enum fields
            /// stay the same if members are reordered.
            /// </summary>
            public enum UnlockType
            {
                None = 0,
                NewWIKI = 1,
                NewCommodity = 2,
                MoreReferralCode=3,

            }
        }
    }
}
