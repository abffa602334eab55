/*
 * Shows the article for wiki entries that carry a claimable item. Refresh reads the save data to
 * learn whether the item is already held and whether the player level reaches the entry's level.
 * In one pass it then sets the claim button, the level text, the slider, the collected marker and
 * the locked or unlocked content. RefreshLocked is the same call, because the locked look already
 * follows from the save record. After a claim, ShowPrefabAndHideButton switches the view to its
 * claimed look.
 */
using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Utils;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GardeRen.Core.Singletons;
using ResumePlease.DormSystem;

namespace ResumePlease.UI.SecondaryRight
{
    /// <summary>
    /// Wiki B类（News/InternalComms：左侧文章 + 右侧锁定区 + 可领取物品 + 升级经验条）
    /// </summary>
    public class WikiEntryViewB : MonoBehaviour
    {
        public TextMeshProUGUI titleText;
        public TextMeshProUGUI contentText;
        public ScrollViewResetOnEnable scrollResetOnEnable;
        public FrameAnimationPlayer unlockAnimationPlayer;
        public GameObject lockOverlay;
        public Slider levelSlider;
        public TextMeshProUGUI levelText;
        public Button unlockButton;
        public GameObject objectPrefab;
        public GameObject collectedObject;
        public void Show(bool show)
        {
            gameObject.SetActive(show);
        }

        public void Refresh(WikiConfig config, WikiSaveData saveData, int playerLevel, Action onClickAction)
        {
            scrollResetOnEnable?.ForceRefresh();
            titleText.SetLocalizationLabel(config.title);

            // The item counts as collected if its id is in either the ready-to-get list or
            // storage. An entry with no commodity stays uncollected.
            bool collected = false;
            if (config != null && config.commoditySo != null && config.commoditySo.config != null)
            {
                var commodityId = config.commoditySo.config.GetID();
                bool inReady = SingletonEntity<GameSaveManager>.Instance.GameData.commoditySaveData.readyGotList.Contains(commodityId);
                bool inStorage = SingletonEntity<GameSaveManager>.Instance.GameData.commoditySaveData.storage
                    .Contains(commodityId);
                collected = inReady || inStorage;
            }

            bool levelMet = playerLevel >= config.level;
            // Example: player level 4, entry level 5 → levelMet is false, the button and level
            // text are hidden and the slider is 0.8. At level 5 with the item not held, the button
            // appears.
            bool showButton = levelMet && !collected;

            if (unlockButton)
            {
                // Listeners are cleared on every refresh, so repeated refreshes never stack up
                // more than one claim action per click.
                unlockButton.onClick.RemoveAllListeners();
                if (onClickAction != null)
                {
                    unlockButton.onClick.AddListener(() => onClickAction.Invoke());
                }
                unlockButton.gameObject.SetActive(showButton);
                unlockButton.interactable = showButton;
            }
            if (levelText)
            {
                levelText.gameObject.SetActive(showButton);
                levelText.text = $"({playerLevel}/{config.level})";
            }
            if (collectedObject != null)
            {
                collectedObject.SetActive(levelMet);
            }
            
            if (saveData.unlocked)
            {
                unlockAnimationPlayer.enabled = false;
                unlockAnimationPlayer.gameObject.SetActive(false);
                contentText.SetLocalizationLabel(config.content);
            }
            else
            {
                unlockAnimationPlayer.gameObject.SetActive(true);
                unlockAnimationPlayer.enabled = false;
                unlockAnimationPlayer.ResetAnimationInternal();
                contentText.text = "";
            }

            if (levelSlider)
            {
                // Max(1, …) avoids dividing by zero for a level-0 entry. A player above the entry
                // level yields a value over 1, which the Slider clamps to its range.
                levelSlider.value = (float)playerLevel / Mathf.Max(1, config.level);
            }
        }

        public void RefreshLocked(WikiConfig config, WikiSaveData saveData, int playerLevel, Action onClickAction)
        {
            Refresh(config, saveData, playerLevel,onClickAction);
        }

        public void PlayUnlockAnimation(Action onFinished)
        {
            if (!unlockAnimationPlayer)
            {
                // When there is no player, the callback runs at once, so the unlock still
                // completes.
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

        /// <summary>
        /// Called after a successful claim. It shows the item object and hides the button and level
        /// text without re-reading the save data.
        /// </summary>
        public void ShowPrefabAndHideButton()
        {
            if (objectPrefab)
            {
                objectPrefab.SetActive(true);
            }
            if (unlockButton)
            {
                unlockButton.gameObject.SetActive(false);
            }
            if (levelText)
            {
                levelText.gameObject.SetActive(false);
            }

        }
    }
}
