namespace ResumePlease.Interview.Level
{
    /// <summary>
    /// 加分项，数值即配置ID
    /// </summary>
    public enum InterviewScoreItemEnum
    {
        /// <summary>
        /// Each value must stay equal to its config ID; the member names only mirror those numbers.
        /// </summary>
        None = 0,
        S10010 = 10010,
        S10020 = 10020,
        S10030 = 10030,
        S10060 = 10060,
        S10070 = 10070,
        S10080 = 10080,
        S10090 = 10090,
        S10100 = 10100,
    }

    /// <summary>
    /// 生成面试者时给他加上的问题
    /// </summary>
    public enum GenerateCharacterFaultType
    {
        None,
        Requirement,
        FaultTemplate,
        QA,
    }
}
