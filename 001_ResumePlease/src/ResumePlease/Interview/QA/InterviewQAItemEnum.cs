namespace ResumePlease.Interview.QA
{
    /// <summary>
    /// 可以问面试者的问题
    /// </summary>
    public enum InterviewQAItemEnum
    {
        /// <summary>
        /// None is zero, the default for a field of this type that was never set.
        /// </summary>
        None,
        WorkContent,
        HistoryFeedback,
        TestScore,
        SkillQuestion,
    }
}
