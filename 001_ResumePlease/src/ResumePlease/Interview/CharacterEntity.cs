using System.Collections.Generic;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using GardeRen.Core;

namespace ResumePlease.Interview
{
    /// <summary>
    /// 一位面试者：配置、生成的信息和他带来的材料
    /// </summary>
    public class CharacterEntity : Entity
    {
        public InterviewCharacterConfig Config;
        public Information information;
        protected readonly List<CharacterDocument> documents = new List<CharacterDocument>();

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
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
        /// 进入面试：出示所有带来的、不需要追问的材料
        /// </summary>
        public virtual void InInterview()
        {
            foreach (var document in documents)
            {
                if (!document.without && !document.notShow) document.GenerateUI();
            }
        }

        public virtual void EndInterview()
        {
            documents.ForEach(item => item.DestroyUI());
        }

        /// <summary>
        /// 追问后出示之前没出示的材料
        /// </summary>
        public virtual void ShowNotShowDocument(DocumentEnum checkDocuement)
        {
            foreach (var document in GetDocuments(checkDocuement))
            {
                document.notShow = false;
                document.GenerateUI();
            }
            ResetFaultModel();
        }

        /// <summary>
        /// 材料变化后重新计算面试者身上的问题
        /// </summary>
        public virtual void ResetFaultModel()
        {
        }
    }

    public class Event_InterviewPuzzleComplete
    {
    }
}
