/*
 * Two dialog-graph condition nodes that read game singletons each time the graph evaluates them.
 * The first is true when the dorm commodity context counts more than zero items needing
 * verification. The second is true when the saved game mode is Easy.
 */
using ResumePlease;
using ResumePlease.DormSystem;
using GardeRen.Core.Singletons;
using BrabeLio.DialogSystem;
using XNode;

/// <summary>
/// 判断有没有需要验证的商品
/// </summary>
[Node.CreateNodeMenu("宿舍/判断/有需要验证的商品")]
[Node.NodeWidthAttribute(250)]
public class CheckGameModeConditionNode: DialogSystemBoolConditionNode
{
    private void Reset()
    {
        name = "判断是否有需要验证的商品";
    }

    public override bool GetCondition()
    {
        return SingletonEntity<DormCommodityContext>.Instance.GetNeedVerifyCount() > 0;
    }
}

/// <summary>
/// 判断游戏模式为：简单模式
/// </summary>
[Node.CreateNodeMenu("宿舍/判断/简单模式")]
[Node.NodeWidthAttribute(250)]
public class CheckHasNeedVerifyConditionNode: DialogSystemBoolConditionNode
{
    private void Reset()
    {
        name = "判断是否是简单模式";
    }

    public override bool GetCondition()
    {
        return SingletonEntity<GameSaveManager>.Instance.GameData.gameMode == GameModeEnum.Easy;
    }
}
