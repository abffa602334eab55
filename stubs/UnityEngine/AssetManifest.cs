// Stand-in for Unity's built scenes, prefabs and Resources: 001_ResumePlease/Resources/Assets.json lists the scenes (in build
// order) and the prefabs as object trees; ScriptableObjects are JSON files beside it; missing art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class AssetManifest
    {
        private static string _root;
        private static JObject _manifest;
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<(string, Type), Object> _assets = new Dictionary<(string, Type), Object>();
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        [ThreadStatic] private static GameObject _buildingRoot;

        /// <summary>The Resources folder: $GAME_RESOURCES_DIR, else found upwards from the program, the working directory or the checkout the stand-in was built in.</summary>
        public static string ResourcesRoot
        {
            get
            {
                if (_root != null) return _root;
                var env = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR");
                if (!string.IsNullOrEmpty(env)) return _root = Path.GetFullPath(env);
                var built = typeof(AssetManifest).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(a => a.Key == "RepositoryRoot")?.Value;
                foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory(), built ?? "/" })
                {
                    for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    {
                        var candidate = Path.Combine(dir.FullName, "001_ResumePlease", "Resources");
                        if (File.Exists(Path.Combine(candidate, "Assets.json"))) return _root = candidate;
                    }
                }
                throw new DirectoryNotFoundException("001_ResumePlease/Resources/Assets.json not found");
            }
        }

        private static JObject Manifest => _manifest ??= JObject.Parse(File.ReadAllText(Path.Combine(ResourcesRoot, "Assets.json")));

        private static JArray ScenesArray => (JArray)Manifest["scenes"] ?? new JArray();

        public static int SceneCount => ScenesArray.Count;

        /// <summary>The scene's name, given its name or its build index; null when the manifest has no such scene.</summary>
        internal static string SceneName(string name, int index) =>
            name != null ? ScenesArray.Select(s => (string)s["name"]).FirstOrDefault(n => n == name) : index >= 0 && index < SceneCount ? (string)ScenesArray[index]["name"] : null;

        public static bool HasPrefab(string key) => Manifest["prefabs"]?[key] != null;

        /// <summary>A type by full name, or by its name when that is unique among the loaded assemblies.</summary>
        public static Type FindType(string name)
        {
            lock (_types)
            {
                if (_types.TryGetValue(name, out var found)) return found;
                var all = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                    .ToList();
                found = all.FirstOrDefault(t => t.FullName == name) ?? all.FirstOrDefault(t => t.FullName?.Replace('+', '.') == name);
                if (found == null)
                {
                    var byName = all.Where(t => t.Name == name).ToList();
                    if (byName.Count > 1) byName = byName.Where(t => t.Assembly.GetName().Name != "Stubs").ToList();
                    found = byName.Count == 1 ? byName[0] : null;
                }
                _types[name] = found;
                return found;
            }
        }

        internal static List<GameObject> BuildScene(string name, int handle)
        {
            var scene = ScenesArray.First(s => (string)s["name"] == name);
            var roots = new List<GameObject>();
            foreach (JObject node in (JArray)scene["objects"] ?? new JArray())
            {
                var root = Build(node);
                root.SetScene(handle);
                roots.Add(root);
            }
            foreach (var root in roots) root._isAsset = false;
            return roots;
        }

        internal static GameObject Prefab(string key)
        {
            if (_prefabs.TryGetValue(key, out var found) && found) return found;
            var node = Manifest["prefabs"]?[key] as JObject;
            if (node == null) return null;
            found = Build(node);
            if (node["name"] == null) found.name = key;
            return _prefabs[key] = found;
        }

        /// <summary>Builds one object tree as an asset (no lifecycle): components, then values, then the serializer's empty values.</summary>
        private static GameObject Build(JObject node)
        {
            var pending = new List<(Component, JObject)>();
            var root = BuildNode(node, null, pending);
            var previous = _buildingRoot;
            _buildingRoot = root;
            try
            {
                foreach (var (comp, values) in pending)
                {
                    if (values == null) continue;
                    using var reader = values.CreateReader();
                    JsonSerializer.Create(SerializationRules.UnitySettings).Populate(reader, comp);
                }
                foreach (var (comp, _) in pending) FillNulls(comp);
            }
            finally
            {
                _buildingRoot = previous;
            }
            return root;
        }

        private static GameObject BuildNode(JObject node, Transform parent, List<(Component, JObject)> pending)
        {
            var go = new GameObject((string)node["name"] ?? "GameObject", typeof(RectTransform));
            if (parent == null) go._isAsset = true;
            else go.transform.SetParent(parent, false);
            if (node["active"]?.Value<bool>() == false) go._activeSelf = false;
            if (node["tag"] != null) go.tag = (string)node["tag"];
            foreach (var entry in (JArray)node["components"] ?? new JArray())
            {
                var typeName = entry.Type == JTokenType.String ? (string)entry : (string)entry["type"];
                var type = FindType(typeName) ?? throw new InvalidOperationException($"Manifest component type '{typeName}' not found");
                if (typeof(Transform).IsAssignableFrom(type))
                {
                    // A RectTransform's layout: its position and size.
                    var layout = (entry as JObject)?["values"];
                    var rect = (RectTransform)go.transform;
                    if (layout?["anchoredPosition"] != null) rect.anchoredPosition = layout["anchoredPosition"].ToObject<Vector2>();
                    if (layout?["sizeDelta"] != null) rect.sizeDelta = layout["sizeDelta"].ToObject<Vector2>();
                    continue;
                }
                var comp = (Component)Activator.CreateInstance(type, true);
                go.AddComponentSilently(comp);
                if (entry is JObject e && e["enabled"]?.Value<bool>() == false && comp is Behaviour b) b._enabled = false;
                pending.Add((comp, entry is JObject o ? o["values"] as JObject : null));
            }
            foreach (JObject child in (JArray)node["children"] ?? new JArray()) BuildNode(child, go.transform, pending);
            return go;
        }

        /// <summary>
        /// Unity's deserialization leaves no [Serializable] class, list, array, string or UnityEvent field null; a GameObject or
        /// component field that the manifest leaves null stays null, but for the manifest's shorthand: the game's own classes take
        /// the object's own component of that type, else the direct child named after the field (or its component).
        /// </summary>
        private static void FillNulls(Component comp)
        {
            foreach (var f in SerializationRules.SerializedFields(comp.GetType()))
            {
                var value = f.GetValue(comp);
                if (value is Object o ? o : value != null) continue;
                var t = f.FieldType;
                // The stand-ins' own fields and the fields the inspector hides are never set in the editor.
                bool own = f.DeclaringType.Assembly != typeof(Object).Assembly && !f.IsDefined(typeof(HideInInspector));
                var named = comp.transform.Find(f.Name);
                if (t == typeof(GameObject))
                {
                    if (own && named != null) f.SetValue(comp, named.gameObject);
                }
                else if (typeof(Component).IsAssignableFrom(t))
                {
                    if (!own) continue;
                    var existing = (typeof(Transform).IsAssignableFrom(t) ? null : comp.gameObject.GetComponent(t)) ?? named?.GetComponent(t);
                    if (existing != null && existing != comp) f.SetValue(comp, existing);
                }
                else if (!typeof(Object).IsAssignableFrom(t))
                {
                    f.SetValue(comp, EmptyValue(t, 0));
                }
            }
        }

        private static object EmptyValue(Type t, int depth)
        {
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (t == typeof(string) || t.IsValueType || t.IsAbstract || t.IsInterface || depth > 5 || !t.IsDefined(typeof(SerializableAttribute), false)) return t == typeof(string) ? "" : null;
            if (!SerializationRules.HasDefaultConstructor(t)) return null;
            var instance = Activator.CreateInstance(t, true);
            foreach (var f in SerializationRules.SerializedFields(t))
            {
                if (f.GetValue(instance) == null && !typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(instance, EmptyValue(f.FieldType, depth + 1));
            }
            return instance;
        }

        /// <summary>A string in a value: a /-separated path in the tree being built, else a prefab key, else an asset path.</summary>
        internal static Object ResolveReference(string reference, Type type)
        {
            if (string.IsNullOrEmpty(reference)) return null;
            if (_buildingRoot != null)
            {
                var t = reference == "." ? _buildingRoot.transform : _buildingRoot.transform.Find(reference);
                if (t != null) return Pick(t.gameObject, type);
            }
            if (HasPrefab(reference) && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object)))
            {
                return Pick(Prefab(reference), type);
            }
            return LoadAsset(reference, type);
        }

        private static Object Pick(GameObject go, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return go;
            if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
            return go.GetComponent(type);
        }

        /// <summary>Resources.Load: prefabs from the manifest, ScriptableObjects from JSON, text from files, blank placeholders for art.</summary>
        internal static Object LoadAsset(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Replace('\\', '/');
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var prefab = Prefab(path);
                return prefab == null ? null : Pick(prefab, type);
            }
            lock (_assets)
            {
                // One path is one asset, whatever type it is asked for as.
                if (_assets.TryGetValue((path, null), out var cached) && cached && type.IsInstanceOfType(cached)) return cached;
                if (_assets.TryGetValue((path, type), out cached) && cached) return cached;
                var asset = CreateAsset(path, type);
                if (asset != null) _assets[_assets.ContainsKey((path, null)) ? (path, type) : (path, null)] = asset;
                return asset;
            }
        }

        private static Object CreateAsset(string path, Type type)
        {
            var file = Path.Combine(ResourcesRoot, path);
            if ((typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object)) && File.Exists(file + ".json"))
            {
                var json = JObject.Parse(File.ReadAllText(file + ".json"));
                var actual = json["$type"] != null ? FindType((string)json["$type"]) : type;
                if (actual == null || !type.IsAssignableFrom(actual) || !typeof(ScriptableObject).IsAssignableFrom(actual)) return null;
                var so = ScriptableObject.CreateRaw(actual);
                so.name = Path.GetFileName(path);
                using (var reader = json.CreateReader()) JsonSerializer.Create(SerializationRules.UnitySettings).Populate(reader, so);
                so.Enable();
                return so;
            }
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                var dir = Path.GetDirectoryName(file);
                var match = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*").FirstOrDefault() : null;
                return match == null ? null : new TextAsset(File.ReadAllText(match)) { name = Path.GetFileName(path) };
            }
            // A TMPro asset is an empty instance named after the path, made even when no file
            // exists, where Unity loads the asset's data or gives null when there is none.
            if (type.Namespace == "TMPro" && typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var art = ScriptableObject.CreateRaw(type);
                art.name = path;
                return art;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Object)) return null;
            if (type != typeof(Texture2D) && !SerializationRules.HasDefaultConstructor(type)) return null;
            // A texture or other art with no file under the path still comes back as a blank
            // placeholder named after the path, where Unity's Resources.Load gives null for a path
            // that holds no asset.
            var placeholder = type == typeof(Texture2D) ? new Texture2D(1, 1) : (Object)Activator.CreateInstance(type, true);
            placeholder.name = path;
            return placeholder;
        }

        internal static Object[] LoadAll(string folder, Type type)
        {
            var dir = Path.Combine(ResourcesRoot, folder);
            var result = new List<Object>();
            if (Directory.Exists(dir))
            {
                // Only paths that have a .json file are tried, so a prefab, text or art under the
                // folder without one is left out, where Unity's Resources.LoadAll returns every
                // asset of the type in the folder.
                foreach (var file in Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    var rel = Path.GetRelativePath(ResourcesRoot, file).Replace('\\', '/');
                    var asset = LoadAsset(rel.Substring(0, rel.Length - ".json".Length), type);
                    if (asset != null && type.IsInstanceOfType(asset)) result.Add(asset);
                }
            }
            return result.ToArray();
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance) => AssetManifest.LoadAsset(path, systemTypeInstance);
        public static T[] LoadAll<T>(string path) where T : Object => AssetManifest.LoadAll(path, typeof(T)).Cast<T>().ToArray();
    }
}
