// Stand-in for Unity's Input System: the Key enum, with the map to the legacy KeyCode and the keyboard control names.
using System;
using System.Text;

namespace UnityEngine.InputSystem
{
    /// <summary>The keys of the keyboard, in order (Keyboard's indexer counts on it).</summary>
    public enum Key
    {
        None,
        Space, Enter, Tab, Backquote, Quote, Semicolon, Comma, Period, Slash, Backslash, LeftBracket, RightBracket, Minus, Equals,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Digit1, Digit2, Digit3, Digit4, Digit5, Digit6, Digit7, Digit8, Digit9, Digit0,
        LeftShift, RightShift, LeftAlt, RightAlt, LeftCtrl, RightCtrl, LeftMeta, RightMeta,
        Escape, LeftArrow, RightArrow, UpArrow, DownArrow, Backspace, PageDown, PageUp, Home, End, Insert, Delete,
        CapsLock, NumLock, ScrollLock, Pause,
        NumpadEnter, NumpadDivide, NumpadMultiply, NumpadPlus, NumpadMinus, NumpadPeriod, NumpadEquals,
        Numpad0, Numpad1, Numpad2, Numpad3, Numpad4, Numpad5, Numpad6, Numpad7, Numpad8, Numpad9,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    }

    /// <summary>Key to legacy KeyCode (the host presses KeyCodes), and Key to control name ("space", "leftArrow", "1").</summary>
    internal static class KeyMap
    {
        /// <summary>The KeyCode of the same name, but Enter is Return, Digit Alpha, Numpad Keypad, Ctrl Control and Meta Command.</summary>
        public static KeyCode ToKeyCode(Key key)
        {
            if (key == Key.Enter) return KeyCode.Return;
            var name = key.ToString().Replace("Digit", "Alpha").Replace("Numpad", "Keypad").Replace("Ctrl", "Control").Replace("Meta", "Command");
            return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        }

        /// <summary>The name of the key's control on the Keyboard device.</summary>
        public static string ControlName(Key key)
        {
            if (key >= Key.Digit1 && key <= Key.Digit9) return ((char)('1' + (key - Key.Digit1))).ToString();
            if (key == Key.Digit0) return "0";
            string name = key.ToString();
            return char.ToLowerInvariant(name[0]) + name.Substring(1);
        }

        /// <summary>"leftArrow" -> "Left Arrow", "a" -> "A", "numpad1" -> "Numpad 1", "f10" -> "F10".</summary>
        public static string DisplayName(string controlName)
        {
            if (controlName.Length > 1 && controlName[0] == 'f' && char.IsDigit(controlName[1])) return controlName.ToUpperInvariant();
            var sb = new StringBuilder();
            for (int i = 0; i < controlName.Length; i++)
            {
                char c = controlName[i];
                bool wordStart = i > 0 && (char.IsUpper(c) || (char.IsDigit(c) && !char.IsDigit(controlName[i - 1])));
                if (wordStart && !char.IsUpper(controlName[i - 1])) sb.Append(' ');
                sb.Append(i == 0 ? char.ToUpperInvariant(c) : c);
            }
            return sb.ToString();
        }
    }
}
