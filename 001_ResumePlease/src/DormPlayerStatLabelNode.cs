/*
 * Dialog label node that fills three text parameters in a fixed order: the day's interview total,
 * the BI added that day, and the current BI. The values are passed unformatted.
 */
using ResumePlease.DormSystem;
using GardeRen.Core.Singletons;
using BrabeLio.DialogSystem;
using XNode;

[CreateNodeMenu("宿舍/角色状态对话节点")]
[NodeWidthAttribute(250)]
public class DormPlayerStatLabelNode : DialogSystemLabelNode
{
    private void Reset()
    {
        name = "角色状态对话节点";
    }

    protected override DialogTextConfig GetDialogTextConfig()
    {
        var config = base.GetDialogTextConfig();
        config.objParams = new object[]
        {
            SingletonEntity<DormContext>.Instance.currentDaySettlementModel.totalCount,
            SingletonEntity<DormContext>.Instance.currentDaySettlementModel.addBi,
            SingletonEntity<DormContext>.Instance.BI
        };

        return config;
    }
}
