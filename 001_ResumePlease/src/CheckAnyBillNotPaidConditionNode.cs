/*
 * Dialog-graph condition node that returns true when the dorm bill singleton reports at least one
 * unpaid bill, so a branch can react to outstanding bills.
 */
using ResumePlease.DormSystem;
using GardeRen.Core.Singletons;
using BrabeLio.DialogSystem;
using XNode;

/// <summary>
/// 检查有没有一个账单没被支付
/// </summary>
[Node.CreateNodeMenu("宿舍/判断/检查有无没有支付的账单")]
[Node.NodeWidthAttribute(250)]
public class CheckAnyBillNotPaidConditionNode : DialogSystemBoolConditionNode
{
    private void Reset()
    {
        name = "判断是否有未支付的账单";
    }

    public override bool GetCondition()
    {
        return SingletonEntity<DormBillContext>.Instance.CheckAnyBillNotPaid();
    }
}
