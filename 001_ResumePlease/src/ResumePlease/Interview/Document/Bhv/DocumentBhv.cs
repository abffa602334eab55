using ResumePlease.Interview.Document.Fields;
using ResumePlease.UI.Interview.Components;

namespace ResumePlease.Interview.Document.Bhv
{
    /// <summary>
    /// 一份材料的界面：把材料的字段填进各字段组件
    /// </summary>
    public class DocumentBhv : GameUIComponentBhv, IDocumentBhv
    {
        public CharacterDocument Document { get; private set; }

        public virtual void Bind(CharacterDocument document)
        {
            Document = document;
            // true includes inactive children, so fields hidden at bind time are filled too.
            foreach (var fieldUI in GetComponentsInChildren<DocumentFieldUIComponent>(true))
            {
                // A fieldEnum the document doesn't have binds null.
                fieldUI.Bind(document.GetField(fieldUI.fieldEnum));
            }
        }
    }

    /// <summary>
    /// 实习证明的界面
    /// </summary>
    public class InternCretDocumentBhv : DocumentBhv
    {
        public InternCretDocument document => Document as InternCretDocument;
    }
}
