/*
 * Condition node over several UTriggerSo assets, checked against the UTriggerManager singleton's
 * completion record: either all of them (AllCheck) or any one (OneCheck).
 */
using System.Collections.Generic;
using GardeRen.Core.Singletons;
using VallaLio;
using XNode;
using BrabeLio.Configs;
namespace BrabeLio.DialogSystem
{
    [CreateNodeMenu("Core/判断/判断多个触发器完成条件节点")]
    [NodeWidth(300)]
    public class DialogSystemCheckUTriggersCompleteConditionNode : DialogSystemBoolConditionNode
    {
        public enum CheckType
        {
            AllCheck,
            OneCheck,
        }
        public CheckType checkType;
        public List<UTriggerSo> utriggers;
        public override bool GetCondition()
        {
            if (checkType == CheckType.AllCheck)
            {
                // Entries that are null or lack a Config are skipped, so they never cause a false
                // result; an empty list, or one with only such entries, returns true.
                foreach (var item in utriggers)
                {
                    if (item != null && item.Config != null && !SingletonEntity<GardeRen.UTrigger.UTriggerManager>.Instance.WasCompleted(item.config))
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                // Skipped entries never count as completed, so an empty list returns false.
                foreach (var item in utriggers)
                {
                    if (item != null && item.Config != null && SingletonEntity<GardeRen.UTrigger.UTriggerManager>.Instance.WasCompleted(item.config))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        void Reset()
        {
            name = "判断UTriggers完成状态";
        }
    }
}
