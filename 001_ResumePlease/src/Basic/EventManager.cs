using System;
using System.Collections.Generic;

namespace Basic
{
    /// <summary>
    /// 以字符串为名的事件：宿舍界面之间传递消息
    /// </summary>
    public class EventManager
    {
        public static EventManager Instance { get; } = new EventManager();

        /// <summary>
        /// Listeners are kept in add order, and duplicates are kept. Adding the same delegate twice
        /// calls it twice, and each StopListening removes one copy.
        /// </summary>
        private readonly Dictionary<string, List<Action<Dictionary<string, object>>>> _listeners = new Dictionary<string, List<Action<Dictionary<string, object>>>>();

        public void StartListening(string eventName, Action<Dictionary<string, object>> listener)
        {
            if (!_listeners.TryGetValue(eventName, out var list))
            {
                list = new List<Action<Dictionary<string, object>>>();
                _listeners[eventName] = list;
            }
            list.Add(listener);
        }

        public void StopListening(string eventName, Action<Dictionary<string, object>> listener)
        {
            if (_listeners.TryGetValue(eventName, out var list))
            {
                // The list stays in the dictionary even when it becomes empty.
                list.Remove(listener);
            }
        }

        /// <summary>
        /// Listeners run on a snapshot, so one may stop listening while the event is sent.
        /// </summary>
        public void TriggerEvent(string eventName, Dictionary<string, object> message)
        {
            // An event with no listeners is dropped silently.
            if (!_listeners.TryGetValue(eventName, out var list)) return;
            foreach (var listener in list.ToArray())
            {
                listener(message);
            }
        }
    }
}
