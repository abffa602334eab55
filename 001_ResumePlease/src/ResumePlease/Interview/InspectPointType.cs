namespace ResumePlease.Interview
{
    /// <summary>
    /// 质询点（找到的面试者问题）
    /// </summary>
    public enum InspectPointType
    {
        /// <summary>
        /// Must stay 0, the default value. HasFault treats None as no point found.
        /// </summary>
        None = 0,
        NameMismatch,
        BirthDateMismatch,
        SchoolMismatch,
        GradTimeMismatch,
        InternTimeMismatch,
        TooOld,
        NoInternship,
        ExpiredID,
        MentalUnstable,
        QAWorkContent,
        QAHistoryFeedback,
        QATestScore,
        QASkillQuestion,
        NoMentalCert,
    }
}
