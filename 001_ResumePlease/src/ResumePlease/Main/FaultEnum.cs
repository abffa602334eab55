namespace ResumePlease.Main
{
    /// <summary>
    /// 错误模板的类别
    /// </summary>
    public enum FaultEnum
    {
        DocumentFault,
    }
}
