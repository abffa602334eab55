using System.Collections.Generic;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Faults;
using ResumePlease.Interview.Level;
using GardeRen.Core;

namespace ResumePlease.Interview
{
    /// <summary>
    /// 一位面试者：配置、生成的信息、他带来的材料和他身上的问题
    /// </summary>
    public class CharacterEntity : Entity
    {
        public InterviewCharacterConfig Config;
        public Information information;
        public CharacterFaultModel faultModel = new CharacterFaultModel();
        protected readonly List<CharacterDocument> documents = new List<CharacterDocument>();

        public IReadOnlyList<CharacterDocument> Documents => documents;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            // initData[0] must be an InterviewCharacterConfig; a missing first argument or one of
            // another type throws.
            Config = (InterviewCharacterConfig)initData[0];
        }

        public void AddDocument(CharacterDocument document)
        {
            documents.Add(document);
        }

        public List<CharacterDocument> GetDocuments(DocumentEnum type)
        {
            return documents.FindAll(item => item.type == type);
        }

        public CharacterDocument GetDocument(DocumentEnum type)
        {
            return documents.Find(item => item.type == type);
        }

        /// <summary>
        /// 进入面试：摆出所有带来的、主动出示的材料
        /// </summary>
        public virtual void InInterview()
        {
            foreach (var document in documents)
            {
                // Documents the character lacks or holds back stay hidden until
                // ShowNotShowDocument reveals them.
                if (!document.without && !document.notShow) document.GenerateUI();
            }
        }

        public virtual void EndInterview()
        {
            // Runs on every document, shown or not; DestroyUI also copes with ones whose UI was
            // never created.
            documents.ForEach(item => item.DestroyUI());
        }

        /// <summary>
        /// 被追问后拿出之前没出示的材料
        /// </summary>
        public virtual void ShowNotShowDocument(DocumentEnum checkDocuement)
        {
            foreach (var document in GetDocuments(checkDocuement))
            {
                // A document the character never brought can't be produced, even when asked for
                // it.
                if (document.without) continue;
                document.notShow = false;
                document.GenerateUI();
            }
            // Newly shown documents may now satisfy requirements, so faults are re-checked after
            // revealing them.
            ResetFaultModel();
        }

        /// <summary>
        /// 材料变了以后，不再违反的招聘要求从问题里去掉
        /// </summary>
        public virtual void ResetFaultModel()
        {
            // Drops every requirement whose check now passes; this list is only ever shrunk here.
            faultModel.requirementList.RemoveAll(item => item.GetCheckResult(this));
        }
    }
}
