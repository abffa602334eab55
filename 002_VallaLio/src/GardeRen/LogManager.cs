using GardeRen.Core;

namespace GardeRen
{
    /// <summary>
    /// 日志后端：Log的各级输出经由这里写到Unity控制台
    /// </summary>
    public class LogManager : Entity
    {
        internal static LogManager Instance { get; private set; }

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            // Until this runs, every Log call is silently dropped.
            Instance = this;
        }

        internal void Write(UnityEngine.LogType type, string message)
        {
            switch (type)
            {
                case UnityEngine.LogType.Error:
                    UnityEngine.Debug.LogError(message);
                    break;
                case UnityEngine.LogType.Warning:
                    UnityEngine.Debug.LogWarning(message);
                    break;
                // Any other type, such as Assert or Exception, goes out as a plain log.
                default:
                    UnityEngine.Debug.Log(message);
                    break;
            }
        }
    }

    public static class Log
    {
        private static string Format(string message, object[] args)
        {
            // Without args, the message is not formatted, so its braces are kept. With args,
            // string.Format throws on malformed braces.
            return args == null || args.Length == 0 ? message : string.Format(message, args);
        }

        public static void Debug(string message, params object[] args)
        {
            LogManager.Instance?.Write(UnityEngine.LogType.Log, Format(message, args));
        }

        public static void Warning(string message, params object[] args)
        {
            LogManager.Instance?.Write(UnityEngine.LogType.Warning, Format(message, args));
        }

        public static void Error(string message)
        {
            // Error messages are never formatted.
            LogManager.Instance?.Write(UnityEngine.LogType.Error, message);
        }
    }
}
