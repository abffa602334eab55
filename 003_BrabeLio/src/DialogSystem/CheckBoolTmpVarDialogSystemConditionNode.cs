/*
 * Checks bool temporary variables held by the DialogSystemManager singleton and sends the dialog
 * to the true or false output. In AllCheck mode every listed key must exist and equal its expected
 * value. In OneCheck mode one existing, equal key is enough.
 */
using System;
using System.Collections.Generic;
using GardeRen.Core.Singletons;
using XNode;
namespace BrabeLio.DialogSystem
{
    [CreateNodeMenu("Core/判断/判断bool变量节点")]
    [NodeWidth(300)]

    public class CheckBoolTmpVarDialogSystemConditionNode : DialogSystemBoolConditionNode
    {
        [Serializable]
        public class BoolValue
        {
            public string key;
            public bool value;
        }
        public enum CheckType
        {
            AllCheck,
            OneCheck,
        }
        public CheckType checkType;
        public List<BoolValue> values;
        public override bool GetCondition()
        {
            // With an empty list, AllCheck yields true and OneCheck yields false. A missing key
            // fails AllCheck and never counts as a match in OneCheck.
            if (checkType == CheckType.AllCheck)
            {
                foreach (var value in values)
                {
                    if (!SingletonEntity<DialogSystemManager>.Instance.TryGetTempVar<bool>(value.key, out var b) || b != value.value)
                        return false;
                }
                return true;
            }
            else
            {
                foreach (var value in values)
                {
                    if (SingletonEntity<DialogSystemManager>.Instance.TryGetTempVar<bool>(value.key, out var b) && b == value.value)
                        return true;
                }
                return false;
            }
        }
        void Reset()
        {
            name = "判断bool变量节点";
        }
    }
}
