/*
 * Makes a collider object react to the pointer: hovering shows a hint object, and pressing or
 * clicking hides it, with a click also opening a dialog. ShowAutoDialog opens a dialog without any
 * click. Both paths pick a dialog graph for the current dorm day from a config list and pass it to
 * the dialog component. On awake the hint object and the dialog start hidden.
 */
using System.Linq;
using ResumePlease.Interview.Configs;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GardeRen.Core.Singletons;
using BrabeLio.DialogSystem;

namespace ResumePlease.DormSystem.UI.Assistant
{
    public class DormAssistantUI : GameUIComponentBhv
    {
        public DormAssistantDialogUIComponent dialogComponent;
        public UnityEngine.GameObject collideBox;
        public UnityEngine.GameObject hoverObject;
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            if (collideBox != null)
            {
                var trigger = collideBox.GetComponent<EventTrigger>();
                if (trigger == null)
                {
                    trigger = collideBox.AddComponent<EventTrigger>();
                }
                // Assigning a new list removes any entries an existing EventTrigger already had,
                // so only the four entries added below respond.
                trigger.triggers = new System.Collections.Generic.List<EventTrigger.Entry>();

                // Pointer Enter
                AddTrigger(trigger, EventTriggerType.PointerEnter, (_) =>
                {
                    if (hoverObject != null)
                    {
                        hoverObject.SetActive(true);
                    }
                });

                // Pointer Exit
                AddTrigger(trigger, EventTriggerType.PointerExit, (_) =>
                {
                    if (hoverObject != null)
                    {
                        hoverObject.SetActive(false);
                    }
                });

                // Pointer Down
                AddTrigger(trigger, EventTriggerType.PointerDown, (_) =>
                {
                    if (hoverObject != null)
                    {
                        hoverObject.SetActive(false);
                    }
                });

                // Pointer Click
                AddTrigger(trigger, EventTriggerType.PointerClick, (_) =>
                {
                    if (hoverObject != null)
                    {
                        hoverObject.SetActive(false);
                    }
                    // The click path reads a02DialogConfigs. The graph passed to Show can be null
                    // when no config's day is at or before the current day.
                    dialogComponent.Show(GetDialogGraph(SingletonEntity<GameManager>.Instance.setting.dormGameConfig.a02DialogConfigs), true);
                });
            }
            if (hoverObject != null)
            {
                hoverObject.SetActive(false);
            }
            // Runs even when collideBox is null, so the dialog always starts hidden.
            dialogComponent.Hide();
        }

        /// <summary>
        /// Each call appends one entry for a single event type to the trigger's list.
        /// </summary>
        void AddTrigger(EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> action)
        {
            var entry = new EventTrigger.Entry { eventID = type };
            entry.callback.AddListener(action);
            trigger.triggers.Add(entry);
        }

        public void ShowAutoDialog()
        {
            // CompleteCallback only removes itself, so this subscription lasts until the next
            // dialog completion.
            SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback += CompleteCallback;
            dialogComponent.Show(GetDialogGraph(SingletonEntity<GameManager>.Instance.setting.dormGameConfig.a02AutoDialogConfigs), true);
        }

        private void CompleteCallback()
        {
            SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback -= CompleteCallback;
        }

        /// <summary>
        /// Yields null once per frame, frameCount times, before showing the dialog. A frameCount of
        /// zero or less shows it on the first step.
        /// </summary>
        private System.Collections.IEnumerator ShowDialogAfterFrames(int frameCount, DialogSystemNodeGraph dialogGraph)
        {
            for (int i = 0; i < frameCount; i++)
            {
                yield return null;
            }
            dialogComponent.Show(dialogGraph, true);
        }

        /// <summary>
        /// Returns the graph of the last config in list order whose day is at or before the current
        /// day, so the list order decides the result. With days 1, 3, 5 and current day 4 it gives
        /// the day-3 graph, and with current day 0 it gives null.
        /// </summary>
        private DialogSystemNodeGraph GetDialogGraph(System.Collections.Generic.List<DormGameConfig.A02DialogConfig> configs)
        {

            return configs.
                    Where(config => config.day <= SingletonEntity<DormContext>.Instance.currentDay)
                    .Select(config => config.dialogGraph)
                    .LastOrDefault();

        }
    }
}
