/*
 * Settings page that fills the resolution and date-format dropdowns from the setting manager's
 * lists. It sets every control to the saved current value without firing listeners, then wires
 * each control to write changes back. Resolution and fullscreen share one handler that applies
 * both values together. On Steam Deck both controls are locked, with fullscreen shown as on. The
 * font toggle writes straight to the localization manager, and the top navigation button is linked
 * down to this page's first control.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core;
using GardeRen.Localization;

namespace ResumePlease.UI.Start
{
    public class NormalSettingPageMenuUI : MenuUI
    {
        public TMP_Dropdown resolution;//分辨率下拉框
        public TMP_Dropdown dateFormatDrop;//日期格式下拉框
        public Toggle fullscreen;//全屏开关
        public Toggle normalFontToggle;//市面上通用字体开关
        [SerializeField] private Button _topNavigationButton;
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            //分辨率下拉框逻辑
            List<TMP_Dropdown.OptionData> optionDatas = GameSettingManager.Instance.resolutions.Select(item => new TMP_Dropdown.OptionData(item.ShowLabel())).ToList();
            // Options are added in the same order as the resolutions list, so a dropdown index
            // doubles as an index into that list in SetResolution.
            resolution.AddOptions(optionDatas);
            // Setting the value without notify keeps initialization from calling SetResolution.
            resolution.SetValueWithoutNotify(GameSettingManager.Instance.GetResolutionIndex(GameSettingManager.Instance.currentResolution));
            resolution.onValueChanged.AddListener(_ =>
            {
                SetResolution();
            });
            //日期格式下拉框
            dateFormatDrop.AddOptions(GameSettingManager.Instance.dateFormats.Select(item => new TMP_Dropdown.OptionData(item.ShowLabel())).ToList());
            dateFormatDrop.SetValueWithoutNotify(GameSettingManager.Instance.GetDateTimeFormatIndex(GameSettingManager.Instance.currentDateFormat));
            dateFormatDrop.onValueChanged.AddListener(_ =>
            {
                // Indexes dateFormats with the dropdown value, which relies on the options having
                // been added in list order above.
                GameSettingManager.Instance.SetDateTimeFormat(GameSettingManager.Instance.dateFormats[dateFormatDrop.value]);
            });
            //全屏开关
            fullscreen.SetIsOnWithoutNotify(GameSettingManager.Instance.currentFullscreen);
            fullscreen.onValueChanged.AddListener(_ =>
            {
                // Re-applies the currently selected resolution with the new fullscreen flag.
                SetResolution();
            });

            //steamdeck模式强制全屏
            if (GameSettingManager.Instance.IsSteamDeck)
            {
                resolution.SetValueWithoutNotify(GameSettingManager.Instance.GetResolutionIndex(GameSettingManager.Instance.currentResolution));
                // Only the controls are changed here. Because nothing is notified, SetResolution
                // is not called.
                fullscreen.SetIsOnWithoutNotify(true);
                resolution.interactable = false;
                fullscreen.interactable = false;
            }
            //根据本地保存的设置，设定全局字体开关
            normalFontToggle.SetIsOnWithoutNotify(GameLocalizationManager.Instance.NormalFont);
            normalFontToggle.onValueChanged.AddListener((isOn) =>
            {
                GameLocalizationManager.Instance.NormalFont = isOn;
            });
        }

        public override GameObject GetFirstSelected()
        {
            var navi = _topNavigationButton.navigation;
            // Pressing down from the top navigation button moves to whatever control this page
            // selects first. GetComponent gives null if that object has no Selectable.
            navi.selectOnDown = base.GetFirstSelected().GetComponent<Selectable>();
            _topNavigationButton.navigation = navi;
            return base.GetFirstSelected();
        }

        /// <summary>
        /// 设置分辨率
        /// </summary>
        private void SetResolution()
        {
            // Reads both controls at call time, so a change to either one applies the pair.
            GameSettingManager.Instance.SetResolution(GameSettingManager.Instance.resolutions[resolution.value], fullscreen.isOn);
        }
    }
}
