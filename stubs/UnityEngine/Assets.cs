// Stand-in for Unity's asset types (ScriptableObject, Sprite, Texture2D, AudioClip, Material, TextAsset) and scene
// components without behaviour here (Camera, Canvas, CanvasGroup, CanvasRenderer, Animator). Missing art is a blank placeholder named after its path.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = CreateRaw(type);
            so.Enable();
            return so;
        }

        internal static ScriptableObject CreateRaw(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }

        /// <summary>Awake and OnEnable, as Unity calls them once an asset is created or loaded.</summary>
        internal void Enable()
        {
            Player.Call(this, "Awake");
            Player.Call(this, "OnEnable");
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public enum FilterMode { Point, Bilinear }
    public enum TextureWrapMode { Clamp }
    public enum TextureFormat { RGBA32 }

    /// <summary>Nothing is drawn: the pixels set are not kept, since nothing reads them back.</summary>
    public class Texture2D : Texture
    {
        /// <summary>
        /// The height is dropped, and Texture has no height property here, unlike Unity, whose
        /// textures keep both dimensions.
        /// </summary>
        public Texture2D(int width, int height) => this.width = width;
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public void SetPixels32(Color32[] colors) { }
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture?.name ?? "" };
    }

    /// <summary>A blank clip: 0 s long.</summary>
    public sealed class AudioClip : Object
    {
        public float length => 0f;
        public bool LoadAudioData() => true;
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
    }

    public enum AudioDataLoadState { Unloaded, Loading, Loaded }

    public class Material : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1;
        /// <summary>
        /// Does nothing here, unlike Unity, which brings canvases up to date at once.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;
        [SerializeField] private bool m_IgnoreParentGroups;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
        public bool ignoreParentGroups { get => m_IgnoreParentGroups; set => m_IgnoreParentGroups = value; }
    }

    /// <summary>Nothing is drawn, so the alpha set is not kept.</summary>
    public sealed class CanvasRenderer : Component
    {
        public void SetAlpha(float alpha) { }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Without a camera tagged MainCamera this falls back to any camera found, unlike Unity,
        /// whose Camera.main then gives null.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")) ?? Object.FindObjectOfType<Camera>();
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
        internal string stateName;
        public bool IsName(string name) => stateName == name;
    }

    /// <summary>No animation clips exist here: states change at once, and a state is at its end as soon as it is played.</summary>
    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private string _state = "";

        public void Play(string stateName) => _state = stateName;
        /// <summary>
        /// The layer and start time are ignored, unlike Unity, which plays the state on that layer
        /// from that normalized time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => _state = stateName;
        public void SetTrigger(string name) => _parameters[name] = true;
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out var v) && v is bool b && b;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = 1f, stateName = _state };
        public void Update(float deltaTime) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
