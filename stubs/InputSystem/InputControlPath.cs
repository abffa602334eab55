// Stand-in for Unity's Input System: InputControlPath, control paths ("<Keyboard>/escape", "/Mouse/leftButton", "<Gamepad>/leftStick/*") matched against the devices and turned into display text.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public static class InputControlPath
    {
        [Flags]
        public enum HumanReadableStringOptions
        {
            None = 0,
            OmitDevice = 1 << 1,
            UseShortNames = 1 << 2,
        }

        /// <summary>Unattached devices, only asked for the display names of their controls.</summary>
        private static readonly InputDevice[] _displayTemplates = { new Gamepad() };
        private static readonly Dictionary<string, List<InputControl>> _resolved = new Dictionary<string, List<InputControl>>();

        /// <summary>"&lt;Keyboard&gt;/escape" -> "Escape [Keyboard]", or "Escape" with OmitDevice; "&lt;Mouse&gt;/leftButton" with UseShortNames -> "LMB [Mouse]".</summary>
        public static string ToHumanReadableString(string path, HumanReadableStringOptions options = HumanReadableStringOptions.None, InputControl control = null)
        {
            if (string.IsNullOrEmpty(path)) return "";
            if (!Split(path, out var deviceLayout, out var deviceName, out var controlPath)) return path;
            string device = deviceLayout ?? deviceName ?? "";
            if (controlPath == "") return device;
            control = control ?? Resolve(path).FirstOrDefault()
                ?? _displayTemplates.Where(d => Matches(deviceLayout, deviceName, d)).Select(d => d.FindControl(controlPath)).FirstOrDefault(c => c != null);
            string text;
            if (control != null)
            {
                text = (options & HumanReadableStringOptions.UseShortNames) != 0 && !string.IsNullOrEmpty(control.shortDisplayName)
                    ? control.shortDisplayName
                    : control.displayName;
            }
            else
            {
                text = string.Join("/", controlPath.Split('/').Select(KeyMap.DisplayName));
            }
            if ((options & HumanReadableStringOptions.OmitDevice) != 0 || device == "") return text;
            return $"{text} [{device}]";
        }

        /// <summary>The device layout a path names: "&lt;Gamepad&gt;/buttonSouth" -> "Gamepad"; for "/Keyboard/space", the layout of that device.</summary>
        public static string TryGetDeviceLayout(string path)
        {
            if (!Split(path, out var deviceLayout, out var deviceName, out _)) return null;
            if (deviceLayout != null) return deviceLayout == "*" ? null : deviceLayout;
            return InputSystem.devices.FirstOrDefault(d => string.Equals(d.name, deviceName, StringComparison.OrdinalIgnoreCase))?.layout;
        }

        /// <summary>Whether the control is one the path names ('*' matches any one part).</summary>
        public static bool Matches(string expected, InputControl control)
        {
            if (control == null || !Split(expected, out var deviceLayout, out var deviceName, out var controlPath)) return false;
            var device = control.device;
            if (!Matches(deviceLayout, deviceName, device)) return false;
            string own = control == device ? "" : control.path.Substring(device.path.Length + 1);
            var want = controlPath.Split('/');
            var have = own.Split('/');
            if (want.Length != have.Length) return false;
            for (int i = 0; i < want.Length; i++)
            {
                if (want[i] != "*" && !string.Equals(want[i], have[i], StringComparison.OrdinalIgnoreCase)) return false;
            }
            return true;
        }

        /// <summary>The attached controls a binding path names (kept per path: the devices never change).</summary>
        internal static IReadOnlyList<InputControl> Resolve(string path)
        {
            if (string.IsNullOrEmpty(path)) return new InputControl[0];
            if (_resolved.TryGetValue(path, out var cached)) return cached;
            var found = new List<InputControl>();
            foreach (var device in InputSystem.devices)
            {
                if (Matches(path, device)) found.Add(device);
                found.AddRange(device._controls.Where(c => Matches(path, c)));
            }
            _resolved[path] = found;
            return found;
        }

        private static bool Matches(string deviceLayout, string deviceName, InputDevice device)
        {
            if (deviceLayout != null) return deviceLayout == "*" || device.HasLayout(deviceLayout);
            return deviceName == "*" || string.Equals(deviceName, device.name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>"&lt;Keyboard&gt;/escape" -> layout "Keyboard", control "escape"; "/Mouse/leftButton" -> device name "Mouse", control "leftButton".</summary>
        private static bool Split(string path, out string deviceLayout, out string deviceName, out string controlPath)
        {
            deviceLayout = null;
            deviceName = null;
            controlPath = "";
            if (string.IsNullOrEmpty(path)) return false;
            string rest;
            if (path.StartsWith("<"))
            {
                int close = path.IndexOf('>');
                if (close < 0) return false;
                deviceLayout = path.Substring(1, close - 1);
                rest = path.Substring(close + 1);
            }
            else
            {
                var trimmed = path.TrimStart('/');
                int slash = trimmed.IndexOf('/');
                deviceName = slash < 0 ? trimmed : trimmed.Substring(0, slash);
                rest = slash < 0 ? "" : trimmed.Substring(slash);
            }
            controlPath = rest.TrimStart('/');
            return true;
        }
    }
}
