/*
 * Static input helpers over the Input System. A mouse set through SetPreferredMouse takes
 * priority. Without one, left clicks are checked on every mouse device, and the pointer follows
 * whichever mouse has moved. AnyKeyDown defers to the game's input controller, and
 * SimulatePointerClick sends a click event straight to a button.
 */
using BrabeLio;
using System.Linq;
using ResumePlease;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

// 輸入相容層：新版 Input System 的替代與擴展工具。
public static class InputCompat
{
    private static Mouse _preferredMouse;

    public static void SetPreferredMouse(Mouse m)
    {
        _preferredMouse = m;
    }

    // 任意鍵/按鈕按下（鍵盤、手把、滑鼠）
    public static bool AnyKeyDown()
    {
        return SingletonGlobalBehaviour<GameInputController>.Instance.AnyButtonPressedThisFrame;
    }

    /// <summary>
    /// Without a preferred mouse, returns true if any connected mouse pressed its left button this
    /// frame.
    /// </summary>
    public static bool LeftClickDown()
    {
        if (_preferredMouse != null)
            return _preferredMouse.leftButton.wasPressedThisFrame;
        // fallback：檢查所有滑鼠裝置的左鍵
        foreach (InputDevice device in InputSystem.devices)
        {
            if (device is Mouse m && m.leftButton.wasPressedThisFrame)
                return true;
        }

        return false;
    }
    
    /// <summary>
    /// Picks the preferred mouse, else the first mouse whose delta has a squared length above
    /// 0.0001 (a length above 0.01), else Mouse.current, which can be null.
    /// </summary>
    public static Mouse ResolveMouse()
    {
        if (_preferredMouse != null) return _preferredMouse;
        foreach (Mouse m in InputSystem.devices.OfType<Mouse>())
        {
            if (m != null && m.delta.ReadValue().sqrMagnitude > 0.0001f) return m;
        }
        return Mouse.current;
    }

    // 指標位置（跟隨目前偏好滑鼠）
    public static Vector2 PointerPos()
    {
        Mouse m = ResolveMouse();
        // With no mouse at all, the position is the zero vector.
        if (m == null) { return Vector2.zero; }
        return m.position.ReadValue();
    }
    
    // 鍵盤按鍵按下（Key enum）
    public static bool GetKeyDown(Key key)
    {
        return Keyboard.current != null && Keyboard.current[key].wasPressedThisFrame;
    }

    // 對目標按鈕直接送出一次指標點擊事件。
    public static void SimulatePointerClick(Button targetButton)
    {
        if (targetButton != null)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(targetButton.gameObject, data, ExecuteEvents.pointerClickHandler);
        }
    }
}
