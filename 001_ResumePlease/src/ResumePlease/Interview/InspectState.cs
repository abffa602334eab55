namespace ResumePlease.Interview
{
    /// <summary>
    /// 当前的检查方式（决定光标样式）
    /// </summary>
    public enum InspectState
    {
        /// <summary>
        /// Basic is value 0, so it is the default state.
        /// </summary>
        Basic,
        QA,
        Score,
    }
}
