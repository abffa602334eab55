/*
 * Drives one entry button in the wiki list. Setup binds the button to a wiki config, finds or
 * creates that config's save record in the shared game data, decides whether to show an unread
 * dot, joins the given ToggleGroup and labels itself with the config's level. When the toggle
 * turns on, the listener added in OnCmpAwake swaps the sprite, hides the dot and passes this entry
 * to the onToggle callback, which is how the owning list learns what was selected.
 */
using System;
using ResumePlease.Interview.Configs;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.SecondaryRight
{
    public class WikiEntryToggle :GameUIComponentBhv
    {
        [SerializeField]
        private Toggle _toggle;
        [SerializeField]
        private Image  targetImage;
        
        [SerializeField]
        private Sprite offSprite;
        
        [SerializeField]
        private Sprite onSprite;
        
        [SerializeField]
        private Image unRead;
        
        private WikiConfig _config;
        
        private Action<WikiEntryToggle> _onToggle;
        
        private WikiSaveData _saveData;

        public WikiConfig Config => _config;
        public WikiSaveData SaveData => _saveData;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            //给 toggle 添加 onToggle 事件
            if (_toggle != null)
            {
                _toggle.onValueChanged.AddListener((isOn) =>
                {
                    if (targetImage != null)
                    {
                        targetImage.sprite = isOn ? onSprite : offSprite;
                    }
                    
                    // The dot is hidden on every value change, whether on or off, so selecting an
                    // entry once clears the dot until Setup runs again.
                    unRead.gameObject.SetActive(false);
                    if (isOn)
                    {
                        _onToggle?.Invoke(this);
                    }
                });
            }
        }
        
        public void Setup(WikiConfig config,Action<WikiEntryToggle> onToggle,ToggleGroup toggleGroup)
        {
            _config = config;
            _onToggle = onToggle;
            // A new record is appended to the game data list, so later Setup calls and the panel's
            // unlock step all work on this same object instead of creating another.
            _saveData = SingletonEntity<GameSaveManager>.Instance.GameData.wikiSaveDatas
                .Find(item => item.wikiConfigID == _config.id);
            if (_saveData == null)
            {
                _saveData = new WikiSaveData
                {
                    wikiConfigID = _config.id,
                    unlocked = false,
                };
                SingletonEntity<GameSaveManager>.Instance.GameData.wikiSaveDatas.Add(_saveData);
            }
            // Example: game level 3, config level 2, not unlocked → dot shown; once the entry is
            // unlocked, or at game level 1, the dot stays hidden.
            bool showUnread = SingletonEntity<GameSaveManager>.Instance.GameData.level >= config.level && !_saveData.unlocked;
            unRead.gameObject.SetActive(showUnread);

            if (_toggle != null && toggleGroup != null)
            {
                _toggle.group = toggleGroup;
                toggleGroup.RegisterToggle(_toggle);
            }

            if (_toggle != null)
            {
                var label = _toggle.GetComponentInChildren<TextMeshProUGUI>(true);
                if (label != null && _config != null)
                {
                    label.text = $"Lv.{_config.level}";
                }

            }
        }
        
        public void ManuallyToggle()
        {
            // Every toggle is turned off first, so setting isOn to true is a real change even when
            // this toggle was already on. That makes onValueChanged fire and the selection
            // callback run.
            _toggle.group.SetAllTogglesOff();
            _toggle.isOn = true;
        }
        
    }
}
