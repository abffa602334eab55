// Stand-in for Unity's legacy Input: keys and mouse buttons pressed by the host for one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Quote = 39,
        Comma = 44,
        Minus = 45,
        Period = 46,
        Slash = 47,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        Semicolon = 59,
        Equals = 61,
        LeftBracket = 91,
        Backslash = 92,
        RightBracket = 93,
        BackQuote = 96,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        Keypad0 = 256,
        Keypad1 = 257,
        Keypad2 = 258,
        Keypad3 = 259,
        Keypad4 = 260,
        Keypad5 = 261,
        Keypad6 = 262,
        Keypad7 = 263,
        Keypad8 = 264,
        Keypad9 = 265,
        KeypadPeriod = 266,
        KeypadDivide = 267,
        KeypadMultiply = 268,
        KeypadMinus = 269,
        KeypadPlus = 270,
        KeypadEnter = 271,
        KeypadEquals = 272,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        F6 = 287,
        F7 = 288,
        F8 = 289,
        F9 = 290,
        F10 = 291,
        F11 = 292,
        F12 = 293,
        Numlock = 300,
        CapsLock = 301,
        ScrollLock = 302,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        RightCommand = 309,
        LeftCommand = 310,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _pending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _lastDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; } = new Vector3(960, 540, 0);
        public static string inputString { get; private set; } = "";

        /// <summary>The host presses a key: it is down (and held) during the next frame, and up in the frame after.</summary>
        public static void Press(KeyCode key) => _pending.Add(key);

        internal static void BeginFrame()
        {
            _up.Clear();
            _up.UnionWith(_lastDown);
            _down.Clear();
            _down.UnionWith(_pending);
            _pending.Clear();
            inputString = "";
            foreach (var k in _down)
            {
                // Only letters reach inputString here, as lowercase a to z taken from the KeyCode
                // values, unlike Unity, where it also holds digits, spaces and other typed
                // characters.
                if (k >= KeyCode.A && k <= KeyCode.Z) inputString += (char)k;
            }
        }

        internal static void EndFrame()
        {
            _lastDown.Clear();
            _lastDown.UnionWith(_down);
        }

        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
        /// <summary>
        /// A pressed key stays down for one frame only, so GetKey always matches GetKeyDown here,
        /// unlike Unity, where GetKey stays true on every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => _down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => _up.Contains(key);
        public static bool GetMouseButton(int button) => _down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => _up.Contains(KeyCode.Mouse0 + button);

        public static KeyCode Parse(string name)
        {
            if (Enum.TryParse<KeyCode>(name, true, out var k)) return k;
            switch (name.ToLowerInvariant())
            {
                case "esc": return KeyCode.Escape;
                case "enter": return KeyCode.Return;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "shift": case "left shift": return KeyCode.LeftShift;
                case "ctrl": case "left ctrl": return KeyCode.LeftControl;
                case "alt": case "left alt": return KeyCode.LeftAlt;
            }
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            throw new ArgumentException($"Input Key named: {name} is unknown");
        }
    }
}
