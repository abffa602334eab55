// Stand-in for Steamworks.NET's SteamAPI, Callback<T>, SteamClient, Packsize and DllCheck, and the sample's SteamManager flag:
// a local client whose init always succeeds and whose callbacks are queued and delivered by SteamAPI.RunCallbacks.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class Packsize
    {
        public static bool Test() => true;
    }

    public static class DllCheck
    {
        public static bool Test() => true;
    }

    public static class SteamAPI
    {
        internal static bool Initialized { get; private set; }

        /// <summary>The game is never relaunched through a Steam client.</summary>
        public static bool RestartAppIfNecessary(AppId_t unOwnAppID) => false;

        /// <summary>Always succeeds. After a Shutdown the stats store is read again from its file, as after a restart.</summary>
        public static bool Init()
        {
            if (!Initialized)
            {
                SteamUserStats.Reload();
                Initialized = true;
            }
            return true;
        }

        /// <summary>Writes the stats store and drops the callbacks not yet delivered.</summary>
        public static void Shutdown()
        {
            if (!Initialized)
            {
                return;
            }
            SteamUserStats.Save();
            CallbackDispatcher.Clear();
            Initialized = false;
        }

        /// <summary>Delivers the callbacks queued before this call to the handlers registered for their type.</summary>
        public static void RunCallbacks() => CallbackDispatcher.Run();
    }

    internal interface ICallback
    {
        void Deliver(object param);
    }

    /// <summary>The queue of posted callbacks and the handlers registered per callback struct type.</summary>
    internal static class CallbackDispatcher
    {
        private static readonly object _lock = new object();
        private static readonly Queue<object> _queue = new Queue<object>();
        private static readonly Dictionary<Type, List<ICallback>> _handlers = new Dictionary<Type, List<ICallback>>();

        public static void Post<T>(T param) where T : struct
        {
            lock (_lock)
            {
                _queue.Enqueue(param);
            }
        }

        public static void Register(Type type, ICallback callback)
        {
            lock (_lock)
            {
                if (!_handlers.TryGetValue(type, out var list))
                {
                    list = new List<ICallback>();
                    _handlers[type] = list;
                }
                list.Add(callback);
            }
        }

        public static void Unregister(Type type, ICallback callback)
        {
            lock (_lock)
            {
                if (_handlers.TryGetValue(type, out var list))
                {
                    list.Remove(callback);
                }
            }
        }

        public static void Clear()
        {
            lock (_lock)
            {
                _queue.Clear();
            }
        }

        public static void Run()
        {
            int count;
            lock (_lock)
            {
                count = _queue.Count;
            }
            for (int i = 0; i < count; i++)
            {
                object param;
                ICallback[] targets;
                lock (_lock)
                {
                    if (_queue.Count == 0)
                    {
                        return;
                    }
                    param = _queue.Dequeue();
                    targets = _handlers.TryGetValue(param.GetType(), out var list) ? list.ToArray() : Array.Empty<ICallback>();
                }
                foreach (var target in targets)
                {
                    target.Deliver(param);
                }
            }
        }
    }

    public sealed class Callback<T> : ICallback, IDisposable where T : struct
    {
        public delegate void DispatchDelegate(T param);

        private DispatchDelegate _func;

        private Callback(DispatchDelegate func)
        {
            _func = func;
            CallbackDispatcher.Register(typeof(T), this);
        }

        /// <summary>Registers the handler; it receives every T delivered by RunCallbacks until Dispose.</summary>
        public static Callback<T> Create(DispatchDelegate func) => new Callback<T>(func);

        public void Dispose()
        {
            if (_func == null)
            {
                return;
            }
            CallbackDispatcher.Unregister(typeof(T), this);
            _func = null;
        }

        void ICallback.Deliver(object param) => _func?.Invoke((T)param);
    }

    public static class SteamClient
    {
        internal static SteamAPIWarningMessageHook_t WarningMessageHook { get; private set; }

        /// <summary>Kept only; the local client has no warnings to send.</summary>
        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction) => WarningMessageHook = pFunction;
    }
}

/// <summary>The Steamworks.NET sample's flag: true once SteamAPI.Init succeeded, until SteamAPI.Shutdown.</summary>
public static class SteamManager
{
    public static bool Initialized => Steamworks.SteamAPI.Initialized;
}
