using System.Collections.Generic;
using UnityEngine;
using GardeRen.Core.Singletons;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.UI.Interview;

namespace ResumePlease.Interview.Document
{
    /// <summary>
    /// 面试者的一份材料：可能没有带（without），也可能先不出示（notShow）
    /// </summary>
    public class CharacterDocument
    {
        public DocumentEnum type;
        public GameObject prefab;
        public bool notShow;
        public bool without;
        public IDocumentBhv documentBhv;
        public readonly List<IDocumentField> fields = new List<IDocumentField>();

        public T GetField<T>() where T : class, IDocumentField
        {
            // First field of type T or of a subclass of it; null when there is none.
            return fields.Find(item => item is T) as T;
        }

        public IDocumentField GetField(DocumentFieldEnum fieldEnum)
        {
            return fields.Find(item => item.GetFieldEnum() == fieldEnum);
        }

        /// <summary>
        /// 在面试界面上生成这份材料（只生成一次）
        /// </summary>
        public void GenerateUI()
        {
            // Already generated or no prefab: nothing to do, so repeated calls don't create
            // duplicate UI.
            if (documentBhv != null || prefab == null) return;
            var panel = SingletonEntity<GameUIManager>.Instance.GetPanel(UIPanelEnum.Interview) as InterviewUIPanel;
            // The cast yields null when the created object isn't an IDocumentBhv, and Bind is then
            // skipped.
            documentBhv = panel.CreateDocument(prefab) as IDocumentBhv;
            documentBhv?.Bind(this);
        }

        public void DestroyUI()
        {
            // Unity's null check also skips a component already destroyed. documentBhv is reset
            // either way, so GenerateUI can build it again.
            if (documentBhv is Component component && component)
            {
                Object.Destroy(component.gameObject);
            }
            documentBhv = null;
        }
    }

    /// <summary>
    /// 实习证明：一段实习的公司、部门和时长
    /// </summary>
    public class InternCretDocument : CharacterDocument
    {
        public Information.InternInformation InternInformation;

        /// <summary>
        /// Throws when the document has no InternTimeField.
        /// </summary>
        public int InternTimeValue => GetField<InternTimeField>().Value;

        public CompanyConfig CompanyConfig => InternInformation.company.GetCompanyConfig();

        public CompanyDepartmentConfig DepartmentConfig => InternInformation.company.GetDepartmentConfig();
    }
}
