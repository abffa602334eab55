// Stand-in for Unity's Input System devices and controls: Keyboard and Mouse (read from the legacy Input state), Gamepad
// (never attached), their buttons and pointer values, and the control paths ("<Keyboard>/escape", "/Mouse/leftButton") that name them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    /// <summary>One control of a device (a key, a button, the pointer position...); its path is "/Device/control".</summary>
    public abstract class InputControl
    {
        internal InputControl(string name, InputDevice device, string displayText)
        {
            this.name = name;
            this.device = device ?? (InputDevice)this;
            this.displayText = displayText ?? KeyMap.DisplayName(name);
        }

        public string name { get; }
        public InputDevice device { get; }
        public string path => device == this ? "/" + name : device.path + "/" + name;

        /// <summary>What a binding to it shows: its short name where it has one ("LMB"), else its name made readable ("Left Arrow").</summary>
        internal string displayText { get; }
    }

    public class InputDevice : InputControl
    {
        /// <summary>The buttons a binding path can name.</summary>
        internal readonly List<ButtonControl> _buttons = new List<ButtonControl>();

        internal InputDevice(string name)
            : base(name, null, null)
        {
        }

        internal ButtonControl Add(string name, string displayText, params KeyCode[] codes)
        {
            var button = new ButtonControl(name, this, displayText, codes);
            _buttons.Add(button);
            return button;
        }
    }

    public class Keyboard : InputDevice
    {
        internal Keyboard()
            : base("Keyboard")
        {
            var keys = Enum.GetValues(typeof(Key)).Cast<Key>().Where(k => k != Key.None).ToList();
            foreach (var key in keys) Add(KeyMap.ControlName(key), null, KeyMap.ToKeyCode(key));
            anyKey = new ButtonControl("anyKey", this, null, keys.Select(KeyMap.ToKeyCode).ToArray());
        }

        public static Keyboard current => InputSystem.keyboard;

        /// <summary>Pressed when any key of the keyboard is.</summary>
        public ButtonControl anyKey { get; }

        public ButtonControl this[Key key] => _buttons[(int)key - 1];
    }

    public class Mouse : InputDevice
    {
        internal Vector2 _delta;

        internal Mouse()
            : base("Mouse")
        {
            position = new Vector2Control("position", this, () => Input.mousePosition);
            delta = new Vector2Control("delta", this, () => _delta);
            leftButton = Add("leftButton", "LMB", KeyCode.Mouse0);
            rightButton = Add("rightButton", "RMB", KeyCode.Mouse1);
            Add("middleButton", "MMB", KeyCode.Mouse2);
        }

        public static Mouse current => InputSystem.mouse;

        public Vector2Control position { get; }
        /// <summary>How far the pointer moved since the last frame.</summary>
        public Vector2Control delta { get; }
        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }
    }

    /// <summary>No pad is ever attached here: <see cref="current"/> is null. An unattached one names the controls of gamepad bindings.</summary>
    public class Gamepad : InputDevice
    {
        internal Gamepad()
            : base("Gamepad")
        {
            buttonSouth = Add("buttonSouth", "A");
            Add("buttonEast", "B");
            Add("buttonNorth", "Y");
            Add("leftShoulder", "LB");
            Add("rightShoulder", "RB");
            startButton = Add("start", null);
        }

        public static Gamepad current => null;

        public ButtonControl buttonSouth { get; }
        public ButtonControl startButton { get; }
    }

    /// <summary>Control paths: "&lt;Keyboard&gt;/escape" (by layout) or "/Keyboard/escape" (by device name); the two are the same here.</summary>
    internal static class InputControlPath
    {
        private static readonly Gamepad _unattachedGamepad = new Gamepad();

        /// <summary>The button the path names on one of the devices, or null.</summary>
        internal static ButtonControl Find(string path, IEnumerable<InputDevice> devices)
        {
            var parts = (path ?? "").Trim('/').Split('/', 2);
            if (parts.Length < 2) return null;
            return devices.Where(d => Same(d.name, parts[0].Trim('<', '>'))).SelectMany(d => d._buttons).FirstOrDefault(b => Same(b.name, parts[1]));
        }

        internal static bool Matches(string path, ButtonControl button) => Find(path, new[] { button.device }) == button;

        /// <summary>"&lt;Keyboard&gt;/escape" -> "Escape", "&lt;Mouse&gt;/leftButton" -> "LMB", "&lt;Gamepad&gt;/buttonEast" -> "B".</summary>
        internal static string ToHumanReadableString(string path) =>
            Find(path, InputSystem.devices.Append(_unattachedGamepad))?.displayText ?? path;

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}

namespace UnityEngine.InputSystem.Controls
{
    /// <summary>A button held through legacy KeyCodes (any of them): pressed, and just pressed in the frame the host presses it.</summary>
    public class ButtonControl : InputControl
    {
        private readonly KeyCode[] _codes;

        internal ButtonControl(string name, InputDevice device, string displayText, KeyCode[] codes)
            : base(name, device, displayText)
        {
            _codes = codes;
        }

        public bool isPressed => _codes.Any(Input.GetKey);
        public bool wasPressedThisFrame => _codes.Any(Input.GetKeyDown);
    }

    public class Vector2Control : InputControl
    {
        private readonly Func<Vector2> _read;

        internal Vector2Control(string name, InputDevice device, Func<Vector2> read)
            : base(name, device, null)
        {
            _read = read;
        }

        public Vector2 ReadValue() => _read();
    }
}
