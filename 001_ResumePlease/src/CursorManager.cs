using UnityEngine;
using BrabeLio;

/// <summary>
/// 光标：手柄操作时显示虚拟光标（vim cursor），否则使用系统光标
/// </summary>
public class CursorManager : SingletonGlobalBehaviour<CursorManager>
{
    private bool _vimCursorEnabled;

    public bool VimCursorEnabled => _vimCursorEnabled;

    public void SetVimCursorState(bool enable)
    {
        _vimCursorEnabled = enable;
        Cursor.visible = !enable;
    }
}
