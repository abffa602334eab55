using System;
using BrabeLio.Localization;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.Interview.SecondaryPanel
{
    /// <summary>
    /// 左侧面板的按钮（上班/下班、加班）：文字随状态变化，可用时点击执行动作
    /// </summary>
    public class LeftButtonUI : GameUIComponentBhv
    {
        [SerializeField] private Button button;
        [SerializeField] private TextMeshProUGUI text;

        /// <summary>
        /// This is kept apart from button.interactable. Call RefreshInteractableGameObject after
        /// changing it so the button's look matches.
        /// </summary>
        public bool Interactable { get; set; }

        public event Action onPerformAction;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            button.onClick.AddListener(() =>
            {
                // Clicks are dropped while Interactable is false, even if the button still looks
                // clickable.
                if (Interactable) onPerformAction?.Invoke();
            });
        }

        public void SetButtonTMP(LocalizationLabel label)
        {
            text.SetLocalizationLabel(label);
        }

        /// <summary>
        /// 让按钮的可点状态跟上Interactable
        /// </summary>
        public void RefreshInteractableGameObject()
        {
            button.interactable = Interactable;
        }
    }
}
