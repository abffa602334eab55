/*
 * Terminal node of a dialog graph: on entry it asks the DialogSystemManager singleton to complete
 * the dialog.
 */
using UnityEngine;
using GardeRen.Core.Singletons;
using BrabeLio.Localization;
using XNode;

namespace BrabeLio.DialogSystem
{
    [CreateNodeMenu("Core/对话结束节点")]
    [NodeWidth(250)]
    public class DialogSystemEndNode : DialogSystemNode
    {
        [Input] public Empty last;
        public override object GetValue(NodePort port)
        {
            return null;
        }
        void Reset()
        {
            name = "对话结束节点";
        }
        public override void OnEnter()
        {
            base.OnEnter();
            // Guarded so that reaching this node while no dialog is running calls nothing on the
            // manager.
            if (SingletonEntity<DialogSystemManager>.Instance.InDialoging)
            {
                SingletonEntity<DialogSystemManager>.Instance.CompleteDialog();
            }
        }

    }
}
