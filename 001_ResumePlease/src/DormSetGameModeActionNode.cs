/*
 * Action node that writes the inspector-chosen mode into the saved game data, which the mode
 * condition nodes read.
 */
using ResumePlease;
using GardeRen.Core.Singletons;
using BrabeLio.DialogSystem;
using XNode;

[CreateNodeMenu("宿舍/Action/设置游戏模式")]
[NodeWidthAttribute(250)]
public class DormSetGameModeActionNode : DialogSystemActionNode
{
    public GameModeEnum mode;

    private void Reset()
    {
        name = "设置游戏模式";
    }

    public override void DoAction()
    {
        SingletonEntity<GameSaveManager>.Instance.GameData.gameMode = mode;
    }
}
