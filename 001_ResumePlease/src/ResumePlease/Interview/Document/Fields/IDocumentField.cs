namespace ResumePlease.Interview.Document.Fields
{
    /// <summary>
    /// 材料上的一个字段；字段的具体类型决定它能和什么对质
    /// </summary>
    public interface IDocumentField
    {
        bool IsFault { get; }

        object GetFieldEnum();
    }
}
