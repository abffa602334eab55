/*
 * Base for dialog graph nodes that run a side effect through DoAction between one input and one
 * output port; AutoNext defaults to true.
 */
using XNode;

namespace BrabeLio.DialogSystem
{
    public abstract class DialogSystemActionNode : DialogSystemNode
    {
        [Input]
        public Empty last;
        [Output]
        public Empty next;
        public override object GetValue(NodePort port)
        {
            return null;
        }
        public virtual bool AutoNext => true;
        public abstract void DoAction();
    }
}
