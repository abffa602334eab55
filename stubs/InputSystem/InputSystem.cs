// Stand-in for Unity's InputSystem class: the attached devices (one keyboard, one mouse, no pad) and the per-frame update of rebindings and enabled actions.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public enum InputActionChange
    {
        ActionEnabled,
        ActionDisabled,
        ActionMapEnabled,
        ActionMapDisabled,
        ActionStarted,
        ActionPerformed,
        ActionCanceled,
        BoundControlsAboutToChange,
        BoundControlsChanged,
    }

    public static class InputSystem
    {
        internal static readonly Keyboard keyboard;
        internal static readonly Mouse mouse;
        private static readonly InputDevice[] _devices;
        private static readonly List<InputAction> _enabledActions = new List<InputAction>();
        private static readonly List<InputActionRebindingExtensions.RebindingOperation> _rebindings = new List<InputActionRebindingExtensions.RebindingOperation>();
        private static Vector2 _lastMousePosition;

        static InputSystem()
        {
            keyboard = new Keyboard();
            mouse = new Mouse();
            _devices = new InputDevice[] { keyboard, mouse };
            _lastMousePosition = Input.mousePosition;
            Player.onBeginFrame += Update;
        }

        public static ReadOnlyArray<InputDevice> devices => _devices;

        /// <summary>Never raised: the keyboard and the mouse are there from the start and no pad comes.</summary>
        public static event Action<InputDevice, InputDeviceChange> onDeviceChange;

        /// <summary>Raised with the action (as object) when it starts, performs or cancels, and when its bindings change.</summary>
        public static event Action<object, InputActionChange> onActionChange;

        internal static void Enabled(InputAction action)
        {
            if (!_enabledActions.Contains(action)) _enabledActions.Add(action);
            RaiseActionChange(action, InputActionChange.ActionEnabled);
        }

        internal static void Disabled(InputAction action)
        {
            _enabledActions.Remove(action);
            RaiseActionChange(action, InputActionChange.ActionDisabled);
        }

        internal static void StartRebinding(InputActionRebindingExtensions.RebindingOperation operation)
        {
            if (!_rebindings.Contains(operation)) _rebindings.Add(operation);
        }

        internal static void StopRebinding(InputActionRebindingExtensions.RebindingOperation operation) => _rebindings.Remove(operation);

        internal static void RaiseActionChange(object actionOrMap, InputActionChange change)
        {
            var handlers = onActionChange;
            if (handlers == null) return;
            foreach (Action<object, InputActionChange> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(actionOrMap, change);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>
        /// Once a frame, after the host's keys are set: the mouse delta; then a pending rebinding takes the first
        /// button pressed this frame; then every enabled action reads the other controls.
        /// </summary>
        private static void Update()
        {
            Vector2 position = Input.mousePosition;
            mouse._delta = position - _lastMousePosition;
            _lastMousePosition = position;

            var pressed = _devices.SelectMany(d => d._controls).OfType<ButtonControl>()
                .Where(b => !(b is AnyKeyControl) && b.wasPressedThisFrame).ToList<InputControl>();
            var taken = new List<InputControl>();
            foreach (var operation in _rebindings.ToList())
            {
                var control = operation.Take(pressed.Except(taken));
                if (control != null) taken.Add(control);
            }
            foreach (var action in _enabledActions.ToList())
            {
                if (action.enabled) action.Update(taken);
            }
        }
    }
}
