// Stand-in for Unity's InputSystem class: the attached devices (one keyboard, one mouse, no pad) and the per-frame update of rebindings and enabled actions.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        internal static readonly Keyboard keyboard = new Keyboard();
        internal static readonly Mouse mouse = new Mouse();
        private static readonly InputDevice[] _devices = { keyboard, mouse };
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();
        internal static readonly List<InputActionRebindingExtensions.RebindingOperation> rebindings = new List<InputActionRebindingExtensions.RebindingOperation>();
        private static Vector2 _lastMousePosition = Input.mousePosition;

        static InputSystem()
        {
            Player.onBeginFrame += Update;
        }

        public static ReadOnlyArray<InputDevice> devices => _devices;

        /// <summary>
        /// Once a frame, after the host's keys are set: the mouse delta; then a pending rebinding takes the first
        /// button pressed this frame; then every enabled action reads the other buttons.
        /// </summary>
        private static void Update()
        {
            Vector2 position = Input.mousePosition;
            mouse._delta = position - _lastMousePosition;
            _lastMousePosition = position;

            var pressed = _devices.SelectMany(d => d._buttons).Where(b => b.wasPressedThisFrame).ToList();
            var taken = new List<ButtonControl>();
            foreach (var operation in rebindings.ToList())
            {
                var control = operation.Take(pressed.Except(taken));
                if (control != null) taken.Add(control);
            }
            foreach (var action in enabledActions.ToList())
            {
                if (action.enabled) action.Update(taken);
            }
        }
    }
}
