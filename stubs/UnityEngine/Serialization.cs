// Stand-in for Unity's serializer: which fields are serialized, the deep copy that Instantiate makes, and the JSON
// reading of assets and manifest values (a string where an Object is expected names a scene path, a prefab key or an asset path).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class SerializationRules
    {
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Public, [SerializeField], [SerializeReference] or Odin's [OdinSerialize]; not static, const, readonly or [NonSerialized].</summary>
        public static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(SerializeReference))
                   || f.GetCustomAttributes().Any(a => a.GetType().Name == "OdinSerializeAttribute");
        }

        /// <summary>The serialized fields of a type and its bases, base fields first.</summary>
        public static FieldInfo[] SerializedFields(Type type)
        {
            lock (_fields)
            {
                if (_fields.TryGetValue(type, out var found)) return found;
                var chain = new List<Type>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
                found = chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(IsSerializedField).ToArray();
                _fields[type] = found;
                return found;
            }
        }

        internal static bool HasDefaultConstructor(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        /// <summary>What Unity's own serializer keeps (no dictionaries, no nested collections, no plain non-[Serializable] classes).</summary>
        public static bool IsUnitySerializable(Type t, bool allowCollection = true)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsUnitySerializable(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && IsUnitySerializable(t.GetGenericArguments()[0], false);
            if (typeof(IDictionary).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition;
        }

        public static readonly JsonSerializerSettings UnitySettings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            TypeNameHandling = TypeNameHandling.Auto,
            SerializationBinder = new ShortNameBinder(),
            Converters = { new ObjectReferenceConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            NullValueHandling = NullValueHandling.Include,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        private sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) => SerializedFields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                if (((FieldInfo)member).IsDefined(typeof(SerializeReference))) p.TypeNameHandling = TypeNameHandling.Auto;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (c.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                {
                    c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                }
                return c;
            }
        }

        private sealed class ShortNameBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName) => AssetManifest.FindType(typeName) ?? base.BindToType(assemblyName, typeName);

            public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                assemblyName = null;
                typeName = serializedType.FullName;
            }
        }

        /// <summary>Strings name another object or asset; an inline object makes a ScriptableObject in place.</summary>
        private sealed class ObjectReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                switch (token.Type)
                {
                    case JTokenType.String:
                        return AssetManifest.ResolveReference((string)token, objectType);
                    case JTokenType.Object when typeof(ScriptableObject).IsAssignableFrom(objectType):
                        var typeName = (string)token["$type"];
                        var type = typeName != null ? AssetManifest.FindType(typeName) : objectType;
                        var so = ScriptableObject.CreateRaw(type);
                        using (var r = token.CreateReader()) serializer.Populate(r, so);
                        so.Enable();
                        return so;
                    default:
                        return null;
                }
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                if (value is Object o && o) writer.WriteValue(o.name);
                else writer.WriteNull();
            }
        }
    }

    /// <summary>Instantiate: a deep copy of the hierarchy and of every serialized field; references inside the copy point at the copies.</summary>
    internal static class Cloner
    {
        public static Object Instantiate(Object original, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            switch (original)
            {
                case GameObject go:
                    return (Object)CloneTree(go, parent)[go];
                case Component c:
                    return (Object)CloneTree(c.gameObject, parent)[c];
                case ScriptableObject so:
                    var clone = ScriptableObject.CreateRaw(so.GetType());
                    CopyFields(so, clone, new Dictionary<object, object>(), 0);
                    clone.name = so.name + "(Clone)";
                    clone.Enable();
                    return clone;
                default:
                    // Any other Object comes back as the same instance here, while Unity's
                    // Instantiate gives a new copy of it.
                    return original;
            }
        }

        /// <summary>Copies the tree under a parent; gives each original (objects, transforms, components) its copy.</summary>
        private static Dictionary<object, object> CloneTree(GameObject source, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CopyObject(source, null, map, pairs);
            root._isAsset = true;
            foreach (var (src, dst) in pairs) CopyFields(src, dst, map, 0);
            root.name = source.name + "(Clone)";
            root._isAsset = false;
            root.SetScene(Player.ActiveSceneHandle);
            if (parent != null) root.transform.SetParent(parent, false);
            // A free root counts as active already, so parenting it does not wake it: wake it here.
            if (root.activeInHierarchy) Player.Activate(root);
            return map;
        }

        private static GameObject CopyObject(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            if (parent == null) dst._isAsset = true;
            dst._activeSelf = src._activeSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            map[src] = dst;
            map[src.transform] = dst.transform;
            CopyTransform(src.transform, dst.transform);
            if (parent != null) dst.transform.SetParent(parent, false);
            foreach (var comp in src._components.Skip(1))
            {
                if (Object.IsNull(comp)) continue;
                var copy = (Component)Activator.CreateInstance(comp.GetType(), true);
                if (comp is Behaviour b) ((Behaviour)copy)._enabled = b._enabled;
                dst.AddComponentSilently(copy);
                map[comp] = copy;
                pairs.Add((comp, copy));
            }
            foreach (var child in src.transform.Children()) CopyObject(child.gameObject, dst.transform, map, pairs);
            return dst;
        }

        private static void CopyTransform(Transform src, Transform dst)
        {
            dst.localPosition = src.localPosition;
            dst.localRotation = src.localRotation;
            dst.localScale = src.localScale;
            if (src is RectTransform s && dst is RectTransform d)
            {
                d.anchorMin = s.anchorMin;
                d.anchorMax = s.anchorMax;
                d.pivot = s.pivot;
                d.sizeDelta = s.sizeDelta;
            }
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var f in SerializationRules.SerializedFields(src.GetType()))
            {
                // Odin's serialized behaviours also keep what Unity's serializer does not (dictionaries).
                if (!f.IsDefined(typeof(SerializeReference)) && !SerializationRules.IsUnitySerializable(f.FieldType) && !(src is Sirenix.OdinInspector.SerializedMonoBehaviour)) continue;
                f.SetValue(dst, CloneValue(f.GetValue(src), map, depth + 1));
            }
        }

        private static object CloneValue(object value, Dictionary<object, object> map, int depth)
        {
            // A null value stays null here. Unity's serializer gives a field of a [Serializable]
            // class type without [SerializeReference] a fresh default instance instead.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
            if (depth > 10) return null;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in list) copy.Add(CloneValue(item, map, depth + 1));
                return copy;
            }
            if (value is IDictionary dict)
            {
                var copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) copy[CloneValue(e.Key, map, depth + 1)] = CloneValue(e.Value, map, depth + 1);
                return copy;
            }
            object clone = t.IsValueType ? value : SerializationRules.HasDefaultConstructor(t) ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, clone, map, depth);
            return clone;
        }
    }
}
