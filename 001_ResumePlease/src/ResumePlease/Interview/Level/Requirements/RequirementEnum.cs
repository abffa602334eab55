using Sirenix.OdinInspector;

namespace ResumePlease.Interview.Level.Requirements
{
    /// <summary>
    /// 关卡招聘要求
    /// </summary>
    public enum RequirementEnum
    {
        /// <summary>
        /// None is zero, the default for a field of this type that was never set.
        /// </summary>
        None,
        [LabelText("年龄上限")]
        AgeLimit,
        [LabelText("需要实习经历")]
        InternshipRequired,
        [LabelText("证件有效")]
        ValidID,
        [LabelText("需要心理健康报告")]
        MentalCertRequired,
    }
}
