// Stand-in for Unity's Time, Debug, Application, Screen, QualitySettings, Cursor, PlayerPrefs (a file under persistentDataPath) and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        private static readonly object _lock = new object();

        private static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            string line = type switch
            {
                LogType.Log => text,
                LogType.Warning => "[Warning] " + text,
                LogType.Exception => "[Exception] " + text,
                _ => "[Error] " + text,
            };
            lock (_lock)
            {
                Console.Out.WriteLine(line);
            }
            Application.RaiseLog(text, type == LogType.Exception ? (message as Exception)?.StackTrace ?? "" : "", type);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        /// <summary>
        /// The context is dropped, where Unity uses it to point the editor at the object.
        /// </summary>
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Japanese, Korean }

    public static class Application
    {
        private static string _persistentDataPath;

        /// <summary>
        /// Fixed values here, where Unity reads the product name and version from the player
        /// settings and the language from the system.
        /// </summary>
        public static string productName => "Game";
        public static string version => "1.0.0";
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Func<bool> wantsToQuit;

        /// <summary>$GAME_DATA_DIR when set, else Unity's Linux default (~/.config/unity3d/company/product).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    var env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    _persistentDataPath = !string.IsNullOrEmpty(env)
                        ? Path.GetFullPath(env)
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "DefaultCompany", productName);
                    Directory.CreateDirectory(_persistentDataPath);
                }
                return _persistentDataPath;
            }
        }

        /// <summary>Ends the host's loop; never ends the process.</summary>
        public static void Quit()
        {
            if (wantsToQuit != null && !wantsToQuit()) return;
            Player.QuitRequested = true;
        }

        /// <summary>
        /// This only logs the address, where Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("[OpenURL] " + url);

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    [Serializable]
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// These start at 1920 by 1080 whatever the display, and SetResolution only records the
        /// values, where Unity reports and resizes the real window.
        /// </summary>
        private static int _width = 1920, _height = 1080;
        private static bool _fullScreen = true;

        public static int width => _width;
        public static int height => _height;
        public static bool fullScreen { get => _fullScreen; set => _fullScreen = value; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            _width = width;
            _height = height;
            _fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static Texture2D current { get; private set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => current = texture;
    }

    /// <summary>Kept as JSON in a file under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, object>()
                        : new Dictionary<string, object>();
                }
                return _values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) => Set(key, (long)value);
        public static void SetFloat(string key, float value) => Set(key, (double)value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && (v is double || v is long) ? Convert.ToSingle(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void Save()
        {
            lock (Values)
            {
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
            }
        }

        /// <summary>Forgets the values read so far, so the next read goes to the file again (a restart of the game).</summary>
        public static void Reload() => _values = null;
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, SerializationRules.UnitySettings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, SerializationRules.UnitySettings);
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>The game's files name this namespace (using) but call none of its assertions.</summary>
    public static class Assert { }
}
