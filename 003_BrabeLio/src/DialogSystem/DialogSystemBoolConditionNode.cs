/*
 * Gives a condition node true and false output ports and chooses between them by calling the
 * subclass's GetCondition each time GetPassPort runs; the ports carry no values.
 */
using GardeRen.Core.Singletons;
using XNode;

namespace BrabeLio.DialogSystem
{
    public abstract class DialogSystemBoolConditionNode : DialogSystemConditionNode
    {
        [Output] public Empty trueOut;
        [Output] public Empty falseOut;
        public abstract bool GetCondition();
        public override object GetValue(NodePort port)
        {
            return null;
        }
        public override NodePort GetPassPort()
        {
            if (GetCondition())
            {
                return GetOutputPort(nameof(trueOut));
            }
            else
            {
                return GetOutputPort(nameof(falseOut));
            }
        }
    }
}
