using System;
using UnityEngine;
using BrabeLio.Localization;
using ResumePlease.Interview.Level.Requirements;
using ResumePlease.Interview.QA;

namespace ResumePlease.Interview.Configs
{
    /// <summary>
    /// 关卡的一条招聘要求
    /// </summary>
    [Serializable]
    public class LevelRequirementConfig
    {
        public RequirementEnum requirementType;

        /// <summary>
        /// SerializeReference lets this hold any BaseRequirementConfig subclass and keep that
        /// subclass's own fields when saved.
        /// </summary>
        [SerializeReference]
        public BaseRequirementConfig config;

        public LocalizationLabel label;
    }

    /// <summary>
    /// 关卡里可以问的一个问题
    /// </summary>
    [Serializable]
    public class LevelQAItemConfig
    {
        public InterviewQAItemEnum qAItemEnum;
    }
}
