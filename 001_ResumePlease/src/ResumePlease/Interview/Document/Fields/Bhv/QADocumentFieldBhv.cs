namespace ResumePlease.Interview.Document.Fields.Bhv
{
    /// <summary>
    /// 材料上可以拿来提问的字段
    /// </summary>
    public class QADocumentFieldBhv : GameUIComponentBhv
    {
    }
}
