namespace ResumePlease.Interview.Document.Fields.Bhv
{
    /// <summary>
    /// 材料上可以加分的字段
    /// </summary>
    public class ScoreDocumentFieldBhv : GameUIComponentBhv
    {
    }
}
