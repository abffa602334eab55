// Stand-in for Unity's Input System devices: InputDevice, Keyboard, Pointer, Mouse (read from the legacy Input state) and Gamepad (never attached).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public enum InputDeviceChange
    {
        Added,
        Removed,
        Disconnected,
        Reconnected,
        Enabled,
        Disabled,
        UsageChanged,
        ConfigurationChanged,
        SoftReset,
        HardReset,
    }

    /// <summary>What the device reported about itself when it was added.</summary>
    public struct InputDeviceDescription
    {
        public string interfaceName { get; set; }
        public string deviceClass { get; set; }
        public string manufacturer { get; set; }
        public string product { get; set; }
        public string serial { get; set; }
        public string version { get; set; }
        public string capabilities { get; set; }
        public bool empty => string.IsNullOrEmpty(interfaceName) && string.IsNullOrEmpty(deviceClass) && string.IsNullOrEmpty(product);

        public override string ToString() => string.IsNullOrEmpty(product) ? deviceClass ?? "" : product;
    }

    public class InputDevice : InputControl
    {
        internal readonly List<InputControl> _controls = new List<InputControl>();
        private readonly string[] _layouts;

        /// <param name="layouts">The device's layout, then the layouts it is based on ("Mouse", "Pointer").</param>
        internal InputDevice(string name, int deviceId, params string[] layouts)
            : base(name, layouts[0], null, name, null)
        {
            _layouts = layouts;
            this.deviceId = deviceId;
            description = new InputDeviceDescription { interfaceName = "HID", deviceClass = layouts[0], product = name };
        }

        public InputDeviceDescription description { get; }
        public int deviceId { get; }
        public bool added => true;
        public bool enabled => true;
        public ReadOnlyArray<InputControl> allControls => _controls.ToArray();

        /// <summary>True when a control of the device changed in this frame.</summary>
        public virtual bool wasUpdatedThisFrame => false;

        public override object ReadValueAsObject() => null;

        internal T Add<T>(T control) where T : InputControl
        {
            _controls.Add(control);
            return control;
        }

        /// <summary>Whether "&lt;layout&gt;" in a control path names this device (its own layout or one it is based on).</summary>
        internal bool HasLayout(string layout) => _layouts.Any(l => string.Equals(l, layout, StringComparison.OrdinalIgnoreCase));

        /// <summary>The control at a path below the device ("space", "leftButton"), or null.</summary>
        internal InputControl FindControl(string relativePath) =>
            _controls.FirstOrDefault(c => string.Equals(c.name, relativePath, StringComparison.OrdinalIgnoreCase));
    }

    public class Keyboard : InputDevice
    {
        private readonly KeyControl[] _keys;

        internal Keyboard()
            : base("Keyboard", 1, "Keyboard")
        {
            _keys = Enum.GetValues(typeof(Key)).Cast<Key>().Where(k => k != Key.None).Select(k => Add(new KeyControl(k, this))).ToArray();
            anyKey = Add(new AnyKeyControl(this));
        }

        public static Keyboard current => InputSystem.keyboard;

        public AnyKeyControl anyKey { get; }
        public ReadOnlyArray<KeyControl> allKeys => _keys;

        public KeyControl this[Key key]
        {
            get
            {
                if (key <= Key.None || (int)key > _keys.Length) throw new ArgumentOutOfRangeException(nameof(key));
                return _keys[(int)key - 1];
            }
        }

        public KeyControl escapeKey => this[Key.Escape];
        public KeyControl spaceKey => this[Key.Space];
        public KeyControl enterKey => this[Key.Enter];
        public KeyControl tabKey => this[Key.Tab];
        public KeyControl backspaceKey => this[Key.Backspace];
        public KeyControl upArrowKey => this[Key.UpArrow];
        public KeyControl downArrowKey => this[Key.DownArrow];
        public KeyControl leftArrowKey => this[Key.LeftArrow];
        public KeyControl rightArrowKey => this[Key.RightArrow];

        public override bool wasUpdatedThisFrame => _keys.Any(k => k.wasPressedThisFrame || k.wasReleasedThisFrame);
    }

    public class Pointer : InputDevice
    {
        internal Vector2 _delta;

        internal Pointer(string name, int deviceId, params string[] layouts)
            : base(name, deviceId, layouts)
        {
            position = Add(new Vector2Control("position", this, () => Input.mousePosition));
            delta = Add(new Vector2Control("delta", this, () => _delta, "Delta"));
        }

        public Vector2Control position { get; }
        public Vector2Control delta { get; }
    }

    public class Mouse : Pointer
    {
        internal Mouse()
            : base("Mouse", 2, "Mouse", "Pointer")
        {
            leftButton = Add(new ButtonControl("leftButton", this, KeyCode.Mouse0, "Left Button", "LMB"));
            rightButton = Add(new ButtonControl("rightButton", this, KeyCode.Mouse1, "Right Button", "RMB"));
            middleButton = Add(new ButtonControl("middleButton", this, KeyCode.Mouse2, "Middle Button", "MMB"));
            scroll = Add(new Vector2Control("scroll", this, () => Input.mouseScrollDelta, "Delta"));
        }

        public static Mouse current => InputSystem.mouse;

        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }
        public ButtonControl middleButton { get; }
        public Vector2Control scroll { get; }

        public override bool wasUpdatedThisFrame =>
            _delta != Vector2.zero || scroll.ReadValue() != Vector2.zero
            || _controls.OfType<ButtonControl>().Any(b => b.wasPressedThisFrame || b.wasReleasedThisFrame);
    }

    /// <summary>No pad is ever attached here: <see cref="current"/> is null and <see cref="all"/> is empty.</summary>
    public class Gamepad : InputDevice
    {
        internal Gamepad()
            : base("Gamepad", 3, "Gamepad")
        {
            buttonSouth = Add(new ButtonControl("buttonSouth", this, KeyCode.None, "Button South", "A"));
            buttonEast = Add(new ButtonControl("buttonEast", this, KeyCode.None, "Button East", "B"));
            buttonWest = Add(new ButtonControl("buttonWest", this, KeyCode.None, "Button West", "X"));
            buttonNorth = Add(new ButtonControl("buttonNorth", this, KeyCode.None, "Button North", "Y"));
            leftShoulder = Add(new ButtonControl("leftShoulder", this, KeyCode.None, "Left Shoulder", "LB"));
            rightShoulder = Add(new ButtonControl("rightShoulder", this, KeyCode.None, "Right Shoulder", "RB"));
            startButton = Add(new ButtonControl("start", this, KeyCode.None, "Start", null));
            selectButton = Add(new ButtonControl("select", this, KeyCode.None, "Select", null));
        }

        public static Gamepad current => null;
        public static ReadOnlyArray<Gamepad> all => new Gamepad[0];

        public ButtonControl buttonSouth { get; }
        public ButtonControl buttonEast { get; }
        public ButtonControl buttonWest { get; }
        public ButtonControl buttonNorth { get; }
        public ButtonControl leftShoulder { get; }
        public ButtonControl rightShoulder { get; }
        public ButtonControl startButton { get; }
        public ButtonControl selectButton { get; }
    }
}
