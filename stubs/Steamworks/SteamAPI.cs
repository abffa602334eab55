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
            CallbackDispatcher.Queue.Clear();
            Initialized = false;
        }

        /// <summary>Delivers the callbacks queued before this call to the handlers registered for their type.</summary>
        public static void RunCallbacks() => CallbackDispatcher.Run();
    }

    internal interface ICallback
    {
        void Deliver(object param);
    }

    /// <summary>The queue of posted callbacks and the registered handlers (each takes the callback structs of its type).</summary>
    internal static class CallbackDispatcher
    {
        internal static readonly Queue<object> Queue = new Queue<object>();
        internal static readonly List<ICallback> Handlers = new List<ICallback>();

        public static void Post<T>(T param) where T : struct => Queue.Enqueue(param);

        /// <summary>Delivers the callbacks queued before this call; the ones their handlers post wait for the next call.</summary>
        public static void Run()
        {
            for (int count = Queue.Count; count > 0 && Queue.Count > 0; count--)
            {
                var param = Queue.Dequeue();
                foreach (var handler in Handlers.ToArray())
                {
                    if (Handlers.Contains(handler))
                    {
                        handler.Deliver(param);
                    }
                }
            }
        }
    }

    public sealed class Callback<T> : ICallback, IDisposable where T : struct
    {
        public delegate void DispatchDelegate(T param);

        private readonly DispatchDelegate _func;

        private Callback(DispatchDelegate func)
        {
            _func = func;
            CallbackDispatcher.Handlers.Add(this);
        }

        /// <summary>Registers the handler; it receives every T delivered by RunCallbacks until Dispose.</summary>
        public static Callback<T> Create(DispatchDelegate func) => new Callback<T>(func);

        public void Dispose() => CallbackDispatcher.Handlers.Remove(this);

        void ICallback.Deliver(object param)
        {
            if (param is T value)
            {
                _func(value);
            }
        }
    }

    public static class SteamClient
    {
        /// <summary>The local client has no warnings to send.</summary>
        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction)
        {
        }
    }
}

/// <summary>The Steamworks.NET sample's flag: true once SteamAPI.Init succeeded, until SteamAPI.Shutdown.</summary>
public static class SteamManager
{
    public static bool Initialized => Steamworks.SteamAPI.Initialized;
}
