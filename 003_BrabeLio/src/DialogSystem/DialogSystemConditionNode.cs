/*
 * Base for branching nodes: one input, and GetPassPort chooses which output port the dialog
 * follows.
 */
using UnityEngine;
using XNode;

namespace BrabeLio.DialogSystem
{
    public abstract class DialogSystemConditionNode : DialogSystemNode
    {
        [Input] public Empty last;
        public override object GetValue(NodePort port)
        {
            return null;
        }
        public abstract NodePort GetPassPort();
    }
}
