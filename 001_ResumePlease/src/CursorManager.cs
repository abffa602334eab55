using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BrabeLio;
using ResumePlease.Cursors;
using ResumePlease.Interview;

/// <summary>
/// 光标：按当前检查方式（InspectState）的光标模式每帧刷新系统光标；游戏中显示虚拟光标（vim cursor：指针处画当前模式的光标精灵），隐藏系统光标
/// </summary>
public class CursorManager : SingletonGlobalBehaviour<CursorManager>
{
    [SerializeField] private List<ModeCursorInfo> modeCursorInfos = new List<ModeCursorInfo>();
    [SerializeField] private Image vimCursor;

    /// <summary>
    /// One mode per InspectState. A later entry in modeCursorInfos with the same mode replaces the
    /// earlier one.
    /// </summary>
    private readonly Dictionary<InspectState, RsCursorMode> _cursorModes = new Dictionary<InspectState, RsCursorMode>();
    private InspectState _inspectState;
    private Texture2D _appliedCursor;

    protected override void DoAwake()
    {
        base.DoAwake();
        foreach (var info in modeCursorInfos)
        {
            RsCursorMode cursorMode;
            switch (info.mode)
            {
                case InspectState.QA:
                    cursorMode = new QACursorMode();
                    break;
                case InspectState.Score:
                    cursorMode = new ScoreBasicCursorMode();
                    break;
                // Every other state uses the basic mode.
                default:
                    cursorMode = new BasicCursorMode();
                    break;
            }
            cursorMode.modeCursorInfo = info;
            _cursorModes[info.mode] = cursorMode;
        }
    }

    public void SetVimCursorState(bool enable)
    {
        // The system cursor and the vim cursor are never shown together.
        Cursor.visible = !enable;
        vimCursor.gameObject.SetActive(enable);
    }

    /// <summary>
    /// 检查方式变化时由检查流程调用，之后的光标按该方式的模式选择
    /// </summary>
    public void SetInspectState(InspectState state)
    {
        _inspectState = state;
    }

    private void Update()
    {
        // A state with no configured mode leaves both cursors as they were last frame.
        if (!_cursorModes.TryGetValue(_inspectState, out var cursorMode)) return;
        cursorMode.UpdateCursor();
        vimCursor.sprite = cursorMode.GetCurrentCursorSprite();
        vimCursor.transform.position = Input.mousePosition;
        var cursor = cursorMode.GetCurrentCursorTexture();
        // SetCursor runs only when the texture changes, not every frame. A null texture keeps the
        // last one applied.
        if (cursor != null && cursor != _appliedCursor)
        {
            _appliedCursor = cursor;
            // The hotspot Vector2.zero is the texture's top-left corner.
            Cursor.SetCursor(cursor, Vector2.zero, CursorMode.Auto);
        }
    }
}
