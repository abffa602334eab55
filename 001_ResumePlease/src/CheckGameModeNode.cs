/*
 * Graph node with a single boolean output, which is true unless the saved game mode is Piecework.
 */
using ResumePlease;
using GardeRen.Core.Singletons;
using XNode;

/// <summary>
/// 判断游戏模式不是计件模式
/// </summary>
[Node.CreateNodeMenu("Core/Action/不是计件模式")]
[Node.NodeWidthAttribute(250)]
public class CheckGameModeNode : Node
{
    [Output] public bool flag;

    public override object GetValue(NodePort port)
    {
        // Until a GameManager instance exists, every port yields null and the save singleton is
        // not read; ports other than flag also yield null.
        if (!SingletonEntity<GameManager>.HasInstance())
        {
            return null;
        }

        if (port.fieldName == "flag")
        {
            return SingletonEntity<GameSaveManager>.Instance.GameData.gameMode != GameModeEnum.Piecework;
        }

        return null;
    }

    private void Reset()
    {
        name = "不是计件模式";
    }
}
