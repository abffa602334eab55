/*
 * Condition node that takes the true branch only when a UTriggerSo is assigned, it has a Config,
 * and the UTriggerManager singleton reports it completed; otherwise it takes the false branch.
 */
using GardeRen.Core.Singletons;
using XNode;
using VallaLio;
using BrabeLio.Configs;
namespace BrabeLio.DialogSystem
{
    [CreateNodeMenu("Core/判断/判断触发器完成条件节点")]
    [NodeWidth(300)]
    public class DialogSystemCheckUTriggerCompleteConditionNode : DialogSystemBoolConditionNode
    {
        public UTriggerSo utrigger;
        public override bool GetCondition()
        {
            return utrigger != null && utrigger.Config != null && SingletonEntity<GardeRen.UTrigger.UTriggerManager>.Instance.WasCompleted(utrigger.config);
        }
        void Reset()
        {
            name = "判断UTrigger是否完成";
        }
    }
}
