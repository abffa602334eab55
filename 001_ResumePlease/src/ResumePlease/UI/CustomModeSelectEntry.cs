/*
 * Lets the player step through a serialized list of custom modes with previous and next buttons.
 * For each mode it shows the localized name, detail text, icon and the best score saved for that
 * mode. The selected mode's type is exposed through ModeType, which the custom-mode panel reads
 * when building its model. Awake selects index 0, so the list needs at least one entry.
 */
using System.Collections.Generic;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using BrabeLio.Localization;

namespace ResumePlease.UI
{
    public enum CustomModeType
    {
        NONE,
        Custom,
        Prob3Lines,
        Mode1,
        Mode2,
        Mode3,
    }
    
    [System.Serializable]
    public class CustomModeWithLocalization
    {
        public CustomModeType modeType;
        public FormattableLocalizationLabel modeName;
        public FormattableLocalizationLabel modeDetail;
        public Sprite modeIcon;
    }
    
    public class CustomModeSelectEntry : MonoBehaviour
    {
        [SerializeField] private Button _lastButton;
        [SerializeField] private Button _nextButton;
        [SerializeField] private TextMeshProUGUI _modeNameText;
        [SerializeField] private TextMeshProUGUI _modeDetailText;
        [SerializeField] private TextMeshProUGUI _maxScoreText;
        [SerializeField] private Image _modeIconImage;
        [SerializeField] private List<CustomModeWithLocalization> _customModeWithLocalizations;
        
        private CustomModeType _modeType;
        public CustomModeType ModeType => _modeType;
        
        private int _currentModeIndex = 0;

        private void Awake()
        {
            _lastButton.onClick.AddListener(SelectLastMode);
            _nextButton.onClick.AddListener(SelectNextMode);
            SelectMode(0);
        }

        private void SelectLastMode()
        {
            SelectMode(_currentModeIndex - 1);
        }
        
        private void SelectNextMode()
        {
            SelectMode(_currentModeIndex + 1);
        }

        /// <summary>
        /// The index is not clamped here. Instead, the previous button is hidden at index 0 and the
        /// next button at the last index, so clicks can only move within the list. Example: with
        /// three modes, index 2 shows only the previous button.
        /// </summary>
        private void SelectMode(int modeIndex)
        {
            _currentModeIndex = modeIndex;
            var customModeWithLocalization = _customModeWithLocalizations[_currentModeIndex];
            _modeType = customModeWithLocalization.modeType;
            
            _modeNameText.SetLocalizationLabel(customModeWithLocalization.modeName);
            _modeDetailText.SetLocalizationLabel(customModeWithLocalization.modeDetail);
            _modeIconImage.sprite = customModeWithLocalization.modeIcon;
            
            _lastButton.gameObject.SetActive(_currentModeIndex > 0);
            _nextButton.gameObject.SetActive(_currentModeIndex < _customModeWithLocalizations.Count - 1);

            var gameSaveManager = SingletonEntity<GameSaveManager>.Instance;
            // TryGetValue leaves maxScore at 0 when the mode has no recorded score, so a mode
            // never played shows 0.
            gameSaveManager.PlayerData.statisticData.customModeMaxScore.TryGetValue(_modeType, out int maxScore);
            _maxScoreText.SetFormat(maxScore);
        }
    }
}
