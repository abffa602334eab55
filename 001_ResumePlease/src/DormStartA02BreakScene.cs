/*
 * Action node that completes the current dialog and pushes the A02 save panel through the UI
 * manager, with AutoNext overridden to false.
 */
using DG.Tweening;
using ResumePlease;
using ResumePlease.DormSystem;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using BrabeLio.DialogSystem;
using XNode;

[CreateNodeMenu("宿舍/Action/开始A02BreakScene")]
[NodeWidthAttribute(250)]
public class DormStartA02BreakScene : DialogSystemActionNode
{
    public override bool AutoNext => false;

    private void Reset()
    {
        name = "开始A02BreakScene";
    }

    public override void DoAction()
    {
        SingletonEntity<DialogSystemManager>.Instance.CompleteDialog();
        SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.A02SavePanel);
    }
}
