/*
 * Action node that marks each listed UTriggerSo complete in the UTriggerManager singleton when it
 * runs, passing false as the second argument of CompleteUTrigger.
 */
using System.Collections.Generic;
using GardeRen.Core.Singletons;
using BrabeLio.Configs;
using XNode;
using VallaLio;
namespace BrabeLio.DialogSystem
{
    [CreateNodeMenu("Core/Action/完成事件")]
    [NodeWidth(300)]
    public class DialogSystemCompleteUTriggerActionNode : DialogSystemActionNode
    {
        public List<UTriggerSo> values;
        void Reset()
        {
            name = "完成事件";
        }

        public override void DoAction()
        {
            foreach (var item in values)
            {
                // Null entries and entries without a Config are skipped without stopping the loop.
                if (item != null && item.Config != null)
                {
                    SingletonEntity<GardeRen.UTrigger.UTriggerManager>.Instance.CompleteUTrigger(item.config, false);
                }
            }
        }
    }
}
