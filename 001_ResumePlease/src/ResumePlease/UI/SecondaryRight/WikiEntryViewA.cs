/*
 * Shows the article for wiki entries that give no item: a title, the content text, and a frame
 * animation that covers the content while the entry is locked. Refresh shows the content when the
 * save record is unlocked. Otherwise it falls back to RefreshLocked, which empties the content and
 * leaves the animation showing but stopped. PlayUnlockAnimation then runs that animation and
 * reports back through a callback.
 */
using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Utils;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ResumePlease.UI.SecondaryRight
{
    /// <summary>
    /// Wiki A类（Mail/Manual/Tutorial：左侧文章，不可领取物品）
    /// </summary>
    public class WikiEntryViewA : MonoBehaviour
    {
        public TextMeshProUGUI titleText;
        public TextMeshProUGUI contentText;
        public ScrollViewResetOnEnable scrollResetOnEnable;
        public FrameAnimationPlayer unlockAnimationPlayer;

        public void Show(bool show)
        {
            gameObject.SetActive(show);
        }

        public void Refresh(WikiConfig config, WikiSaveData saveData)
        {
            scrollResetOnEnable?.ForceRefresh();
            titleText.SetLocalizationLabel(config.title);
            if (saveData.unlocked)
            {
                unlockAnimationPlayer.enabled = false;
                unlockAnimationPlayer.gameObject.SetActive(false);
                contentText.SetLocalizationLabel(config.content);
            }
            else
            {
                RefreshLocked(config);
            }
        }

        public void RefreshLocked(WikiConfig config)
        {
            scrollResetOnEnable?.ForceRefresh();
            titleText.SetLocalizationLabel(config.title);
            unlockAnimationPlayer.gameObject.SetActive(true);
            // The player is disabled here, so it does not run until PlayUnlockAnimation enables
            // it.
            unlockAnimationPlayer.enabled = false;
            unlockAnimationPlayer.ResetAnimationInternal();
            contentText.text = "";
        }

        public void PlayUnlockAnimation(Action onFinished)
        {
            if (!unlockAnimationPlayer)
            {
                // When there is no player, the callback runs at once, so the caller's unlock step
                // still completes.
                onFinished?.Invoke();
                return;
            }

            unlockAnimationPlayer.gameObject.SetActive(true);
            unlockAnimationPlayer.enabled = true;
            unlockAnimationPlayer.Play(
                loop: true,
                onFinished: () =>
                {
                    onFinished?.Invoke();
                });
        }
    }
}
