/*
 * Starts a dialogue when its object starts, choosing among three graphs. Without the trigger check
 * it plays a fixed graph; with the check on, it plays one graph for a completed trigger and
 * another for an incomplete one.
 */
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;
using BrabeLio.Configs;

namespace BrabeLio.DialogSystem.Utils
{
    public class Dialog_OnStartPlay:MonoBehaviour
    {
        public DialogSystemNodeGraph dialogGraph;
        public bool utriggerCheck;
        public UTriggerSo uTrigger;
        public DialogSystemNodeGraph dialogGraphIfUTriggerCompleted;
        public DialogSystemNodeGraph dialogGraphIfUTriggerNotCompleted;

        void Start()
        {
            if (utriggerCheck)
            {
                // Completion is looked up by the id of the trigger config. Each branch calls
                // StartDialog, which throws if a dialogue is already running.
                if (SingletonEntity<UTriggerManager>.Instance.WasCompleted(uTrigger.config.GetID()))
                {
                    SingletonEntity<DialogSystemManager>.Instance.StartDialog(dialogGraphIfUTriggerCompleted);
                }
                else
                {
                    SingletonEntity<DialogSystemManager>.Instance.StartDialog(dialogGraphIfUTriggerNotCompleted);
                }
            }
            else
            {
                SingletonEntity<DialogSystemManager>.Instance.StartDialog(dialogGraph);
            }
        }
    }
}
