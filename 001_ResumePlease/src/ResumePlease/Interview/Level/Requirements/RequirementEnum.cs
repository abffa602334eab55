namespace ResumePlease.Interview.Level.Requirements
{
    /// <summary>
    /// 关卡招聘要求
    /// </summary>
    public enum RequirementEnum
    {
        None,
    }
}
