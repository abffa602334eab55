// Stand-in for TextMeshPro (TMPro): texts, dropdowns and input fields as plain components; glyph layout is fixed-width,
// with lines split at '\n', so that character and link positions exist; TEXT_CHANGED_EVENT fires when a text changes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, Center }

    public enum FontStyles { Normal }

    public class TMP_FontAsset : ScriptableObject
    {
        public Material material { get; set; }
    }

    public static class TMP_Settings
    {
        public static TMP_FontAsset defaultFontAsset => Resources.Load<TMP_FontAsset>("Fonts & Materials/LiberationSans SDF");
    }

    public class TMP_SpriteAsset : ScriptableObject { }

    public struct TMP_CharacterInfo
    {
        public bool isVisible;
        public Vector3 bottomLeft, topLeft, topRight;
    }

    public struct TMP_LinkInfo
    {
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;
        internal string id;
        public string GetLinkID() => id;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public int linkCount;
        public TMP_CharacterInfo[] characterInfo;
        public TMP_LinkInfo[] linkInfo;
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        private static readonly Regex Tag = new Regex("<[^>]*>");
        private static readonly Regex Link = new Regex("<link=\"?([^\">]*)\"?>(.*?)</link>", RegexOptions.Singleline);

        [SerializeField] protected string m_text = "";
        [SerializeField] private TMP_FontAsset m_fontAsset;
        [SerializeField] private float m_fontSize = 36;
        [SerializeField] private FontStyles m_fontStyle;
        [SerializeField] private TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] private bool m_enableAutoSizing;
        [SerializeField] private TMP_SpriteAsset m_spriteAsset;
        private TMP_TextInfo _textInfo;

        public string text
        {
            get => m_text;
            set
            {
                value ??= "";
                if (m_text == value) return;
                m_text = value;
                _textInfo = null;
                // This stub fires the event as soon as the text is set, whereas TextMeshPro fires
                // it when it rebuilds the mesh.
                TMPro_EventManager.TEXT_CHANGED_EVENT.Call(this);
            }
        }

        /// <summary>A text without a font gets the default font asset of the TMP settings, as TextMeshPro does.</summary>
        public TMP_FontAsset font { get => m_fontAsset ??= TMP_Settings.defaultFontAsset; set => m_fontAsset = value; }
        public Material fontSharedMaterial { get; set; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public float fontSizeMin { get; set; } = 18;
        public float fontSizeMax { get; set; } = 72;
        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }
        public TextAlignmentOptions alignment { get => m_textAlignment; set => m_textAlignment = value; }
        public bool enableAutoSizing { get => m_enableAutoSizing; set => m_enableAutoSizing = value; }
        public bool richText { get; set; } = true;
        public TMP_SpriteAsset spriteAsset { get => m_spriteAsset; set => m_spriteAsset = value; }
        public float alpha
        {
            get => color.a;
            set
            {
                var c = color;
                c.a = value;
                color = c;
            }
        }

        /// <summary>The text without rich-text tags.</summary>
        private string GetParsedText() => richText ? Tag.Replace(m_text, "") : m_text;

        /// <summary>
        /// Each glyph is half the font size wide and each line is 1.2 sizes tall. TextMeshPro
        /// measures from font metrics instead.
        /// </summary>
        private float CharWidth => m_fontSize * 0.5f;
        public float preferredWidth => GetParsedText().Split('\n').Max(l => l.Length) * CharWidth;
        public float preferredHeight => GetParsedText().Split('\n').Length * m_fontSize * 1.2f;
        public Vector2 GetPreferredValues(string value) => new Vector2(value.Length * CharWidth, m_fontSize * 1.2f);

        public TMP_TextInfo textInfo => _textInfo ??= Layout();

        public void ForceMeshUpdate() => _textInfo = Layout();

        /// <summary>Fixed-width glyphs on lines split at '\n', starting at the rect's top left; links found from link tags.</summary>
        private TMP_TextInfo Layout()
        {
            var links = new List<TMP_LinkInfo>();
            if (richText)
            {
                foreach (Match m in Link.Matches(m_text))
                {
                    int first = Tag.Replace(m_text.Substring(0, m.Index), "").Length;
                    links.Add(new TMP_LinkInfo { id = m.Groups[1].Value, linkTextfirstCharacterIndex = first, linkTextLength = Tag.Replace(m.Groups[2].Value, "").Length });
                }
            }
            string parsed = GetParsedText();
            var rect = rectTransform?.rect ?? new Rect(0, 0, 100, 100);
            var chars = new TMP_CharacterInfo[parsed.Length];
            int line = 0, column = 0;
            for (int i = 0; i < parsed.Length; i++)
            {
                float x = rect.xMin + column * CharWidth;
                float top = rect.yMax - line * m_fontSize * 1.2f;
                chars[i] = new TMP_CharacterInfo
                {
                    isVisible = !char.IsWhiteSpace(parsed[i]),
                    bottomLeft = new Vector3(x, top - m_fontSize), topLeft = new Vector3(x, top), topRight = new Vector3(x + CharWidth, top),
                };
                if (parsed[i] == '\n')
                {
                    line++;
                    column = 0;
                }
                else column++;
            }
            return new TMP_TextInfo { characterCount = parsed.Length, characterInfo = chars, linkCount = links.Count, linkInfo = links.ToArray() };
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public static class TMP_TextUtilities
    {
        /// <summary>The index of the link whose characters contain the point, else -1.</summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            var info = text.textInfo;
            for (int i = 0; i < info.linkCount; i++)
            {
                var link = info.linkInfo[i];
                for (int c = link.linkTextfirstCharacterIndex; c < link.linkTextfirstCharacterIndex + link.linkTextLength && c < info.characterCount; c++)
                {
                    var ch = info.characterInfo[c];
                    if (position.x >= ch.bottomLeft.x && position.x <= ch.topRight.x && position.y >= ch.bottomLeft.y && position.y <= ch.topRight.y) return i;
                }
            }
            return -1;
        }
    }

    public class FastAction<A>
    {
        private readonly List<Action<A>> _delegates = new List<Action<A>>();
        public void Add(Action<A> rhs) => _delegates.Add(rhs);
        public void Remove(Action<A> rhs) => _delegates.Remove(rhs);
        public void Call(A a)
        {
            foreach (var d in _delegates.ToList()) d(a);
        }
    }

    public static class TMPro_EventManager
    {
        public static readonly FastAction<UnityEngine.Object> TEXT_CHANGED_EVENT = new FastAction<UnityEngine.Object>();
    }

    /// <summary>The option list is not drawn: a click only opens it, and the host's `choose` sets the value.</summary>
    public class TMP_Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            public OptionData(string text) => m_Text = text;
            public string text { get => m_Text; set => m_Text = value; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options { get => m_Options; set => m_Options = value; }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public bool IsExpanded { get; private set; }
        public int value { get => m_Value; set => Set(value, true); }

        public void SetValueWithoutNotify(int input) => Set(input, false);

        private void Set(int input, bool sendCallback)
        {
            if (input == m_Value || m_Options.Count == 0) return;
            m_Value = Mathf.Clamp(input, 0, m_Options.Count - 1);
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        /// <summary>No caption is drawn: the host shows the chosen option.</summary>
        public void RefreshShownValue() { }

        public void AddOptions(List<OptionData> options) => m_Options.AddRange(options);
        public void AddOptions(List<string> options) => m_Options.AddRange(options.Select(o => new OptionData(o)));
        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
        }
        public void Show() => IsExpanded = true;
        public void Hide() => IsExpanded = false;
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) Show(); }
    }

    public class TMP_InputField : Selectable, IPointerClickHandler
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = "";
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        private bool _focused;

        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (m_Text == value) return;
                m_Text = value;
                m_OnValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// Focus is immediate in this stub, whereas TextMeshPro's field focuses on its next update.
        /// </summary>
        public void ActivateInputField() => _focused = true;

        public void DeactivateInputField()
        {
            if (!_focused) return;
            _focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); ActivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }
        /// <summary>
        /// Any pointer button focuses the field in this stub, whereas TextMeshPro reacts only to
        /// the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) => ActivateInputField();
    }
}
