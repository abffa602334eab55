/*
 * Action node that writes a list of key/bool pairs as temporary variables into the
 * DialogSystemManager singleton, the same manager the bool-variable condition node reads with
 * TryGetTempVar.
 */
using System.Collections.Generic;
using GardeRen.Core.Singletons;
using XNode;
namespace BrabeLio.DialogSystem
{
    [CreateNodeMenu("Core/Action/设置布尔值节点")]
    [NodeWidth(300)]
    public class DialogSystemSetBoolValueActionNode : DialogSystemActionNode
    {
        [System.Serializable]
        public class BoolValue
        {
            public string key;
            public bool value;
        }
        public List<BoolValue> values;
        void Reset()
        {
            name = "设置布尔值节点";
        }

        public override void DoAction()
        {
            SingletonEntity<DialogSystemManager>.Instance.SetTempVars(values);
        }
    }
}
