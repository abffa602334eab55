/*
 * Two action nodes for the A02 break sequence. The first only queries the UI manager for its
 * topmost panel. The second leaves the break and returns to the dorm scene.
 */
using DG.Tweening;
using ResumePlease;
using ResumePlease.DormSystem;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using BrabeLio.DialogSystem;
using XNode;

[CreateNodeMenu("A02/打开电脑")]
[Node.NodeWidth(300)]
public class A02OpenComputerActionNode : DialogSystemActionNode
{
    private void Reset()
    {
        name = "打开电脑";
    }

    public override void DoAction()
    {
        SingletonEntity<GameUIManager>.Instance.GetTopmostPanel();
    }
}

[Node.CreateNodeMenu("A02/回到宿舍")]
[Node.NodeWidth(300)]
public class A02BackToDormActionNode : DialogSystemActionNode
{
    private void Reset()
    {
        name = "回到宿舍";
    }

    public override void DoAction()
    {
        // The dialog is completed and bill data saved before the scene load starts; panels are
        // disposed only in the load callback, after DormScene has loaded.
        SingletonEntity<DialogSystemManager>.Instance.CompleteDialog();
        SingletonEntity<DormBillContext>.Instance.SaveBillData();
        SingletonEntity<GameSceneManager>.Instance.LoadScene("DormScene", null, () =>
        {
            SingletonEntity<GameUIManager>.Instance.DisposeAllPanel();
        });
    }
}
