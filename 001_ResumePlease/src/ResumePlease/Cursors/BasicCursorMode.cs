/*
 * Picks the click cursor while the left mouse button is held and the default cursor otherwise,
 * then lets the base class resolve the assets.
 */
namespace ResumePlease.Cursors
{
    /// <summary>
    /// 基础光标模式类，继承自 RsCursorMode，用于在点击时更改光标状态。
    /// </summary>
    public class BasicCursorMode : RsCursorMode
    {
        public override void UpdateCursor()
        {
            _state = UnityEngine.Input.GetMouseButton(0)
                ? CursorState.Click
                : CursorState.Default;
            
            base.UpdateCursor();
        }
    }

}
