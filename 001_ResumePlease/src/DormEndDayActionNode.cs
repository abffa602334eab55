/*
 * Action node that completes the running dialog before asking the dorm context to end the day, and
 * overrides AutoNext to false.
 */
using ResumePlease.DormSystem;
using GardeRen.Core.Singletons;
using BrabeLio.DialogSystem;
using XNode;

[CreateNodeMenu("宿舍/Action/结束一天")]
[NodeWidthAttribute(250)]
public class DormEndDayActionNode : DialogSystemActionNode
{
    public override bool AutoNext => false;

    private void Reset()
    {
        name = "结束一天";
    }

    public override void DoAction()
    {
        SingletonEntity<DialogSystemManager>.Instance.CompleteDialog();
        SingletonEntity<DormContext>.Instance.EndDay();
    }
}
