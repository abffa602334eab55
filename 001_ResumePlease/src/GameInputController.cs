using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using BrabeLio;
using GardeRen.Core.Singletons;
using ResumePlease;

/// <summary>
/// 输入设备类别（本地化文本中的 &lt;device=...&gt; 标签按名称匹配，不区分大小写）
/// </summary>
public enum InputDeviceKind
{
    unknown,
    Keyboard,
    Gamepad,
}

/// <summary>
/// 输入：游戏的输入动作、当前使用的设备类别，以及玩家自定义的按键（保存在PlayerData.inputKeyBindings）
/// </summary>
public class GameInputController : SingletonGlobalBehaviour<GameInputController>
{
    /// <summary>
    /// These must equal the bindingGroup names in InputSystem_Actions, because
    /// GetDeviceBindingIndex matches binding groups against them.
    /// </summary>
    private const string KeyboardGroup = "Keyboard&Mouse";
    private const string GamepadGroup = "Gamepad";

    private InputSystem_Actions _playerInput;
    private InputDeviceKind _currentDeviceKind = InputDeviceKind.Keyboard;
    /// <summary>
    /// Keyed by (action, callback), so binding the same pair twice subscribes once, and Unbind
    /// knows whether there is anything to remove.
    /// </summary>
    private readonly Dictionary<(InputAction, Action<InputAction.CallbackContext>), Action<InputAction.CallbackContext>> _bindings = new Dictionary<(InputAction, Action<InputAction.CallbackContext>), Action<InputAction.CallbackContext>>();

    public InputSystem_Actions PlayerInput => _playerInput;

    public InputDeviceKind CurrentDeviceKind => _currentDeviceKind;

    /// <summary>
    /// (new kind, old kind)
    /// </summary>
    public event Action<InputDeviceKind, InputDeviceKind> OnDeviceKindChanged;

    /// <summary>
    /// 按键显示需要刷新（设备类别或按键绑定变了）
    /// </summary>
    public event Action OnInputDisplayChanged;

    public bool AnyButtonPressedThisFrame
    {
        get
        {
            var mouse = Mouse.current;
            return (Keyboard.current != null && Keyboard.current.anyKey.wasPressedThisFrame)
                   || (mouse != null && (mouse.leftButton.wasPressedThisFrame || mouse.rightButton.wasPressedThisFrame))
                   || (Gamepad.current != null && (Gamepad.current.buttonSouth.wasPressedThisFrame || Gamepad.current.startButton.wasPressedThisFrame));
        }
    }

    protected override void DoAwake()
    {
        base.DoAwake();
        _playerInput = new InputSystem_Actions();
        // Only the UI map is enabled as a whole. Actions in other maps are enabled one at a time
        // by Bind.
        _playerInput.UI.Enable();
        // This runs after the actions exist, so saved overrides replace the defaults before any
        // input is read.
        ApplySavedBindings();
    }

    private void ApplySavedBindings()
    {
        foreach (var actionBindings in SingletonEntity<GameSaveManager>.Instance.PlayerData.inputKeyBindings)
        {
            var action = _playerInput.FindAction(actionBindings.Key);
            if (action == null) continue;
            foreach (var binding in actionBindings.Value)
            {
                // Keys are the kind names written by kind.ToString() in SetInputBinding. Unknown
                // kinds or actions are skipped.
                if (Enum.TryParse(binding.Key, out InputDeviceKind kind))
                {
                    int index = GetDeviceBindingIndex(action, kind);
                    if (index >= 0) action.ApplyBindingOverride(index, binding.Value);
                }
            }
        }
    }

    /// <summary>
    /// Gamepad is checked first, so it wins in a frame where both are used. Only south or start
    /// switch to gamepad, and only a key or left click switch to keyboard. Stick moves leave the
    /// kind unchanged.
    /// </summary>
    private void Update()
    {
        // The device kind follows the last device the player used.
        if (Gamepad.current != null && (Gamepad.current.buttonSouth.wasPressedThisFrame || Gamepad.current.startButton.wasPressedThisFrame))
        {
            SetDeviceKind(InputDeviceKind.Gamepad);
        }
        else if ((Keyboard.current != null && Keyboard.current.anyKey.wasPressedThisFrame) || (Mouse.current != null && Mouse.current.leftButton.wasPressedThisFrame))
        {
            SetDeviceKind(InputDeviceKind.Keyboard);
        }
    }

    private void SetDeviceKind(InputDeviceKind kind)
    {
        // Both events fire only on a real switch, never when the same kind is reported again.
        if (_currentDeviceKind == kind) return;
        var old = _currentDeviceKind;
        _currentDeviceKind = kind;
        OnDeviceKindChanged?.Invoke(kind, old);
        OnInputDisplayChanged?.Invoke();
    }

    public static InputDeviceKind GetDeviceKind(InputDevice device)
    {
        switch (device)
        {
            case Gamepad _:
                return InputDeviceKind.Gamepad;
            case Keyboard _:
            case Mouse _:
                return InputDeviceKind.Keyboard;
            default:
                // Any other device, such as a touchscreen, maps to unknown.
                return InputDeviceKind.unknown;
        }
    }

