// Stand-in for Unity's InputActionRebindingExtensions: binding overrides, binding display strings and the interactive RebindingOperation fed by the host's key presses.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public static class InputActionRebindingExtensions
    {
        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, string path) =>
            action.ApplyBindingOverride(bindingIndex, new InputBinding { overridePath = path });

        /// <summary>Sets the override path of the binding at that index of <see cref="InputAction.bindings"/>.</summary>
        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, InputBinding bindingOverride)
        {
            CheckIndex(action, bindingIndex);
            var binding = action._bindings[bindingIndex];
            binding.overridePath = bindingOverride.overridePath;
            action.SetBinding(bindingIndex, binding);
            InputSystem.RaiseActionChange(action, InputActionChange.BoundControlsChanged);
        }

        /// <summary>Overrides the first binding in the group (and with the path) given, or the first binding when none is.</summary>
        public static void ApplyBindingOverride(this InputAction action, string newPath, string group = null, string path = null)
        {
            int index = action.GetBindingIndex(group, path);
            if (index >= 0) action.ApplyBindingOverride(index, newPath);
        }

        public static void RemoveBindingOverride(this InputAction action, int bindingIndex) =>
            action.ApplyBindingOverride(bindingIndex, new InputBinding { overridePath = null });

        public static void RemoveAllBindingOverrides(this InputAction action)
        {
            for (int i = 0; i < action._bindings.Count; i++) action.RemoveBindingOverride(i);
        }

        public static void RemoveAllBindingOverrides(this IInputActionCollection2 actions)
        {
            foreach (var action in actions) action.RemoveAllBindingOverrides();
        }

        /// <summary>The index in <see cref="InputAction.bindings"/> of the first binding in that group and with that path, or -1.</summary>
        public static int GetBindingIndex(this InputAction action, string group = null, string path = null) =>
            action.GetBindingIndex(new InputBinding { groups = group, path = path });

        public static int GetBindingIndex(this InputAction action, InputBinding bindingMask) =>
            action._bindings.FindIndex(b => bindingMask.Matches(b));

        public static int GetBindingIndexForControl(this InputAction action, InputControl control) =>
            action._bindings.FindIndex(b => !b.isComposite && InputControlPath.Matches(b.effectivePath, control));

        /// <summary>"Space", "LMB", "A"; a composite joins its parts: "W/A/S/D".</summary>
        public static string GetBindingDisplayString(this InputAction action, int bindingIndex, InputBinding.DisplayStringOptions options = 0) =>
            action.GetBindingDisplayString(bindingIndex, out _, out _, options);

        /// <summary>Also gives the device layout ("Keyboard", "Gamepad") and the control path on it ("space", "buttonSouth"), e.g. to pick an icon.</summary>
        public static string GetBindingDisplayString(this InputAction action, int bindingIndex, out string deviceLayoutName, out string controlPath,
            InputBinding.DisplayStringOptions options = 0)
        {
            CheckIndex(action, bindingIndex);
            deviceLayoutName = null;
            controlPath = null;
            var binding = action._bindings[bindingIndex];
            if (binding.isComposite)
            {
                var parts = new List<string>();
                for (int i = bindingIndex + 1; i < action._bindings.Count && action._bindings[i].isPartOfComposite; i++)
                {
                    parts.Add(action._bindings[i].ToDisplayString(options));
                }
                return string.Join("/", parts);
            }
            var path = (options & InputBinding.DisplayStringOptions.IgnoreBindingOverrides) != 0 ? binding.path : binding.effectivePath;
            deviceLayoutName = InputControlPath.TryGetDeviceLayout(path);
            int slash = path == null ? -1 : path.IndexOf('/', path.StartsWith("/") ? 1 : 0);
            controlPath = slash < 0 ? null : path.Substring(slash + 1);
            return binding.ToDisplayString(options);
        }

        /// <summary>All bindings (in the group, when given) joined with " | ".</summary>
        public static string GetBindingDisplayString(this InputAction action, InputBinding.DisplayStringOptions options = 0, string group = null)
        {
            var mask = new InputBinding { groups = group };
            var texts = new List<string>();
            for (int i = 0; i < action._bindings.Count; i++)
            {
                var binding = action._bindings[i];
                if (binding.isPartOfComposite) continue;
                if (group != null && !(binding.isComposite ? PartsMatch(action, i, mask) : mask.Matches(binding))) continue;
                var text = action.GetBindingDisplayString(i, options);
                if (!string.IsNullOrEmpty(text)) texts.Add(text);
            }
            return string.Join(" | ", texts);
        }

        /// <summary>
        /// Starts building an interactive rebinding of the binding at that index (the action must be disabled when it starts).
        /// Once started, the next button pressed in a later frame is taken by it instead of reaching the actions.
        /// </summary>
        public static RebindingOperation PerformInteractiveRebinding(this InputAction action, int bindingIndex = -1)
        {
            var operation = new RebindingOperation().WithAction(action);
            if (bindingIndex >= 0) operation.WithTargetBinding(bindingIndex);
            if (bindingIndex >= 0 && bindingIndex < action._bindings.Count && action._bindings[bindingIndex].isPartOfComposite) operation.WithExpectedControlType("Button");
            return operation;
        }

        private static bool PartsMatch(InputAction action, int compositeIndex, InputBinding mask)
        {
            for (int i = compositeIndex + 1; i < action._bindings.Count && action._bindings[i].isPartOfComposite; i++)
            {
                if (mask.Matches(action._bindings[i])) return true;
            }
            return false;
        }

        private static void CheckIndex(InputAction action, int bindingIndex)
        {
            if (bindingIndex < 0 || bindingIndex >= action._bindings.Count)
                throw new ArgumentOutOfRangeException(nameof(bindingIndex), $"Binding index {bindingIndex} is out of range for action '{action}' with {action._bindings.Count} bindings");
        }

        /// <summary>
        /// Waits for a button: one matching a canceling path cancels it (OnCancel); an excluded one is ignored; any other is
        /// selected, then bound (by the OnApplyBinding callback when one is given, else as an override of the target binding)
        /// and OnComplete runs. OnMatchWaitForAnother is kept but not waited for: the first match completes at once.
        /// </summary>
        public sealed class RebindingOperation : IDisposable
        {
            private readonly List<string> _excludedPaths = new List<string>();
            private readonly List<string> _includedPaths = new List<string>();
            private readonly List<string> _cancelPaths = new List<string>();
            private Action<RebindingOperation, string> _onApplyBinding;
            private Action<RebindingOperation> _onComplete;
            private Action<RebindingOperation> _onCancel;
            private int _targetBinding = -1;
            private string _bindingGroup;
            private string _expectedControlType;
            private float _waitForAnother;
            private int _startFrame;

            public InputAction action { get; private set; }
            public InputControl selectedControl { get; private set; }
            public string expectedControlType => _expectedControlType;
            public bool started { get; private set; }
            public bool completed { get; private set; }
            public bool canceled { get; private set; }

            public RebindingOperation WithAction(InputAction action)
            {
                this.action = action;
                _expectedControlType = !string.IsNullOrEmpty(action?.expectedControlType) ? action.expectedControlType
                    : action?.type == InputActionType.Button ? "Button" : null;
                return this;
            }

            public RebindingOperation WithTargetBinding(int bindingIndex)
            {
                _targetBinding = bindingIndex;
                return this;
            }

            public RebindingOperation WithBindingGroup(string group)
            {
                _bindingGroup = group;
                return this;
            }

            public RebindingOperation WithExpectedControlType(string layoutName)
            {
                _expectedControlType = layoutName;
                return this;
            }

            public RebindingOperation WithControlsExcluding(string path)
            {
                if (!string.IsNullOrEmpty(path)) _excludedPaths.Add(path);
                return this;
            }

            public RebindingOperation WithControlsHavingToMatchPath(string path)
            {
                if (!string.IsNullOrEmpty(path)) _includedPaths.Add(path);
                return this;
            }

            public RebindingOperation WithCancelingThrough(string binding)
            {
                if (!string.IsNullOrEmpty(binding)) _cancelPaths.Add(binding);
                return this;
            }

            public RebindingOperation OnMatchWaitForAnother(float seconds)
            {
                _waitForAnother = seconds;
                return this;
            }

            public RebindingOperation OnApplyBinding(Action<RebindingOperation, string> callback)
            {
                _onApplyBinding = callback;
                return this;
            }

            public RebindingOperation OnComplete(Action<RebindingOperation> callback)
            {
                _onComplete = callback;
                return this;
            }

            public RebindingOperation OnCancel(Action<RebindingOperation> callback)
            {
                _onCancel = callback;
                return this;
            }

            public RebindingOperation Start()
            {
                if (started) return this;
                if (action == null && _onApplyBinding == null) throw new InvalidOperationException("Must either have an action (call WithAction()) to apply binding to or have a custom callback to apply the binding (call OnApplyBinding())");
                if (action != null && action.enabled) throw new InvalidOperationException($"Cannot rebind action '{action}' while it is enabled");
                if (action != null && _targetBinding >= action._bindings.Count) throw new InvalidOperationException($"Target binding index {_targetBinding} out of range for action '{action}' with {action._bindings.Count} bindings");
                started = true;
                completed = false;
                canceled = false;
                selectedControl = null;
                _startFrame = Time.frameCount;
                InputSystem.StartRebinding(this);
                return this;
            }

            public void Cancel()
            {
                if (!started) return;
                started = false;
                canceled = true;
                InputSystem.StopRebinding(this);
                _onCancel?.Invoke(this);
            }

            public void Dispose()
            {
                started = false;
                InputSystem.StopRebinding(this);
            }

            /// <summary>Called once a frame with the buttons pressed in it; returns the one it took (canceling or selected), or null.</summary>
            internal InputControl Take(IEnumerable<InputControl> pressed)
            {
                if (!started || Time.frameCount <= _startFrame) return null;
                foreach (var control in pressed)
                {
                    if (_cancelPaths.Any(p => InputControlPath.Matches(p, control)))
                    {
                        Cancel();
                        return control;
                    }
                    if (_excludedPaths.Any(p => InputControlPath.Matches(p, control))) continue;
                    if (_includedPaths.Count > 0 && !_includedPaths.Any(p => InputControlPath.Matches(p, control))) continue;
                    if (!Fits(control)) continue;
                    Complete(control);
                    return control;
                }
                return null;
            }

            private bool Fits(InputControl control)
            {
                if (string.IsNullOrEmpty(_expectedControlType)) return true;
                if (string.Equals(_expectedControlType, "Button", StringComparison.OrdinalIgnoreCase)) return control is ButtonControl;
                if (string.Equals(_expectedControlType, "Key", StringComparison.OrdinalIgnoreCase)) return control is KeyControl;
                return string.Equals(_expectedControlType, control.layout, StringComparison.OrdinalIgnoreCase);
            }

            private void Complete(InputControl control)
            {
                selectedControl = control;
                string path = $"<{control.device.layout}>/{control.name}";
                try
                {
                    if (_onApplyBinding != null)
                    {
                        _onApplyBinding(this, path);
                    }
                    else
                    {
                        int index = _targetBinding >= 0 ? _targetBinding
                            : _bindingGroup != null ? action.GetBindingIndex(_bindingGroup)
                            : action._bindings.FindIndex(b => !b.isComposite);
                        if (index >= 0) action.ApplyBindingOverride(index, path);
                    }
                }
                finally
                {
                    started = false;
                    completed = true;
                    InputSystem.StopRebinding(this);
                }
                _onComplete?.Invoke(this);
            }
        }
    }
}
