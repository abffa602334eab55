/*
 * Drives the custom-mode setup screen. Character-type toggles, document toggles, the mode selector
 * and the Q&A toggle are read into a CustomModeModel. The start button turns that model into a
 * level config and passes it to the GameManager's InterviewIn. Every change to a character-type
 * toggle runs two refreshes in order: the first keeps at least one type checked and locks a lone
 * checked type, and the second marks the documents the checked types require. Awake also runs both
 * refreshes once, after the listeners are attached, so the starting state follows the same rules.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.CustomMode;
using ResumePlease.Interview.Document;
using ResumePlease.UI.Start;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI
{
    [Serializable]
    public class CharacterTypeToggle
    {
        public CustomModeCharacterType characterType;
        public Toggle toggle;
    }

    [Serializable]
    public class DocumentTypeToggle
    {
        public DocumentEnum documentType;
        public Toggle toggle;
    }

    public class CustomModePanel : MenuUI
    {
        [SerializeField] private Button _startButton;
        [SerializeField] private CustomModeSelectEntry _customModeSelectEntry;
        [SerializeField] private Toggle _enableQAToggle;

        [SerializeField] private List<CustomModeCharacterTypeToggle> _characterTypeToggles = new();
        
        [SerializeField] private List<CustomModeDocumentToggle> _documentToggles = new();

        protected override void Awake()
        {
            base.Awake();

            foreach (var characterTypeToggle in _characterTypeToggles)
            {
                characterTypeToggle.Toggle.onValueChanged.AddListener(delegate(bool _)
                {
                    RefreshCharacterTypeToggleInteractable();
                    RefreshRequiredDocumentToggles();
                });
            }
            
            RefreshCharacterTypeToggleInteractable();
            RefreshRequiredDocumentToggles();

            // The model is rebuilt on every click, so each start gets a fresh random seed.
            _startButton.onClick.AddListener(() =>
            {
                var model = GetCustomModeModel();
                var config = CustomModeLevelConfigGenerator.GenerateConfig(model);
                
                var gameManager = SingletonEntity<GameManager>.Instance;
                gameManager.InterviewIn(config);
            });
        }

        /// <summary>
        /// Counts the checked types. With none checked, it checks the first toggle and returns.
        /// Because the listeners are already attached, that assignment fires onValueChanged and
        /// re-enters this method with a count of one. With exactly one checked, that toggle becomes
        /// non-interactable so it cannot be cleared, and with two or more all stay clickable.
        /// Example: Graduate on and Social off gives a count of 1, so Graduate is locked and Social
        /// stays clickable. The list must hold at least one toggle.
        /// </summary>
        private void RefreshCharacterTypeToggleInteractable()
        {
            int count = 0;
            
            foreach (var characterTypeToggle in _characterTypeToggles)
            {
                if (characterTypeToggle.isOn)
                {
                    count++;
                }
            }

            if (count == 0)
            {
                _characterTypeToggles[0].Toggle.isOn = true;
                return;
            }
            
            foreach (var characterTypeToggle in _characterTypeToggles)
            {
                characterTypeToggle.Toggle.interactable = count != 1 || !characterTypeToggle.isOn;
            }
        }
        
        /// <summary>
        /// Graduate requires the IDCard and Social requires the PermanentID; every other document
        /// is released.
        /// </summary>
        private void RefreshRequiredDocumentToggles()
        {
            bool hasGraduate = _characterTypeToggles.Exists((characterTypeToggle) => characterTypeToggle.CharacterType == CustomModeCharacterType.Graduate && characterTypeToggle.isOn);
            bool hasSocial = _characterTypeToggles.Exists((characterTypeToggle) => characterTypeToggle.CharacterType == CustomModeCharacterType.Social && characterTypeToggle.isOn);
            
            foreach (var documentToggle in _documentToggles)
            {
                // Because && binds tighter than ||, this reads as (Graduate and IDCard) or (Social
                // and PermanentID).
                bool required = hasGraduate && documentToggle.Document == DocumentEnum.IDCard
                                || hasSocial && documentToggle.Document == DocumentEnum.PermanentID;
                
                documentToggle.SetRequired(required);
            }
        }

        /// <summary>
        /// Random.Range with int arguments excludes its upper bound, so the seed can be any int
        /// except int.MaxValue.
        /// </summary>
        public CustomModeModel GetCustomModeModel()
        {
            var customModeModel = new CustomModeModel
            {
                randomSeed = UnityEngine.Random.Range(int.MinValue, int.MaxValue),
            };
            
            foreach (var characterTypeToggle in _characterTypeToggles)
            {
                if (!characterTypeToggle.isOn)
                    continue;

                customModeModel.characterTypes.Add(characterTypeToggle.CharacterType);
            }

            // Each document type is added once, even if several toggles share that type. A
            // document whose linked character type is off reads as not on and is skipped here.
            foreach (var documentToggle in _documentToggles)
            {
                if (!documentToggle.isOn)
                    continue;
                
                var documentType = documentToggle.Document;
                
                if (customModeModel.documentTypes.Contains(documentType))
                    continue;
                    
                customModeModel.documentTypes.Add(documentType);
            }

            customModeModel.type = _customModeSelectEntry.ModeType;
            customModeModel.qaEnabled = _enableQAToggle.isOn;
            
            return customModeModel;
        }
    }
}
