// Stand-in for Unity's Input System: InputAction, its phases and CallbackContext; the stand-in's InputSystem runs every enabled action once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button,
        PassThrough,
    }

    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled,
    }

    public sealed class InputAction
    {
        internal readonly List<InputBinding> _bindings = new List<InputBinding>();
        internal InputActionMap _map;
        private bool _enabled;
        private bool _actuated;
        private object _value;
        private InputControl _activeControl;
        private int _pressedFrame = -1;
        private int _releasedFrame = -1;
        private int _performedFrame = -1;
        private double _startTime;

        public InputAction(string name = null, InputActionType type = default, string binding = null, string interactions = null, string processors = null, string expectedControlType = null)
        {
            this.name = name;
            this.type = type;
            this.interactions = interactions;
            this.processors = processors;
            this.expectedControlType = expectedControlType;
            id = Guid.NewGuid();
            if (binding != null) AddBinding(new InputBinding(binding, name));
        }

        public string name { get; }
        public InputActionType type { get; }
        public Guid id { get; internal set; }
        public string expectedControlType { get; set; }
        public string interactions { get; }
        public string processors { get; }
        public InputActionMap actionMap => _map;
        public ReadOnlyArray<InputBinding> bindings => _bindings.ToArray();
        /// <summary>The attached controls the bindings name (gamepad paths name none: no pad is attached).</summary>
        public ReadOnlyArray<InputControl> controls =>
            _bindings.Where(b => !b.isComposite).SelectMany(b => InputControlPath.Resolve(b.effectivePath)).Distinct().ToArray();
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;
        public bool enabled => _enabled;
        public bool inProgress => phase == InputActionPhase.Started || phase == InputActionPhase.Performed;
        public InputControl activeControl => _activeControl;
        /// <summary>Performed in this frame.</summary>
        public bool triggered => WasPerformedThisFrame();

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable()
        {
            if (_enabled) return;
            _enabled = true;
            _actuated = false;
            _value = null;
            _activeControl = null;
            phase = InputActionPhase.Waiting;
            InputSystem.Enabled(this);
        }

        /// <summary>Disables the action; one in progress is canceled first, as Unity does.</summary>
        public void Disable()
        {
            if (!_enabled) return;
            if (inProgress) Fire(InputActionPhase.Canceled, _activeControl, null);
            _enabled = false;
            _actuated = false;
            _value = null;
            _activeControl = null;
            phase = InputActionPhase.Disabled;
            InputSystem.Disabled(this);
        }

        public TValue ReadValue<TValue>() where TValue : struct => Convert<TValue>(_value, _activeControl, this);

        public object ReadValueAsObject() => _value;

        public bool IsPressed() => _enabled && _actuated;

        public bool IsInProgress() => inProgress;

        public bool WasPressedThisFrame() => _enabled && _pressedFrame == Time.frameCount;

        public bool WasReleasedThisFrame() => _enabled && _releasedFrame == Time.frameCount;

        public bool WasPerformedThisFrame() => _enabled && _performedFrame == Time.frameCount;

        public override string ToString() => _map != null ? $"{_map.name}/{name}" : name ?? "<Unnamed>";

        internal void AddBinding(InputBinding binding)
        {
            if (binding.id == Guid.Empty) binding.id = Guid.NewGuid();
            binding.action = name;
            _bindings.Add(binding);
        }

        internal void SetBinding(int index, InputBinding binding)
        {
            _bindings[index] = binding;
        }

        /// <summary>Once a frame while enabled: reads the bound controls (less the ones a rebinding took) and moves the phase on.</summary>
        internal void Update(ICollection<InputControl> taken)
        {
            Evaluate(taken, out bool actuated, out object value, out InputControl control);
            int frame = Time.frameCount;
            bool wasActuated = _actuated;
            object oldValue = _value;
            _actuated = actuated;
            _value = value;
            if (control != null) _activeControl = control;
            if (actuated && !wasActuated) _pressedFrame = frame;
            if (!actuated && wasActuated) _releasedFrame = frame;

            switch (type)
            {
                case InputActionType.Button:
                    if (actuated && phase == InputActionPhase.Waiting)
                    {
                        _startTime = Time.realtimeSinceStartupAsDouble;
                        Fire(InputActionPhase.Started, control, value);
                        if (!_enabled) return;
                        _performedFrame = frame;
                        Fire(InputActionPhase.Performed, control, value);
                    }
                    else if (!actuated && inProgress)
                    {
                        Fire(InputActionPhase.Canceled, _activeControl, null);
                    }
                    break;
                case InputActionType.Value:
                    if (actuated)
                    {
                        bool start = phase == InputActionPhase.Waiting;
                        if (start)
                        {
                            _startTime = Time.realtimeSinceStartupAsDouble;
                            Fire(InputActionPhase.Started, control, value);
                            if (!_enabled) return;
                        }
                        if (start || !Equals(value, oldValue))
                        {
                            _performedFrame = frame;
                            Fire(InputActionPhase.Performed, control, value);
                            if (_enabled) phase = InputActionPhase.Started;
                        }
                    }
                    else if (inProgress)
                    {
                        Fire(InputActionPhase.Canceled, _activeControl, null);
                    }
                    break;
                case InputActionType.PassThrough:
                    if (!Equals(value, oldValue) && (actuated || wasActuated))
                    {
                        _performedFrame = frame;
                        Fire(InputActionPhase.Performed, control ?? _activeControl, value);
                    }
                    break;
            }
        }

        /// <summary>Sets the phase and calls its listeners; an exception in one is logged and the others still run.</summary>
        private void Fire(InputActionPhase newPhase, InputControl control, object value)
        {
            phase = newPhase;
            var context = new CallbackContext(this, newPhase, control, value, _startTime);
            var handlers = newPhase == InputActionPhase.Started ? started : newPhase == InputActionPhase.Performed ? performed : canceled;
            if (handlers != null)
            {
                foreach (Action<CallbackContext> handler in handlers.GetInvocationList())
                {
                    try
                    {
                        handler(context);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            InputSystem.RaiseActionChange(this, newPhase == InputActionPhase.Started ? InputActionChange.ActionStarted
                : newPhase == InputActionPhase.Performed ? InputActionChange.ActionPerformed : InputActionChange.ActionCanceled);
            if (newPhase == InputActionPhase.Canceled && _enabled) phase = InputActionPhase.Waiting;
        }

        /// <summary>
        /// The value of the bindings now: a button's 1 while pressed, a composite's vector from its pressed parts,
        /// a Vector2 control's value; the binding mask of the map and asset leaves other groups out.
        /// </summary>
        private void Evaluate(ICollection<InputControl> taken, out bool actuated, out object value, out InputControl control)
        {
            actuated = false;
            value = null;
            control = null;
            var mask = _map?.effectiveBindingMask;
            var devices = _map?.effectiveDevices;
            for (int i = 0; i < _bindings.Count; i++)
            {
                var binding = _bindings[i];
                if (binding.isPartOfComposite) continue;
                if (binding.isComposite)
                {
                    var parts = new List<(string part, float pressed, InputControl control)>();
                    for (int j = i + 1; j < _bindings.Count && _bindings[j].isPartOfComposite; j++)
                    {
                        var part = _bindings[j];
                        if (mask.HasValue && !mask.Value.Matches(part)) continue;
                        var button = Controls(part.effectivePath, taken, devices).OfType<ButtonControl>().FirstOrDefault(b => b.isPressed);
                        parts.Add((part.name?.ToLowerInvariant(), button != null ? 1f : 0f, button));
                    }
                    if (EvaluateComposite(binding.path, parts, out var compositeValue, out var compositeControl) && !actuated)
                    {
                        actuated = true;
                        value = compositeValue;
                        control = compositeControl;
                    }
                    continue;
                }
                if (mask.HasValue && !mask.Value.Matches(binding)) continue;
                foreach (var c in Controls(binding.effectivePath, taken, devices))
                {
                    if (c.EvaluateMagnitude() > 0 && !actuated)
                    {
                        actuated = true;
                        value = c.ReadValueAsObject();
                        control = c;
                    }
                    else if (value == null && type == InputActionType.PassThrough)
                    {
                        value = c.ReadValueAsObject();
                    }
                }
            }
        }

        private static IEnumerable<InputControl> Controls(string path, ICollection<InputControl> taken, ReadOnlyArray<InputDevice>? devices) =>
            InputControlPath.Resolve(path).Where(c => !taken.Contains(c) && (!devices.HasValue || devices.Value.Contains(c.device)));

        private static float Part(List<(string part, float pressed, InputControl control)> parts, string name) =>
            parts.Where(p => p.part == name).Select(p => p.pressed).DefaultIfEmpty(0f).Max();

        private static bool EvaluateComposite(string composite, List<(string part, float pressed, InputControl control)> parts, out object value, out InputControl control)
        {
            control = parts.Where(p => p.pressed > 0).Select(p => p.control).FirstOrDefault();
            value = null;
            switch ((composite ?? "").ToLowerInvariant())
            {
                case "2dvector":
                case "dpad":
                    var v = new Vector2(Part(parts, "right") - Part(parts, "left"), Part(parts, "up") - Part(parts, "down"));
                    value = v.sqrMagnitude > 1f ? v.normalized : v;
                    return v != Vector2.zero;
                case "1daxis":
                case "axis":
                    float f = Part(parts, "positive") - Part(parts, "negative");
                    value = f;
                    return f != 0f;
                case "onemodifier":
                case "buttonwithonemodifier":
                    bool both = Part(parts, "modifier") > 0 && Part(parts, "button") > 0;
                    value = both ? 1f : 0f;
                    return both;
                default:
                    bool any = control != null;
                    value = any ? 1f : 0f;
                    return any;
            }
        }

        internal static TValue Convert<TValue>(object value, InputControl control, InputAction action) where TValue : struct
        {
            if (value == null) return default;
            if (value is TValue typed) return typed;
            throw new InvalidOperationException(
                $"Cannot read value of type '{typeof(TValue).Name}' from control '{control?.path}' bound to action '{action}' (value type is '{value.GetType().Name}')");
        }

        /// <summary>What a started/performed/canceled listener is told.</summary>
        public struct CallbackContext
        {
            private readonly object _value;

            internal CallbackContext(InputAction action, InputActionPhase phase, InputControl control, object value, double startTime)
            {
                this.action = action;
                this.phase = phase;
                this.control = control;
                _value = value;
                this.startTime = startTime;
                time = Time.realtimeSinceStartupAsDouble;
            }

            public InputAction action { get; }
            public InputControl control { get; }
            public InputActionPhase phase { get; }
            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;
            public double time { get; }
            public double startTime { get; }
            public double duration => time - startTime;

            public TValue ReadValue<TValue>() where TValue : struct => Convert<TValue>(_value, control, action);

            public object ReadValueAsObject() => _value;

            public bool ReadValueAsButton() => _value is float f ? f >= 0.5f : _value is Vector2 v && v.magnitude >= 0.5f;

            public override string ToString() => $"{{ action={action} phase={phase} control={control} }}";
        }
    }
}
