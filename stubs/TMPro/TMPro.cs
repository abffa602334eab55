// Stand-in for TextMeshPro (TMPro): texts, dropdowns and input fields as plain components; glyph layout is a fixed-width
// single line so that character and link positions exist; TEXT_CHANGED_EVENT fires when a text changes.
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
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264,
        Left = 513, Center = 514, Right = 516, Justified = 520,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028,
        BaselineLeft = 2049, Baseline = 2050, MidlineLeft = 4097, Midline = 4098, CaplineLeft = 8193, Capline = 8194,
    }

    public enum HorizontalAlignmentOptions { Left = 1, Center = 2, Right = 4, Justified = 8, Flush = 16, Geometry = 32 }
    public enum VerticalAlignmentOptions { Top = 256, Middle = 512, Bottom = 1024, Baseline = 2048, Geometry = 4096, Capline = 8192 }

    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512 }

    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate, ScrollRect, Page, Linked }
    public enum TextWrappingModes { NoWrap, Normal, PreserveWhitespace, PreserveWhitespaceNoWrap }

    public class TMP_Asset : ScriptableObject { }

    public class TMP_FontAsset : TMP_Asset
    {
        public Material material { get; set; }
        public List<TMP_FontAsset> fallbackFontAssetTable = new List<TMP_FontAsset>();
    }

    public static class TMP_Settings
    {
        public static TMP_FontAsset defaultFontAsset => Resources.Load<TMP_FontAsset>("Fonts & Materials/LiberationSans SDF");
    }

    public class TMP_SpriteAsset : TMP_Asset
    {
        public Material material { get; set; }
    }

    public struct TMP_CharacterInfo
    {
        public char character;
        public int index;
        public bool isVisible;
        public int lineNumber;
        public float pointSize;
        public Vector3 bottomLeft, topLeft, topRight, bottomRight;
        public float baseLine, ascender, descender, xAdvance, origin;
        public Color32 color;
    }

    public struct TMP_LinkInfo
    {
        public TMP_Text textComponent;
        public int hashCode;
        public int linkIdFirstCharacterIndex;
        public int linkIdLength;
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;
        internal string id;
        internal string linkText;
        public string GetLinkID() => id;
        public string GetLinkText() => linkText;
    }

    public struct TMP_LineInfo
    {
        public int characterCount;
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public float lineHeight;
    }

    public class TMP_TextInfo
    {
        public TMP_Text textComponent;
        public int characterCount;
        public int lineCount;
        public int linkCount;
        public int wordCount;
        public int pageCount = 1;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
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

        public virtual string text
        {
            get => m_text;
            set
            {
                value ??= "";
                if (m_text == value) return;
                m_text = value;
                _textInfo = null;
                TMPro_EventManager.ON_TEXT_CHANGED(this);
            }
        }

        public void SetText(string sourceText) => text = sourceText;
        public void SetText(string sourceText, bool syncTextInputBox) => text = sourceText;
        public void SetText(string sourceText, float arg0) => text = sourceText.Replace("{0}", arg0.ToString());
        public void SetText(System.Text.StringBuilder sourceText) => text = sourceText.ToString();

        /// <summary>A text without a font gets the default font asset of the TMP settings, as TextMeshPro does.</summary>
        public TMP_FontAsset font { get => m_fontAsset ??= TMP_Settings.defaultFontAsset; set => m_fontAsset = value; }
        public Material fontSharedMaterial { get; set; }
        public Material fontMaterial { get; set; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public float fontSizeMin { get; set; } = 18;
        public float fontSizeMax { get; set; } = 72;
        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }
        public TextAlignmentOptions alignment { get => m_textAlignment; set => m_textAlignment = value; }
        public HorizontalAlignmentOptions horizontalAlignment { get; set; } = HorizontalAlignmentOptions.Left;
        public VerticalAlignmentOptions verticalAlignment { get; set; } = VerticalAlignmentOptions.Top;
        public bool enableAutoSizing { get => m_enableAutoSizing; set => m_enableAutoSizing = value; }
        public bool richText { get; set; } = true;
        public bool enableWordWrapping { get; set; } = true;
        public TextWrappingModes textWrappingMode { get; set; } = TextWrappingModes.Normal;
        public TextOverflowModes overflowMode { get; set; }
        public float characterSpacing { get; set; }
        public float lineSpacing { get; set; }
        public float wordSpacing { get; set; }
        public float paragraphSpacing { get; set; }
        public Vector4 margin { get; set; }
        public int maxVisibleCharacters { get; set; } = 99999;
        public int maxVisibleLines { get; set; } = 99999;
        public int maxVisibleWords { get; set; } = 99999;
        public int pageToDisplay { get; set; } = 1;
        public int firstVisibleCharacter { get; set; }
        public bool isRightToLeftText { get; set; }
        public bool autoSizeTextContainer { get; set; }
        public bool havePropertiesChanged { get; set; }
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
        public Color32 faceColor { get; set; } = new Color32(255, 255, 255, 255);
        public Color32 outlineColor { get; set; } = new Color32(0, 0, 0, 255);
        public float outlineWidth { get; set; }
        public bool isTextOverflowing => false;

        /// <summary>The text without rich-text tags.</summary>
        public string GetParsedText() => richText ? Tag.Replace(m_text, "") : m_text;

        protected float CharWidth => m_fontSize * 0.5f;
        public float preferredWidth => GetParsedText().Split('\n').Select(l => l.Length).DefaultIfEmpty(0).Max() * CharWidth;
        public float preferredHeight => GetParsedText().Split('\n').Length * m_fontSize * 1.2f;
        public float renderedWidth => preferredWidth;
        public float renderedHeight => preferredHeight;
        public Vector2 GetPreferredValues() => new Vector2(preferredWidth, preferredHeight);
        public Vector2 GetPreferredValues(string value) => new Vector2(value.Length * CharWidth, m_fontSize * 1.2f);
        public Vector2 GetPreferredValues(float width, float height) => GetPreferredValues();
        public Vector2 GetPreferredValues(string value, float width, float height) => GetPreferredValues(value);

        public TMP_TextInfo textInfo => _textInfo ??= Layout();

        public void ForceMeshUpdate() => _textInfo = Layout();
        public void ForceMeshUpdate(bool ignoreActiveState, bool forceTextReparsing = false) => _textInfo = Layout();
        public void UpdateMeshPadding() { }
        public void UpdateVertexData() { }
        public void Rebuild() { }

        /// <summary>Fixed-width glyphs on lines split at '\n', starting at the rect's top left; links found from link tags.</summary>
        private TMP_TextInfo Layout()
        {
            var info = new TMP_TextInfo { textComponent = this };
            var links = new List<TMP_LinkInfo>();
            string source = m_text;
            if (richText)
            {
                int offset = 0;
                foreach (Match m in Link.Matches(source))
                {
                    string before = Tag.Replace(source.Substring(0, m.Index), "");
                    string linkText = Tag.Replace(m.Groups[2].Value, "");
                    links.Add(new TMP_LinkInfo { textComponent = this, id = m.Groups[1].Value, linkText = linkText, linkTextfirstCharacterIndex = before.Length, linkTextLength = linkText.Length, linkIdLength = m.Groups[1].Value.Length });
                    offset++;
                }
            }
            string parsed = GetParsedText();
            var rect = (transform as RectTransform)?.rect ?? new Rect(0, 0, 100, 100);
            var chars = new TMP_CharacterInfo[parsed.Length];
            int line = 0, column = 0;
            var lines = new List<TMP_LineInfo> { new TMP_LineInfo() };
            for (int i = 0; i < parsed.Length; i++)
            {
                char c = parsed[i];
                float x = rect.xMin + column * CharWidth;
                float top = rect.yMax - line * m_fontSize * 1.2f;
                float bottom = top - m_fontSize;
                chars[i] = new TMP_CharacterInfo
                {
                    character = c, index = i, lineNumber = line, pointSize = m_fontSize, isVisible = !char.IsWhiteSpace(c) && i < maxVisibleCharacters,
                    bottomLeft = new Vector3(x, bottom), topLeft = new Vector3(x, top), topRight = new Vector3(x + CharWidth, top), bottomRight = new Vector3(x + CharWidth, bottom),
                    baseLine = bottom, ascender = top, descender = bottom - m_fontSize * 0.2f, origin = x, xAdvance = x + CharWidth, color = color,
                };
                var li = lines[line];
                if (li.characterCount == 0) li.firstCharacterIndex = i;
                li.characterCount++;
                li.lastCharacterIndex = i;
                li.lineHeight = m_fontSize * 1.2f;
                lines[line] = li;
                if (c == '\n')
                {
                    line++;
                    column = 0;
                    lines.Add(new TMP_LineInfo { firstCharacterIndex = i + 1, lastCharacterIndex = i });
                }
                else column++;
            }
            info.characterCount = parsed.Length;
            info.characterInfo = chars;
            info.lineInfo = lines.ToArray();
            info.lineCount = lines.Count;
            info.linkInfo = links.ToArray();
            info.linkCount = links.Count;
            info.wordCount = parsed.Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries).Length;
            return info;
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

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

        public static int FindIntersectingCharacter(TMP_Text text, Vector3 position, Camera camera, bool visibleOnly)
        {
            var info = text.textInfo;
            for (int c = 0; c < info.characterCount; c++)
            {
                var ch = info.characterInfo[c];
                if (position.x >= ch.bottomLeft.x && position.x <= ch.topRight.x && position.y >= ch.bottomLeft.y && position.y <= ch.topRight.y) return c;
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
        public static void ON_TEXT_CHANGED(UnityEngine.Object obj) => TEXT_CHANGED_EVENT.Call(obj);
    }

    public class TMP_Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            [SerializeField] private Sprite m_Image;
            public OptionData() { }
            public OptionData(string text) => m_Text = text;
            public OptionData(Sprite image) => m_Image = image;
            public OptionData(string text, Sprite image) { m_Text = text; m_Image = image; }
            public string text { get => m_Text; set => m_Text = value; }
            public Sprite image { get => m_Image; set => m_Image = value; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();
        [SerializeField] private TMP_Text m_CaptionText;
        [SerializeField] private TMP_Text m_ItemText;
        [SerializeField] private RectTransform m_Template;

        public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public TMP_Text captionText { get => m_CaptionText; set => m_CaptionText = value; }
        public TMP_Text itemText { get => m_ItemText; set => m_ItemText = value; }
        public RectTransform template { get => m_Template; set => m_Template = value; }
        public bool IsExpanded { get; private set; }
        public int value { get => m_Value; set => Set(value, true); }

        public void SetValueWithoutNotify(int input) => Set(input, false);

        private void Set(int input, bool sendCallback)
        {
            if (input == m_Value || m_Options.Count == 0) return;
            m_Value = Mathf.Clamp(input, 0, m_Options.Count - 1);
            RefreshShownValue();
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        public void RefreshShownValue()
        {
            if (m_CaptionText != null) m_CaptionText.text = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text : "";
        }

        public void AddOptions(List<OptionData> options) { m_Options.AddRange(options); RefreshShownValue(); }
        public void AddOptions(List<string> options) { m_Options.AddRange(options.Select(o => new OptionData(o))); RefreshShownValue(); }
        public void AddOptions(List<Sprite> options) { m_Options.AddRange(options.Select(o => new OptionData(o))); RefreshShownValue(); }
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }
        public void Show() => IsExpanded = true;
        public void Hide() => IsExpanded = false;
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) Show(); }
        public virtual void OnSubmit(BaseEventData eventData) { if (IsActive() && IsInteractable()) Show(); }
        public virtual void OnCancel(BaseEventData eventData) => Hide();
    }

    public class TMP_InputField : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public enum CharacterValidation { None, Digit, Integer, Decimal, Alphanumeric, Name, Regex, EmailAddress, CustomValidator }

        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private TMP_Text m_TextComponent;
        [SerializeField] private Graphic m_Placeholder;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private SubmitEvent m_OnSubmit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] private SelectionEvent m_OnSelect = new SelectionEvent();
        [SerializeField] private SelectionEvent m_OnDeselect = new SelectionEvent();

        public string text { get => m_Text; set => SetText(value, true); }
        public int characterLimit { get => m_CharacterLimit; set => m_CharacterLimit = value; }
        public ContentType contentType { get; set; }
        public LineType lineType { get; set; }
        public CharacterValidation characterValidation { get; set; }
        public bool readOnly { get; set; }
        public bool richText { get; set; } = true;
        public bool isFocused { get; private set; }
        public int caretPosition { get; set; }
        public float pointSize { get; set; } = 14;
        public TMP_FontAsset fontAsset { get; set; }
        public TMP_Text textComponent { get => m_TextComponent; set => m_TextComponent = value; }
        public Graphic placeholder { get => m_Placeholder; set => m_Placeholder = value; }
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public SubmitEvent onSubmit { get => m_OnSubmit; set => m_OnSubmit = value; }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public SelectionEvent onSelect { get => m_OnSelect; set => m_OnSelect = value; }
        public SelectionEvent onDeselect { get => m_OnDeselect; set => m_OnDeselect = value; }

        public void SetTextWithoutNotify(string input) => SetText(input, false);

        private void SetText(string value, bool sendCallback)
        {
            value ??= "";
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (m_Text == value) return;
            m_Text = value;
            if (m_TextComponent != null) m_TextComponent.text = value;
            if (sendCallback) m_OnValueChanged.Invoke(value);
        }

        public void ActivateInputField()
        {
            if (isFocused) return;
            isFocused = true;
            m_OnSelect.Invoke(m_Text);
        }

        public void DeactivateInputField(bool clearSelection = false)
        {
            if (!isFocused) return;
            isFocused = false;
            m_OnEndEdit.Invoke(m_Text);
            m_OnDeselect.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); ActivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) => ActivateInputField();

        public virtual void OnSubmit(BaseEventData eventData)
        {
            m_OnSubmit.Invoke(m_Text);
            DeactivateInputField();
        }
    }
}
