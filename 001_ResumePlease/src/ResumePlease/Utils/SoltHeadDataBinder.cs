/*
 * Fills one save-slot row from a SoltHeadData. Day and money go through localized format labels,
 * the date through the current date format setting, and the auto-save mark is toggled by
 * ShowAutoSaveText. The date is formatted only when the row is bound, so a format change shows
 * after the next bind. The buttons are only exposed as fields.
 */
using UnityEngine;
using GardeRen;
using BrabeLio.Localization;
using TMPro;
using UnityEngine.UI;

namespace ResumePlease.Utils
{
    public class SoltHeadDataBinder : XDataBinder<SoltHeadData>
    {
        public TextMeshProUGUI dayText;
        public TextMeshProUGUI moneyText;
        public TextMeshProUGUI dateText;
        public GameObject autoSaveMark;
        public Button button;
        public Button deleteButton;

        /// <summary>
        /// 天数、金钱、按设置的日期格式显示的存档时间、自动存档标记
        /// </summary>
        protected override void OnBind(SoltHeadData data)
        {
            dayText.SetLocalizationLabelFormat(new LocalizationLabel("UI", "Solt_Day"), data.day);
            moneyText.SetLocalizationLabelFormat(new LocalizationLabel("UI", "Solt_Money"), data.money);
            dateText.text = GameSettingManager.Instance.currentDateFormat.FormatDate(data.date);
            autoSaveMark.SetActive(data.ShowAutoSaveText);
        }
    }
}
