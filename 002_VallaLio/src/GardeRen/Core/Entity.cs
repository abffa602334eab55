using System;
using System.Collections.Generic;
using System.Linq;

namespace GardeRen.Core
{
    /// <summary>
    /// 实体：挂载组件，接收生命周期回调，并提供按类型分发的事件（订阅时可指定优先级，数值小的先执行）
    /// </summary>
    public class Entity
    {
        /// <summary>
        /// Only root entities take a key from here. Children keep -1.
        /// </summary>
        private static int _nextEntityKey;

        private readonly List<Component> _components = new List<Component>();
        private readonly Dictionary<Type, List<(int priority, Delegate handler)>> _handlers = new Dictionary<Type, List<(int, Delegate)>>();
        private readonly List<Entity> _children = new List<Entity>();
        /// <summary>
        /// Starts true, matching the OnEnable call made on creation.
        /// </summary>
        private bool _enable = true;
        private int _entityKey = -1;

        public Entity Parent { get; private set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// 禁用的实体，其组件不会被更新
        /// </summary>
        public bool Enable
        {
            get => _enable;
            set
            {
                // Setting the same value, or setting it on a disposed entity, raises no callback.
                if (_enable == value || IsDisposed) return;
                _enable = value;
                if (value) OnEnable();
                else OnDisable();
            }
        }

        public virtual void Awake(params object[] initData)
        {
        }

        public virtual void OnEnable()
        {
        }

        public virtual void OnDisable()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void LateUpdate()
        {
        }

        public virtual void OnApplicationQuit()
        {
        }

        public virtual void Destroy()
        {
        }

        public static T Create<T>(params object[] initData) where T : Entity
        {
            return CreateWithParent<T>(null, initData);
        }

        /// <summary>
        /// Registers the entity with MasterEntity before Awake, so Awake may already use it; an entity
        /// without a parent is also a root entity.
        /// </summary>
        public static T CreateWithParent<T>(Entity parent, params object[] initData) where T : Entity
        {
            // Passing true allows non-public constructors. The instance is built from typeof(T),
            // so GetType() equals T and Destroy finds the same list.
            var entity = (T)Activator.CreateInstance(typeof(T), true);
            var master = MasterEntity.Instance;
            if (!master.entities.TryGetValue(typeof(T), out var list))
            {
                list = new List<Entity>();
                master.entities[typeof(T)] = list;
            }
            list.Add(entity);
            if (parent == null)
            {
                entity._entityKey = _nextEntityKey++;
                master.entityById.TryAdd(entity._entityKey, entity);
            }
            else
            {
                entity.Parent = parent;
                parent._children.Add(entity);
            }
            // Awake runs after registration and parenting, and OnEnable runs once after it.
            entity.Awake(initData);
            entity.OnEnable();
            return entity;
        }

        /// <summary>
        /// Destroys the children first, marks every component disposed (MasterEntity prunes them) and
        /// unregisters the entity before its own Destroy runs.
        /// </summary>
        public static void Destroy(Entity entity)
        {
            if (entity == null || entity.IsDisposed) return;
            // Iterates a copy, because each child's Destroy removes it from _children.
            foreach (var child in entity._children.ToList())
            {
                Destroy(child);
            }
            // Marked disposed before components and handlers go, so a nested Destroy of this
            // entity returns at once.
            entity.IsDisposed = true;
            // A copy again, because Dispose calls ForgetComponent, which edits _components.
            foreach (var component in entity._components.ToList())
            {
                component.Dispose();
            }
            var master = MasterEntity.Instance;
            if (master.entities.TryGetValue(entity.GetType(), out var list))
            {
                list.Remove(entity);
            }
            if (entity._entityKey >= 0)
            {
                master.entityById.Remove(entity._entityKey);
            }
            entity.Parent?._children.Remove(entity);
            // Handlers are cleared before the override runs, so events published from Destroy
            // reach no one.
            entity._handlers.Clear();
            entity.Destroy();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // The type needs a public parameterless constructor. A type not derived from Component
            // fails the cast.
            var component = (Component)Activator.CreateInstance(componentType);
            component.Entity = this;
            _components.Add(component);
            MasterEntity.Instance.allComponents.Add(component);
            if (component is UpdateComponent updateComponent)
            {
                MasterEntity.Instance.updateComponents.Add(updateComponent);
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            // Disposed components are skipped.
            return _components.OfType<T>().FirstOrDefault(c => !c.IsDisposed);
        }

        internal void ForgetComponent(Component component)
        {
            _components.Remove(component);
        }

        public void Subscribe<T>(Action<T> handler, int priority = 0)
        {
            if (!_handlers.TryGetValue(typeof(T), out var list))
            {
                list = new List<(int, Delegate)>();
                _handlers[typeof(T)] = list;
            }
            // Stable insert: equal priorities keep the order they subscribed in.
            int index = list.FindIndex(item => item.priority > priority);
            // Example: with priorities [0, 0, 5], adding 0 inserts at index 2, giving [0, 0, 0,
            // 5].
            list.Insert(index < 0 ? list.Count : index, (priority, handler));
        }

        public void UnSubscribe<T>(Action<T> handler)
        {
            if (_handlers.TryGetValue(typeof(T), out var list))
            {
                // Only the first match is removed. Pass the same delegate instance that was
                // subscribed.
                int index = list.FindIndex(item => item.handler.Equals(handler));
                if (index >= 0) list.RemoveAt(index);
            }
        }

        /// <summary>
        /// Handlers run on a snapshot, so one may unsubscribe itself or others while the event is sent.
        /// </summary>
        public void Publish<T>(T evt)
        {
            // Lookup uses the exact type T, so handlers subscribed for a base type or interface
            // are not called.
            if (!_handlers.TryGetValue(typeof(T), out var list)) return;
            foreach (var (_, handler) in list.ToList())
            {
                ((Action<T>)handler)(evt);
            }
        }
    }
}
