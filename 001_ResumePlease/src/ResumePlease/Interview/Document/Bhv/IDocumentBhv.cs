namespace ResumePlease.Interview.Document.Bhv
{
    /// <summary>
    /// 面试材料在界面上的表现
    /// </summary>
    public interface IDocumentBhv
    {
        CharacterDocument Document { get; }

        void Bind(CharacterDocument document);
    }
}
