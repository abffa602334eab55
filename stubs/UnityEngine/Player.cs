// Stand-in for Unity's player loop: the frame (Start, Update, coroutines, Invoke, LateUpdate, end of frame, Destroy, scene load),
// message methods found by name, the RuntimeInitializeOnLoadMethod boot order and the scenes of the asset manifest.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        public const float FrameTime = 1f / 60f;
        internal const int DontDestroyScene = -2;

        internal static int ActiveSceneHandle = 0;
        private static int _nextSceneHandle = 1;
        internal static readonly Dictionary<int, string> Scenes = new Dictionary<int, string> { [0] = "Untitled" };

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        private static readonly List<Object> _pendingDestroy = new List<Object>();
        private static readonly List<(string name, int index, AsyncOperation op)> _pendingScenes = new List<(string, int, AsyncOperation)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Plug-in stand-ins (DOTween, Input System) hook their per-frame work here; it runs after Update and coroutines.</summary>
        public static event Action onUpdate;
        /// <summary>Runs at the very start of a frame, after time advanced.</summary>
        public static event Action onBeginFrame;

        public static bool QuitRequested { get; internal set; }
        public static bool Booted { get; private set; }

        private sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        internal static void Register(GameObject go) => _objects.Add(go);

        internal static IEnumerable<GameObject> SceneObjects() => _objects.Where(g => !g._destroyed && !g.IsAssetTree).ToList();

        /// <summary>The root objects of the loaded scenes and of DontDestroyOnLoad, in creation order.</summary>
        public static List<GameObject> RootObjects() => _objects.Where(g => !g._destroyed && !g._isAsset && g.transform.parent == null).ToList();

        /// <summary>Every active object of the scenes and panels, in screen (draw) order.</summary>
        public static List<GameObject> ActiveObjects() => RootObjects().SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).ToList();

        public static string PathOf(GameObject go)
        {
            var names = new List<string>();
            for (var t = go.transform; t != null; t = t.parent) names.Add(t.gameObject.name);
            names.Reverse();
            return string.Join("/", names);
        }

        #region Boot and frames

        /// <summary>Runs the game's RuntimeInitializeOnLoadMethod methods in Unity's order around the load of the first scene.</summary>
        public static void Boot(params Assembly[] assemblies)
        {
            if (Booted) return;
            Booted = true;
            var methods = assemblies.SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Select(m => (m, a: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
                .Where(x => x.a != null).ToList();
            void Run(RuntimeInitializeLoadType type)
            {
                foreach (var (m, _) in methods.Where(x => x.a.loadType == type)) m.Invoke(null, null);
            }
            Run(RuntimeInitializeLoadType.SubsystemRegistration);
            Run(RuntimeInitializeLoadType.AfterAssembliesLoaded);
            Run(RuntimeInitializeLoadType.BeforeSplashScreen);
            Run(RuntimeInitializeLoadType.BeforeSceneLoad);
            if (AssetManifest.SceneCount > 0) LoadSceneNow(null, 0);
            Run(RuntimeInitializeLoadType.AfterSceneLoad);
        }

        /// <summary>One frame of 1/60 s.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.unscaledTime += FrameTime;
            Time.time += Time.deltaTime;
            // Real time advances by the fixed step here, unlike Unity, where it follows the wall
            // clock.
            Time.realtimeSinceStartup += FrameTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Input.BeginFrame();
            onBeginFrame?.Invoke();

            // No FixedUpdate or physics step runs in this frame, unlike Unity's loop, which calls
            // them.
            foreach (var mb in _behaviours.ToList())
            {
                if (!mb.isActiveAndEnabled) continue;
                if (!mb._started) CallStart(mb);
                if (mb.isActiveAndEnabled) Call(mb, "Update");
            }
            RunInvokes();
            StepCoroutines(false);
            onUpdate?.Invoke();
            foreach (var mb in _behaviours.ToList())
            {
                if (mb._started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            }
            StepCoroutines(true);
            ProcessDestroys();
            ProcessSceneLoads();
            Input.EndFrame();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++) Frame();
        }

        public static void RunSeconds(float seconds) => RunFrames(Mathf.CeilToInt(seconds / FrameTime - 0.001f));

        /// <summary>What Unity does on quit: OnApplicationQuit everywhere, then every object is destroyed.</summary>
        public static void Shutdown()
        {
            foreach (var mb in _behaviours.ToList())
            {
                if (!mb._destroyed) Call(mb, "OnApplicationQuit");
            }
            foreach (var go in RootObjects()) DestroyNow(go);
        }

        private static void CallStart(MonoBehaviour mb)
        {
            mb._started = true;
            Call(mb, "Start");
        }

        #endregion

        #region Lifecycle

        internal static void Activate(GameObject go)
        {
            if (go.IsAssetTree) return;
            var list = new List<Component>();
            CollectActive(go, list);
            foreach (var c in list)
            {
                if (!c._destroyed && c.gameObject.activeInHierarchy) ActivateComponent(c);
            }
        }

        private static void CollectActive(GameObject go, List<Component> list)
        {
            list.AddRange(go._components);
            foreach (var child in go.transform.Children())
            {
                if (child.gameObject._activeSelf) CollectActive(child.gameObject, list);
            }
        }

        internal static void ActivateComponent(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb._destroyed || mb.gameObject.IsAssetTree) return;
            if (!mb._awoken)
            {
                mb._awoken = true;
                _behaviours.Add(mb);
                Call(mb, "Awake");
            }
            if (mb._enabled && !mb._onEnableCalled && !mb._destroyed && mb.gameObject.activeInHierarchy) CallEnable(mb);
        }

        internal static void Deactivate(GameObject go)
        {
            var list = new List<Component>();
            CollectActive(go, list);
            foreach (var c in list)
            {
                if (c is MonoBehaviour mb)
                {
                    StopAllCoroutines(mb);
                    CallDisable(mb);
                }
            }
        }

        internal static void CallEnable(MonoBehaviour mb)
        {
            mb._onEnableCalled = true;
            Call(mb, "OnEnable");
        }

        internal static void CallDisable(MonoBehaviour mb)
        {
            if (!mb._onEnableCalled) return;
            mb._onEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void Destroy(Object obj)
        {
            if (!Object.IsNull(obj)) _pendingDestroy.Add(obj);
        }

        private static void ProcessDestroys()
        {
            var due = _pendingDestroy.ToList();
            _pendingDestroy.Clear();
            foreach (var obj in due) DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    var all = new List<GameObject>();
                    CollectTree(go, all);
                    foreach (var g in all)
                    {
                        foreach (var c in g.ComponentsSnapshot())
                        {
                            if (c is MonoBehaviour mb && mb._awoken) Call(mb, "OnDestroy");
                        }
                    }
                    go.transform.DetachForDestroy();
                    foreach (var g in all)
                    {
                        foreach (var c in g._components) Forget(c);
                        g._destroyed = true;
                        _objects.Remove(g);
                    }
                    break;
                // Destroying a Transform destroys its whole object here. Unity refuses to destroy
                // a Transform and logs an error instead.
                case Transform t:
                    DestroyNow(t.gameObject);
                    break;
                case Component c:
                    if (c is MonoBehaviour m)
                    {
                        if (c.gameObject.activeInHierarchy)
                        {
                            StopAllCoroutines(m);
                            CallDisable(m);
                        }
                        if (m._awoken) Call(m, "OnDestroy");
                    }
                    c.gameObject.RemoveComponent(c);
                    Forget(c);
                    break;
                default:
                    if (obj is ScriptableObject so) Call(so, "OnDestroy");
                    obj._destroyed = true;
                    break;
            }
        }

        private static void Forget(Component c)
        {
            c._destroyed = true;
            if (c is MonoBehaviour mb)
            {
                _behaviours.Remove(mb);
                StopAllCoroutines(mb);
                _invokes.RemoveAll(i => i.owner == mb);
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> all)
        {
            foreach (var child in go.transform.Children()) CollectTree(child.gameObject, all);
            all.Add(go);
        }

        #endregion

        #region Messages

        private static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            if (_methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }
            _methods[key] = found;
            return found;
        }

        /// <summary>Calls a message method by name (private ones too); an exception is logged, as Unity does, and the frame goes on.</summary>
        internal static void Call(Object target, string name)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return;
            try
            {
                var result = m.Invoke(target, null);
                if (result is IEnumerator routine && target is MonoBehaviour mb && name == "Start") StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        #endregion

        #region Coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.finished)
            {
                var top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.finished) return;
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = y;
                co.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds ws) co.resumeTime = Time.time + ws.seconds;
                return;
            }
            Finish(co);
        }

        private static void Finish(Coroutine co)
        {
            if (co.finished) return;
            co.finished = true;
            _coroutines.Remove(co);
            foreach (var waiting in _coroutines.Where(c => c.wait == co).ToList())
            {
                if (!waiting.finished && !waiting.owner._destroyed) Advance(waiting);
            }
        }

        private static bool IsReady(Coroutine co, bool endOfFrame)
        {
            var w = co.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (w)
            {
                case null: return Time.frameCount > co.yieldFrame;
                case WaitForSeconds _: return Time.frameCount > co.yieldFrame && Time.time >= co.resumeTime - 1e-5f;
                case CustomYieldInstruction cy: return Time.frameCount > co.yieldFrame && !cy.keepWaiting;
                case Coroutine c: return c.finished;
                case AsyncOperation op: return op.isDone;
                default: return Time.frameCount > co.yieldFrame;
            }
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (var co in _coroutines.ToList())
            {
                if (co.finished || co.owner._destroyed) continue;
                if (IsReady(co, endOfFrame)) Advance(co);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co)
        {
            if (co == null || co.owner != owner) return;
            co.finished = true;
            _coroutines.Remove(co);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var co in _coroutines.Where(c => c.owner == owner).ToList()) StopCoroutine(owner, co);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => _invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time });

        internal static void CancelInvoke(MonoBehaviour owner, string method) => _invokes.RemoveAll(i => i.owner == owner && i.method == method);

        private static void RunInvokes()
        {
            foreach (var entry in _invokes.ToList())
            {
                if (entry.time > Time.time + 1e-5f || !_invokes.Remove(entry)) continue;
                if (!entry.owner._destroyed) Call(entry.owner, entry.method);
            }
        }

        #endregion

        #region Scenes

        internal static AsyncOperation RequestSceneLoad(string name, int index)
        {
            var op = new AsyncOperation();
            _pendingScenes.Add((name, index, op));
            return op;
        }

        private static void ProcessSceneLoads()
        {
            while (_pendingScenes.Count > 0)
            {
                var p = _pendingScenes[0];
                _pendingScenes.RemoveAt(0);
                LoadSceneNow(p.name, p.index);
                p.op.Complete();
            }
        }

        /// <summary>Loads a scene in place of the active one (objects kept by DontDestroyOnLoad stay).</summary>
        private static void LoadSceneNow(string name, int index)
        {
            var scene = AssetManifest.SceneName(name, index) ?? throw new ArgumentException($"Scene '{name ?? index.ToString()}' couldn't be loaded because it is not in the asset manifest");
            foreach (var go in RootObjects().Where(g => g._scene != DontDestroyScene)) DestroyNow(go);
            Scenes.Remove(ActiveSceneHandle);
            int handle = _nextSceneHandle++;
            Scenes[handle] = scene;
            ActiveSceneHandle = handle;
            Time.timeSinceLevelLoad = 0;
            foreach (var root in AssetManifest.BuildScene(scene, handle))
            {
                if (root.activeInHierarchy) Activate(root);
            }
            SceneManager.RaiseSceneLoaded(new Scene(handle));
        }

        #endregion
    }

    public enum RuntimeInitializeLoadType
    {
        AfterSceneLoad = 0,
        BeforeSceneLoad = 1,
        AfterAssembliesLoaded = 2,
        BeforeSplashScreen = 3,
        SubsystemRegistration = 4,
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; }
        /// <summary>
        /// This stub has no parameterless constructor; Unity's defaults to AfterSceneLoad.
        /// </summary>
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) => this.loadType = loadType;
    }
}
