// Stand-in for Unity's Input System controls: InputControl, ButtonControl, KeyControl, AnyKeyControl, Vector2Control, read from the legacy Input state.
using System;
using System.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    /// <summary>One control of a device (a key, a button, the pointer position...); its path is "/Device/control".</summary>
    public abstract class InputControl
    {
        private readonly InputDevice _device;

        internal InputControl(string name, string layout, InputDevice device, string displayName, string shortDisplayName)
        {
            this.name = name;
            this.layout = layout;
            _device = device;
            this.displayName = displayName ?? KeyMap.DisplayName(name);
            this.shortDisplayName = shortDisplayName;
        }

        public string name { get; }
        public string layout { get; }
        public string displayName { get; }
        public string shortDisplayName { get; }
        public InputDevice device => _device ?? (InputDevice)this;
        public InputControl parent => _device;
        public string path => _device == null ? "/" + name : _device.path + "/" + name;

        public abstract object ReadValueAsObject();

        /// <summary>How far the control is actuated (0 when at rest); buttons are 0 or 1.</summary>
        public virtual float EvaluateMagnitude() => 0f;

        public bool IsPressed(float buttonPressPoint = 0) => EvaluateMagnitude() >= (buttonPressPoint > 0 ? buttonPressPoint : 0.5f);

        public override string ToString() => $"{layout}:{path}";
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        internal InputControl(string name, string layout, InputDevice device, string displayName, string shortDisplayName)
            : base(name, layout, device, displayName, shortDisplayName)
        {
        }

        public TValue value => ReadValue();

        public abstract TValue ReadValue();

        public override object ReadValueAsObject() => ReadValue();
    }
}

namespace UnityEngine.InputSystem.Controls
{
    /// <summary>A button held through a legacy KeyCode: pressed (and just pressed) in the frame the host presses it.</summary>
    public class ButtonControl : InputControl<float>
    {
        private readonly KeyCode _code;

        internal ButtonControl(string name, InputDevice device, KeyCode code, string displayName = null, string shortDisplayName = null, string layout = "Button")
            : base(name, layout, device, displayName, shortDisplayName)
        {
            _code = code;
        }

        public virtual bool isPressed => _code != KeyCode.None && Input.GetKey(_code);
        public virtual bool wasPressedThisFrame => _code != KeyCode.None && Input.GetKeyDown(_code);
        public virtual bool wasReleasedThisFrame => _code != KeyCode.None && Input.GetKeyUp(_code);

        public override float ReadValue() => isPressed ? 1f : 0f;

        public override float EvaluateMagnitude() => ReadValue();
    }

    public class KeyControl : ButtonControl
    {
        internal KeyControl(Key key, InputDevice device)
            : base(KeyMap.ControlName(key), device, KeyMap.ToKeyCode(key), layout: "Key")
        {
            keyCode = key;
        }

        public Key keyCode { get; }
    }

    /// <summary>Keyboard.anyKey: pressed when any key of the keyboard is.</summary>
    public class AnyKeyControl : ButtonControl
    {
        internal AnyKeyControl(Keyboard keyboard)
            : base("anyKey", keyboard, KeyCode.None, "Any Key", null, "AnyKey")
        {
        }

        private Keyboard keyboard => (Keyboard)device;

        public override bool isPressed => keyboard.allKeys.Any(k => k.isPressed);
        public override bool wasPressedThisFrame => keyboard.allKeys.Any(k => k.wasPressedThisFrame);
        public override bool wasReleasedThisFrame => keyboard.allKeys.Any(k => k.wasReleasedThisFrame) && !isPressed;
    }

    public class Vector2Control : InputControl<Vector2>
    {
        private readonly Func<Vector2> _read;

        internal Vector2Control(string name, InputDevice device, Func<Vector2> read, string layout = "Vector2")
            : base(name, layout, device, null, null)
        {
            _read = read;
        }

        public override Vector2 ReadValue() => _read();

        public override float EvaluateMagnitude() => ReadValue().magnitude;
    }
}
