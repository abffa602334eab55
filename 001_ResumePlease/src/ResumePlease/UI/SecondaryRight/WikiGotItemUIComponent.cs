/*
 * Pops up the icon and localized name of an item the player has just received. It starts hidden at
 * awake. It closes through its close button or, when none is assigned, through a click anywhere on
 * its own object. Callers open it either with an item id, which is looked up in the commodity
 * table, or with a config directly.
 */
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.Config;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ResumePlease.UI.SecondaryRight
{
    public class WikiGotItemUIComponent : GameUIComponentBhv
    {
        [SerializeField]
        private Button  closeButton;

        [SerializeField]
        private Image icon;
        
        [SerializeField]
        private TextMeshProUGUI itemNameText;
        
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();

            if (closeButton != null)
            {
                closeButton.onClick.AddListener(Hide);
            }
            else
            {
                // With no close button set, a PointerClick trigger on this object makes the whole
                // popup the close area.
                var trigger = gameObject.AddComponent<EventTrigger>();
                var entry = new EventTrigger.Entry
                {
                    eventID = EventTriggerType.PointerClick
                };
                entry.callback.AddListener(_ => Hide());
                trigger.triggers.Add(entry);
            }

            gameObject.SetActive(false);
        }

        public void ShowByItemId(string itemId)
        {
            // Empty ids and ids missing from commodityDict return quietly, leaving the popup as it
            // was.
            if (string.IsNullOrEmpty(itemId)) return;
            if (!GardeRen.Core.Singletons.SingletonEntity<GameConfigManager>.Instance.commodityDict
                    .TryGetValue(itemId, out var config))
            {
                return;
            }

            Show(config);
        }

        public void ShowByConfig(CommodityConfig config)
        {
            if (config == null) return;
            Show(config);
        }

        /// <summary>
        /// 实际显示逻辑
        /// </summary>
        /// <param name="config"></param>
        private void Show(CommodityConfig config)
        {
            // The popup is activated before it is filled, so it still shows when the icon or the
            // name text is not assigned.
            gameObject.SetActive(true);
            if (icon != null)
            {
                icon.sprite = config.icon;
            }

            if (itemNameText != null)
            {
                itemNameText.SetLocalizationLabel(config.name);
            }

        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
