using UnityEngine;
using GardeRen.Core.Singletons;
using ResumePlease.Interview.Document.Bhv;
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

        /// <summary>
        /// 在面试界面上生成这份材料（只生成一次）
        /// </summary>
        public void GenerateUI()
        {
            if (documentBhv != null || prefab == null) return;
            var panel = SingletonEntity<GameUIManager>.Instance.GetPanel(UIPanelEnum.Interview) as InterviewUIPanel;
            documentBhv = panel.CreateDocument(prefab) as IDocumentBhv;
        }

        public void DestroyUI()
        {
            if (documentBhv is Component component && component)
            {
                Object.Destroy(component.gameObject);
            }
            documentBhv = null;
        }
    }
}
