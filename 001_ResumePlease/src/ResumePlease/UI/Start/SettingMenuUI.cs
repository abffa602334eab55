/*
 * Settings menu that fills the resolution and date-format dropdowns from the setting manager's
 * lists. It shows the current values without firing listeners, then wires each control to save its
 * changes. Resolution and fullscreen both call SetResolution, which applies the selected
 * resolution together with the fullscreen state. On Steam Deck both controls are disabled, with
 * fullscreen shown as on. The font toggle updates the localization manager directly.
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
    public class SettingMenuUI : MenuUI
    {
        public TMP_Dropdown resolution;//分辨率下拉框
        public TMP_Dropdown dateFormatDrop;//日期格式下拉框
        public Toggle fullscreen;//全屏开关
        public Toggle normalFontToggle;//市面上通用字体开关

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            //分辨率下拉框逻辑
            List<TMP_Dropdown.OptionData> optionDatas = GameSettingManager.Instance.resolutions.Select(item => new TMP_Dropdown.OptionData(item.ShowLabel())).ToList();
            // The dropdown index matches the position in the resolutions list, which SetResolution
            // depends on.
            resolution.AddOptions(optionDatas);
            // Without notify, so the initial value does not apply a resolution.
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
                // The dropdown index is used directly as an index into dateFormats, so the option
                // order must match the list.
                GameSettingManager.Instance.SetDateTimeFormat(GameSettingManager.Instance.dateFormats[dateFormatDrop.value]);
            });
            //全屏开关
            fullscreen.SetIsOnWithoutNotify(GameSettingManager.Instance.currentFullscreen);
            fullscreen.onValueChanged.AddListener(_ =>
            {
                // Toggling fullscreen reapplies the selected resolution with the new flag.
                SetResolution();
            });
            //steamdeck模式强制全屏
            if (GameSettingManager.Instance.IsSteamDeck)
            {
                resolution.SetValueWithoutNotify(GameSettingManager.Instance.GetResolutionIndex(GameSettingManager.Instance.currentResolution));
                // The controls are updated without notification, so no resolution change is
                // applied here.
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

        /// <summary>
        /// 设置分辨率
        /// </summary>
        private void SetResolution()
        {
            // Combines the dropdown's resolution with the toggle's current state.
            GameSettingManager.Instance.SetResolution(GameSettingManager.Instance.resolutions[resolution.value], fullscreen.isOn);
        }
    }
}
