// Stand-in for Unity's InputActionRebindingExtensions: binding overrides, binding display strings and the interactive RebindingOperation fed by the host's key presses.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public static class InputActionRebindingExtensions
    {
        /// <summary>Sets the override path of the binding at that index of <see cref="InputAction.bindings"/>.</summary>
        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, string path)
        {
            var binding = action._bindings[bindingIndex];
            binding.overridePath = path;
            action._bindings[bindingIndex] = binding;
        }

        public static void RemoveBindingOverride(this InputAction action, int bindingIndex) => action.ApplyBindingOverride(bindingIndex, null);

        /// <summary>"Space", "K", "LMB", "B": the control the binding (or its override) names.</summary>
        public static string GetBindingDisplayString(this InputAction action, int bindingIndex) =>
            InputControlPath.ToHumanReadableString(action._bindings[bindingIndex].effectivePath);

        /// <summary>Starts building an interactive rebinding of the binding at that index.</summary>
        public static RebindingOperation PerformInteractiveRebinding(this InputAction action, int bindingIndex = -1) =>
            new RebindingOperation(action, bindingIndex);

        /// <summary>
        /// Once started, takes the next button pressed in a later frame instead of letting it reach the actions: one matching a
        /// canceling path cancels it (OnCancel); an excluded one is passed over; any other is selected, then bound (by the
        /// OnApplyBinding callback when one is given, else as an override of the target binding) and OnComplete runs.
        /// </summary>
        public sealed class RebindingOperation : IDisposable
        {
            private readonly InputAction _action;
            private readonly int _targetBinding;
            private readonly List<string> _excludedPaths = new List<string>();
            private readonly List<string> _cancelPaths = new List<string>();
            private Action<RebindingOperation, string> _onApplyBinding;
            private Action<RebindingOperation> _onComplete;
            private Action<RebindingOperation> _onCancel;
            private int _startFrame;

            internal RebindingOperation(InputAction action, int bindingIndex)
            {
                _action = action;
                _targetBinding = bindingIndex;
            }

            public InputControl selectedControl { get; private set; }

            public RebindingOperation WithControlsExcluding(string path)
            {
                _excludedPaths.Add(path);
                return this;
            }

            public RebindingOperation WithCancelingThrough(string binding)
            {
                _cancelPaths.Add(binding);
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
                _startFrame = Time.frameCount;
                if (!InputSystem.rebindings.Contains(this)) InputSystem.rebindings.Add(this);
                return this;
            }

            /// <summary>Stops a started rebinding and calls OnCancel.</summary>
            public void Cancel()
            {
                if (InputSystem.rebindings.Remove(this)) _onCancel?.Invoke(this);
            }

            public void Dispose() => InputSystem.rebindings.Remove(this);

            /// <summary>Called once a frame with the buttons pressed in it; returns the one it took (canceling or selected), or null.</summary>
            internal ButtonControl Take(IEnumerable<ButtonControl> pressed)
            {
                if (Time.frameCount <= _startFrame) return null;
                foreach (var control in pressed)
                {
                    if (_cancelPaths.Any(p => InputControlPath.Matches(p, control)))
                    {
                        Cancel();
                        return control;
                    }
                    if (_excludedPaths.Any(p => InputControlPath.Matches(p, control))) continue;
                    selectedControl = control;
                    InputSystem.rebindings.Remove(this);
                    string path = $"<{control.device.name}>/{control.name}";
                    if (_onApplyBinding != null) _onApplyBinding(this, path);
                    else _action.ApplyBindingOverride(_targetBinding, path);
                    _onComplete?.Invoke(this);
                    return control;
                }
                return null;
            }
        }
    }
}
