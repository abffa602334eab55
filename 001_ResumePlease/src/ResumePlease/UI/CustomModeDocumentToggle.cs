/*
 * Shows or hides one document choice in the custom-mode setup, depending on whether its linked
 * character-type toggle is on, and lets the panel force the document on. Awake sets the label and
 * hides the entry when the linked type is off. It then subscribes to that type toggle, so
 * visibility keeps following it. The CV entry is made non-interactable and unlinked from any type
 * toggle, so it reports only its own toggle state.
 */
using ResumePlease.Interview.Document;
using ResumePlease.Utils;
using UnityEngine;
using UnityEngine.UI;
using BrabeLio.Localization;

namespace ResumePlease.UI
{
    public class CustomModeDocumentToggle : MonoBehaviour
    {
        [SerializeField] private CustomModeCharacterTypeToggle _characterTypeToggle;
        [SerializeField] private DocumentEnum _documentType;
        [SerializeField] private FormattableLocalizationLabel _documentNameLabel;
        [Header("References")]
        [SerializeField] private Toggle _toggle;
        [SerializeField] private TMPro.TextMeshProUGUI _documentNameText;

        private Navigation _baseNavigation;

        public virtual DocumentEnum Document => _documentType;
        public Toggle Toggle => _toggle;

        /// <summary>
        /// A document counts as selected only when its own toggle is on and, if it is linked, its
        /// character-type toggle is on too. A checked document under an unchecked type therefore
        /// reads false.
        /// </summary>
        public virtual bool isOn
        {
            get
            {
                if (_characterTypeToggle == null)
                    return _toggle.isOn;
                
                if (!_characterTypeToggle.isOn)
                    return false;
                    
                return _toggle.isOn;
            }
        }

        /// <summary>
        /// A required document is checked and locked. Releasing it unlocks the toggle but keeps its
        /// current check state. CV returns early, so the lock set in Awake stays.
        /// </summary>
        public void SetRequired(bool required)
        {
            if (_documentType == DocumentEnum.CV)
                return;
            
            if (required)
            {
                _toggle.isOn = true;
            }
                
            _toggle.interactable = !required;
        }

        private void Awake()
        {
            _documentNameText.SetLocalizationLabel(_documentNameLabel);
            RefreshActiveState();

            if (_documentType == DocumentEnum.CV)
            {
                _toggle.interactable = false;
                _characterTypeToggle = null;
                return;
            }
                
            if (_characterTypeToggle != null)
            {
                _characterTypeToggle.Toggle.onValueChanged.AddListener((bool isOn) => RefreshActiveState());
            }

            _baseNavigation = _toggle.navigation;
        }

        private void RefreshActiveState()
        {
            if (_characterTypeToggle == null)
                return;
            
            gameObject.SetActive(_characterTypeToggle.isOn);
        }
    }
}
