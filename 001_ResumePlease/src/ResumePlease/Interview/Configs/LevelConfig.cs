using System;
using System.Collections.Generic;
using UnityEngine;
using BrabeLio.Localization;
using GardeRen.ConfigSo;
using GardeRen.SaveSystem;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.QA;

namespace ResumePlease.Interview.Configs
{
    /// <summary>
    /// 一天（关卡）的配置：时间、规则、要求、问题、加分项和面试者池
    /// </summary>
    [Serializable]
    public class LevelConfig : BaseConfigSo
    {
        [Serializable]
        public class NewsConfig
        {
            public FormattableLocalizationLabel label;
        }

        public string id;
        public bool enable = true;
        public int day;
        public bool assessment;
        public bool customLevel;
        public bool customRandomSeed;
        public int randomSeed;
        public UI.CustomModeType customModeType;
        public bool customTutorial;
        public bool enableQAButton;
        public bool enableElectricButton;
        public bool enableDepartmentMail;
        public bool enableOvertime = true;
        public bool noShowGraduate;
        public bool noShowInternCret;
        public bool unlimitedTime;
        /// <summary>
        /// Clock hours the day starts and ends at; the defaults give a nine-hour day, 9 to 18.
        /// </summary>
        public int dayStartTime = 9;
        public int dayEndTime = 18;
        /// <summary>
        /// 一天的时长（分钟）
        /// </summary>
        public float officeTime = 5;
        public float easyModeOfficeTime = 8;
        /// <summary>
        /// 简单模式下每位面试者计时的上限（分钟）
        /// </summary>
        public float easyModeSingleTimeLimit = 1;
        public int pieceworkModeTargetInterviewCount = 10;
        public bool stopTimeInFistOne;
        public bool disableSelectField;
        public bool disableWarning;
        public bool limitFaultCount;
        public int faultCountLimit = 3;
        public int faultMargin;
        public List<LevelRequirementConfig> requirements = new List<LevelRequirementConfig>();
        public List<LevelQAItemConfig> qaConfigs = new List<LevelQAItemConfig>();
        public List<InterviewQAItemEnum> qaItemsOnlyTakeInspect = new List<InterviewQAItemEnum>();
        public List<LevelScoreItemConfig> scoreItemConfigs = new List<LevelScoreItemConfig>();
        public List<LevelCharacterGenerateConfig> characters = new List<LevelCharacterGenerateConfig>();
        public List<NewsConfig> news = new List<NewsConfig>();
        public FormattableLocalizationLabel reqLabel = new FormattableLocalizationLabel();

        public string GetID()
        {
            return id;
        }

        public bool IsEnable()
        {
            return enable;
        }
    }

    /// <summary>
    /// Asset wrapper only; the level data itself lives in config.
    /// </summary>
    [CreateAssetMenu(fileName = "Level", menuName = "ResumePlease/Level")]
    public class LevelConfigSo : GameScriptableObject
    {
        public override BaseConfigSo Config => config;

        public LevelConfig config = new LevelConfig();
    }

    /// <summary>
    /// 关卡的加分项
    /// </summary>
    [Serializable]
    public class LevelScoreItemConfig
    {
        public InterviewScoreItemEnum scoreItemEnum;
        public int score;
        /// <summary>
        /// 含{0}（分数）的文本
        /// </summary>
        public FormattableLocalizationLabel label;
    }

    /// <summary>
    /// 关卡的一个面试者池：按权重抽取面试者
    /// </summary>
    [Serializable]
    public class LevelCharacterGenerateConfig
    {
        public enum GenerateEnum
        {
            /// <summary>
            /// 按权重随机抽取
            /// </summary>
            Default,
            /// <summary>
            /// 按顺序，每位只出现一次
            /// </summary>
            Order,
        }

        [Serializable]
        public class CharacterWithWeightConfig
        {
            /// <summary>
            /// Relative weight: with weights 1, 1 and 2, the third character is picked half the
            /// time.
            /// </summary>
            public int weight = 1;
            public CharacterGenerateConfig character;
        }

        [Serializable]
        public class CharacterGenerateConfig
        {
            [Serializable]
            public class CharacterGenerateFaultConfig
            {
                public GenerateCharacterFaultType faultType;
                public int requirementIndex;
                public FaultTemplateSo template;
                public InterviewQAItemEnum qaItemEnum;
            }

            /// <summary>
            /// character and faultConfig together describe one interviewee to generate;
            /// ExportCharacterModel stores this object with a seed.
            /// </summary>
            public InterviewCharacterSo character;
            public CharacterGenerateFaultConfig faultConfig = new CharacterGenerateFaultConfig();
        }

        /// <summary>
        /// 第几位面试者起使用这个池（从0开始）
        /// </summary>
        public int index;
        public GenerateEnum type;
        public List<CharacterWithWeightConfig> characters = new List<CharacterWithWeightConfig>();
    }
}
