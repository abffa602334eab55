/*
 * Binds special interview characters to their own typed configs. Two attributes tag config and
 * character classes with a string id, and C46 uses the same id for both. The generic base checks
 * in Awake that the character is flagged special and that its specialConfig has the expected type,
 * and throws otherwise. C46 replaces its mental certificate with a puzzle document and reveals the
 * certificate only when a puzzle-complete event arrives.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.UI;
using ResumePlease.UI.Interview;
using UnityEngine;
using GardeRen.AttributeType;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UI;

namespace ResumePlease.Interview.Character
{
    /// <summary>
    /// Tags a special-character config class with a string id, returned through Id(); here
    /// C46CharacterConfig carries "C46" and CommonCharacterConfig carries "Common".
    /// </summary>
    public class SpeicalCharacterConfigAttribute : BaseAttribute
    {
        public string id;
        public override string Id()
        {
            return id;
        }

        public SpeicalCharacterConfigAttribute(string id)
        {
            this.id = id;
        }
    }
    /// <summary>
    /// Tags the character class rather than its config; C46Character uses the same id as
    /// C46CharacterConfig.
    /// </summary>
    public class SpeicalCharacterAttribute : BaseAttribute
    {
        public string id;
        public override string Id()
        {
            return id;
        }

        public SpeicalCharacterAttribute(string id)
        {
            this.id = id;
        }
    }
    [System.Serializable]
    public class BaseSpeicalCharacterConfig
    {
        public string name;
        public List<DocumentPrefabConfig> documents;
        public List<GameObject> speicalDocuments;
        public bool unlockNextButtonAfterHello;
        
    }

    public class BaseSpeicalCharacter<T> : CharacterEntity where T : BaseSpeicalCharacterConfig
    {
 
        /// <summary>
        /// Hides the base Config. Inside subclasses, Config is the typed special config, while
        /// base.Config is the character config whose special flag and specialConfig are read in
        /// Awake.
        /// </summary>
        protected T Config;
        
        /// <summary>
        /// After the base Awake, throws if the character is not flagged special or if its
        /// specialConfig is not a T, so Config is never left unset on an entity that was built
        /// successfully.
        /// </summary>
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            if (!base.Config.special)
            {
                throw new Exception("不应该创建特殊角色实体");
            }
            if(base.Config.specialConfig is T config)
            {
                Config = config;
            }
            else
            {
                throw new Exception("特殊角色配置错误");
            }
        }
    }
    
    [Serializable]
    [SpeicalCharacterConfig("C46")]
    public class C46CharacterConfig : BaseSpeicalCharacterConfig
    {
        public GameObject e32prefab;
    }
    
    [SpeicalCharacter("C46")]
    public class C46Character : BaseSpeicalCharacter<C46CharacterConfig>
    {
        private GameUIComponentBhv mentalCertUI;
        private GameUIComponentBhv puzzleObj;
        public override void InInterview()
        {
            base.InInterview();
        }
        

        /// <summary>
        /// Only the mental certificate goes down this path: the document is marked as shown and its
        /// UI is built but kept hidden, and a puzzle made from e32prefab is placed on the interview
        /// panel in its place. Every other document goes through the base method.
        /// </summary>
        public override void ShowNotShowDocument(DocumentEnum checkDocuement)
        {
            Subscribe<Event_InterviewPuzzleComplete>(PuzzleComplete);
            if (checkDocuement == DocumentEnum.MentalCert)
            {
                // Uses the first match, so at least one MentalCert document must exist or the
                // index throws.
                var doc = GetDocuments(checkDocuement)[0];
                doc.notShow = false;
                doc.GenerateUI();
                mentalCertUI = doc.documentBhv as GameUIComponentBhv;
                mentalCertUI.gameObject.SetActive(false);
                var panel = SingletonEntity<GameUIManager>.Instance.GetPanel(UIPanelEnum.Interview) as InterviewUIPanel;
                puzzleObj = panel.CreateDocument(Config.e32prefab) as GameUIComponentBhv;
                ResetFaultModel();
            }
            else
            {
                base.ShowNotShowDocument(checkDocuement);
            }
        }
        
        /// <summary>
        /// Swaps the puzzle for the certificate: the hidden certificate moves to the puzzle's
        /// position and becomes visible. The puzzle is then destroyed and its reference cleared, so
        /// EndInterview does not destroy it a second time.
        /// </summary>
        private void PuzzleComplete(Event_InterviewPuzzleComplete complete)
        {
            mentalCertUI.transform.position = puzzleObj.transform.position;
            mentalCertUI.gameObject.SetActive(true);
            UnityEngine.Object.Destroy(puzzleObj.gameObject);
            puzzleObj = null;
        }

        /// <summary>
        /// Destroys a puzzle that was never finished and removes the completion handler, so this
        /// character stops reacting to puzzle events after its interview ends.
        /// </summary>
        public override void EndInterview()
        {
            base.EndInterview();
            if (puzzleObj != null)
            {
                UnityEngine.Object.Destroy(puzzleObj.gameObject);
                puzzleObj = null;
            }
            UnSubscribe<Event_InterviewPuzzleComplete>(PuzzleComplete);
        }
    }
    [Serializable]
    [SpeicalCharacterConfig("Common")]
    public class CommonCharacterConfig : BaseSpeicalCharacterConfig
    {
        
    }
    
    
    
}