    private static string GroupOf(InputDeviceKind kind)
    {
        // Unknown is treated as keyboard.
        return kind == InputDeviceKind.Gamepad ? GamepadGroup : KeyboardGroup;
    }

    /// <summary>
    /// 动作在该设备类别下的（第一个非组合）绑定序号，没有时为-1
    /// </summary>
    public int GetDeviceBindingIndex(InputAction action, InputDeviceKind kind)
    {
        var bindings = action.bindings;
        for (int i = 0; i < bindings.Count; i++)
        {
            var binding = bindings[i];
            // Composite parts are skipped. For example, Navigate on keyboard has only composite
            // arrow keys and yields -1, so it cannot be rebound. On gamepad it yields the
            // leftStick binding.
            if (binding.isComposite || binding.isPartOfComposite) continue;
            // groups is a ';'-separated list, matched by whole name. Example: for Submit (enter in
            // Keyboard&Mouse, buttonSouth in Gamepad), keyboard gives 0 and gamepad gives 1.
            if (binding.groups != null && binding.groups.Split(';').Contains(GroupOf(kind))) return i;
        }
        return -1;
    }

    /// <summary>
    /// UI导航（方向键/摇杆切换选中）
    /// </summary>
    public void SetUiNavigateEnabled(bool enable)
    {
        if (enable) _playerInput.UI.Navigate.Enable();
        else _playerInput.UI.Navigate.Disable();
    }

    public void SetInputBinding(string actionName, InputDeviceKind kind, string controlPath)
    {
        // An unknown action name throws. If the kind has no binding, nothing is overridden or
        // saved.
        var action = _playerInput.FindAction(actionName, true);
        int index = GetDeviceBindingIndex(action, kind);
        if (index < 0) return;
        action.ApplyBindingOverride(index, controlPath);
        var saved = SingletonEntity<GameSaveManager>.Instance.PlayerData.inputKeyBindings;
        if (!saved.TryGetValue(actionName, out var byKind))
        {
            byKind = new Dictionary<string, string>();
            saved[actionName] = byKind;
        }
        // Saved by kind name so ApplySavedBindings can parse it back on the next start.
        byKind[kind.ToString()] = controlPath;
        SingletonEntity<GameSaveManager>.Instance.SavePlayerData();
        OnInputDisplayChanged?.Invoke();
    }

    public bool IsInputBindingDefault(string actionName, InputDeviceKind kind)
    {
        var action = _playerInput.FindAction(actionName, true);
        int index = GetDeviceBindingIndex(action, kind);
        // An action with no binding for this kind counts as default.
        return index < 0 || !action.bindings[index].hasOverrides;
    }

    public void ResetInputBinding(string actionName, InputDeviceKind kind)
    {
        var action = _playerInput.FindAction(actionName, true);
        int index = GetDeviceBindingIndex(action, kind);
        if (index < 0) return;
        // The override is removed at runtime and from the save. The action's entry may remain as
        // an empty dictionary.
        action.RemoveBindingOverride(index);
        if (SingletonEntity<GameSaveManager>.Instance.PlayerData.inputKeyBindings.TryGetValue(actionName, out var byKind))
        {
            byKind.Remove(kind.ToString());
        }
        SingletonEntity<GameSaveManager>.Instance.SavePlayerData();
        OnInputDisplayChanged?.Invoke();
    }

    /// <summary>
    /// 动作在当前设备下的按键名；inBrackets时写成[键]，用在句子里
    /// </summary>
    public string GetActionBindingDisplayText(string actionName, bool inBrackets = false)
    {
        var action = _playerInput.FindAction(actionName);
        // An unknown action shows its own name.
        if (action == null) return actionName;
        int index = GetDeviceBindingIndex(action, _currentDeviceKind);
        // With no binding for the current kind, binding 0 is shown. For Navigate on keyboard, that
        // is the arrow-key composite.
        string text = index < 0 ? action.GetBindingDisplayString(0) : action.GetBindingDisplayString(index);
        return inBrackets ? $"[{text}]" : text;
    }

    /// <summary>
    /// 监听动作的开始、执行和取消
    /// </summary>
    public void Bind(InputAction action, Action<InputAction.CallbackContext> callback)
    {
        if (_bindings.ContainsKey((action, callback))) return;
        _bindings[(action, callback)] = callback;
        action.started += callback;
        action.performed += callback;
        action.canceled += callback;
        // Enabling the single action lets it fire even when its map is not enabled.
        action.Enable();
    }

    public void Unbind(InputAction action, Action<InputAction.CallbackContext> callback)
    {
        // Only subscriptions made by Bind are undone. The action stays enabled.
        if (!_bindings.Remove((action, callback))) return;
        action.started -= callback;
        action.performed -= callback;
        action.canceled -= callback;
    }
}
