// Stand-in for Unity's Input System: InputAction (a button action here), its CallbackContext and InputBinding; the stand-in's
// InputSystem runs every enabled action once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public sealed class InputAction
    {
        internal readonly List<InputBinding> _bindings = new List<InputBinding>();
        internal readonly InputActionMap _map;
        private bool _pressed;
        private int _pressedFrame = -1;

        internal InputAction(string name, InputActionMap map)
        {
            this.name = name;
            _map = map;
        }

        public string name { get; }
        public bool enabled { get; private set; }
        public ReadOnlyArray<InputBinding> bindings => _bindings.ToArray();

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            _pressed = false;
            InputSystem.enabledActions.Add(this);
        }

        /// <summary>Disables the action; one in progress is canceled first, as Unity does.</summary>
        public void Disable()
        {
            if (!enabled) return;
            if (_pressed) Fire(canceled, false);
            enabled = false;
            InputSystem.enabledActions.Remove(this);
        }

        public bool WasPressedThisFrame() => enabled && _pressedFrame == Time.frameCount;

        /// <summary>
        /// Once a frame while enabled: pressed while one of its bound buttons is held (less the ones a rebinding took this
        /// frame, and as the asset's binding mask and devices allow); a press starts and performs it, a release cancels it.
        /// </summary>
        internal void Update(ICollection<ButtonControl> taken)
        {
            var asset = _map._asset;
            bool pressed = _bindings.Any(b => (asset.bindingMask?.Matches(b) ?? true)
                && InputControlPath.Find(b.effectivePath, asset.devices ?? InputSystem.devices) is ButtonControl button
                && button.isPressed && !taken.Contains(button));
            if (pressed == _pressed) return;
            _pressed = pressed;
            if (!pressed)
            {
                Fire(canceled, false);
                return;
            }
            _pressedFrame = Time.frameCount;
            Fire(started, false);
            if (enabled) Fire(performed, true);
        }

        /// <summary>Calls the listeners; an exception in one is logged and the others still run.</summary>
        private static void Fire(Action<CallbackContext> handlers, bool performed)
        {
            foreach (var handler in handlers?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                try
                {
                    ((Action<CallbackContext>)handler)(new CallbackContext(performed));
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>What a started/performed/canceled listener is told.</summary>
        public struct CallbackContext
        {
            internal CallbackContext(bool performed)
            {
                this.performed = performed;
            }

            public bool performed { get; }
        }
    }

    /// <summary>One binding of an action (path, override, groups, composite parts), also used as a mask.</summary>
    public struct InputBinding
    {
        public string name { get; set; }
        public string path { get; set; }
        public string overridePath { get; set; }
        /// <summary>The binding groups (control schemes) it belongs to, ';'-separated: "Keyboard&amp;Mouse".</summary>
        public string groups { get; set; }
        /// <summary>The name of the action it belongs to.</summary>
        public string action { get; set; }
        public bool isComposite { get; set; }
        public bool isPartOfComposite { get; set; }
        public bool hasOverrides => overridePath != null;
        internal string effectivePath => overridePath ?? path;

        /// <summary>Whether this binding, used as a mask, matches the given binding: every field set in the mask must match.</summary>
        internal bool Matches(InputBinding binding) =>
            Same(name, binding.name) && Same(action, binding.action) && (Same(path, binding.path) || Same(path, binding.effectivePath))
            && (string.IsNullOrEmpty(groups) || groups.Split(';').Intersect((binding.groups ?? "").Split(';'), StringComparer.OrdinalIgnoreCase).Any(g => g != ""));

        private static bool Same(string mask, string value) => mask == null || string.Equals(mask, value, StringComparison.OrdinalIgnoreCase);
    }
}
