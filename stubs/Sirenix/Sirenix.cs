// Stand-in for Odin Inspector (Sirenix): the serialized base classes (their extra fields are read by the stand-in's JSON
// loader) and the attributes the game uses; the inspector attributes carry no behaviour.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public class SerializedScriptableObject : ScriptableObject { }
    public class SerializedMonoBehaviour : MonoBehaviour { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class LabelTextAttribute : Attribute
    {
        public LabelTextAttribute(string text) { }
    }
}

namespace Sirenix.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class OdinSerializeAttribute : Attribute { }
}

namespace Sirenix.Utilities
{
    /// <summary>Here only so the namespace the game's usings name exists; nothing in it is called.</summary>
    public static class LinqExtensions { }
}
