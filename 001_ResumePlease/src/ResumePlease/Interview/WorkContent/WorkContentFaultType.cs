namespace ResumePlease.Interview.WorkContent
{
    /// <summary>
    /// 工作内容回答的错误方式
    /// </summary>
    public enum WorkContentFaultType
    {
        /// <summary>
        /// None is zero, the default for a field of this type that was never set.
        /// </summary>
        None,
        Fault,
    }
}
