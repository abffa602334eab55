// Stand-in for Unity's UnityEvent/UnityAction: the persistent calls set in a prefab (m_PersistentCalls), then the runtime
// listeners in the order they were added.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public enum PersistentListenerMode { EventDefined, Void, Int, Bool }

    [Serializable]
    public class ArgumentCache
    {
        public int m_IntArgument;
        public bool m_BoolArgument;
    }

    /// <summary>A call set in the inspector: a method of the target (a game object or one of its components) by name.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
        public PersistentListenerMode m_Mode;
        public ArgumentCache m_Arguments;

        internal void Invoke(object[] eventArgs)
        {
            if (!m_Target || string.IsNullOrEmpty(m_MethodName)) return;
            object arg = m_Mode switch
            {
                PersistentListenerMode.Int => m_Arguments?.m_IntArgument ?? 0,
                PersistentListenerMode.Bool => m_Arguments?.m_BoolArgument ?? false,
                _ => null,
            };
            object[] args = m_Mode == PersistentListenerMode.EventDefined ? eventArgs : m_Mode == PersistentListenerMode.Void ? new object[0] : new[] { arg };
            var targets = new List<object> { m_Target };
            // Unlike Unity, which calls the method on the target object itself, a game object
            // target here also has its components searched in order, and the first with a matching
            // public method name and argument count gets the call.
            if (m_Target is GameObject go) targets.AddRange(go.GetComponents<Component>());
            foreach (var target in targets)
            {
                var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(m => m.Name == m_MethodName && m.GetParameters().Length == args.Length);
                if (method == null) continue;
                method.Invoke(target, args);
                return;
            }
            Debug.LogError($"Persistent call {m_MethodName} not found on {m_Target.name}");
        }
    }

    [Serializable]
    public class PersistentCallGroup
    {
        public List<PersistentCall> m_Calls = new List<PersistentCall>();
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal readonly List<Delegate> _listeners = new List<Delegate>();
        [SerializeField] private PersistentCallGroup m_PersistentCalls = new PersistentCallGroup();

        public void RemoveAllListeners() => _listeners.Clear();

        protected void Add(Delegate d)
        {
            if (d != null) _listeners.Add(d);
        }

        protected void Remove(Delegate d)
        {
            int i = _listeners.LastIndexOf(d);
            if (i >= 0) _listeners.RemoveAt(i);
        }

        /// <summary>Runs the persistent calls, then gives the runtime listeners to call.</summary>
        protected Delegate[] Snapshot(params object[] eventArgs)
        {
            foreach (var call in m_PersistentCalls?.m_Calls.ToArray() ?? new PersistentCall[0]) call.Invoke(eventArgs);
            return _listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke()
        {
            foreach (UnityAction d in Snapshot()) d();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> d in Snapshot(arg0)) d(arg0);
        }
    }
}
