namespace ResumePlease.Interview.Level.Fault
{
    /// <summary>
    /// 材料字段的错误方式
    /// </summary>
    public enum DocumentFieldFaultType
    {
        Random,
    }

    /// <summary>
    /// 材料的错误方式
    /// </summary>
    public enum DocumentFaultType
    {
        FieldFault,
    }
}
