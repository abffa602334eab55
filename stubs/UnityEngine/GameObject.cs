// Stand-in for Unity's GameObject: components, active state driving Awake/OnEnable/OnDisable, scene membership, lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        /// <summary>A prefab or other asset: never takes part in the frame loop.</summary>
        internal bool _isAsset;
        internal int _scene;

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which rejects a tag not defined in
        /// the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer here, unlike Unity, which only accepts layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && components.Contains(typeof(RectTransform));
            transform = rect ? new RectTransform() : new Transform();
            transform.Attach(this);
            _components.Add(transform);
            _scene = Player.ActiveSceneHandle;
            Player.Register(this);
            if (components == null) return;
            foreach (var type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
            }
        }

        internal void SetScene(int handle)
        {
            _scene = handle;
        }

        internal bool IsAssetTree => transform.root.gameObject._isAsset;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed || !_activeSelf) return false;
                var p = transform.parent;
                return p == null ? !_isAsset : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_destroyed || _activeSelf == value) return;
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            bool isActive = activeInHierarchy;
            if (!wasActive && isActive) Player.Activate(this);
            else if (wasActive && !isActive) Player.Deactivate(this);
        }

        internal List<Component> ComponentsSnapshot() => new List<Component>(_components);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) && !(transform is RectTransform))
            {
                var rect = new RectTransform();
                rect.Attach(this);
                transform.MoveTo(rect);
                _components[0] = rect;
                transform = rect;
                return rect;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var required in require.types)
                {
                    if (GetComponent(required) == null) AddComponent(required);
                }
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.Attach(this);
            _components.Add(c);
            if (activeInHierarchy) Player.ActivateComponent(c);
            return c;
        }

        internal void AddComponentSilently(Component c)
        {
            c.Attach(this);
            _components.Add(c);
        }

        internal void RemoveComponent(Component c) => _components.Remove(c);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in _components)
            {
                if (!IsNull(c) && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null && !(component is Object o && IsNull(o));
        }

        public T[] GetComponents<T>() => _components.Where(c => !IsNull(c) && c is T).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.IsAssetTree) return;
            if (includeInactive || go._activeSelf)
            {
                foreach (var c in go._components)
                {
                    if (!IsNull(c) && c is T t) result.Add(t);
                }
            }
            foreach (var child in go.transform.Children())
            {
                if (!includeInactive && !child.gameObject._activeSelf) continue;
                CollectInChildren(child.gameObject, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy && !IsAssetTree) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>
        /// This is a plain string comparison, unlike Unity, which also reports an error for a tag
        /// that is not defined.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject Find(string name)
        {
            foreach (var go in Player.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.Contains('/') ? Player.PathOf(go).EndsWith(name.TrimStart('/')) : go.name == name) return go;
            }
            return null;
        }
    }
}
