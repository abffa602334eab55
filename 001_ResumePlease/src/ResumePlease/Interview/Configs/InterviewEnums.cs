namespace ResumePlease.Interview.Configs
{
    /// <summary>
    /// 员工表上的绩效
    /// </summary>
    public enum EmployeeSheetPerformanceLevel
    {
        Low,
        Medium,
        High,
    }

    /// <summary>
    /// 居留事由
    /// </summary>
    public enum ResidenceReasonType
    {
        Study,
        Work,
    }
}
