/*
 * Fills a TextMeshPro label from a localization label and expands input markup in it.
 * UpdateLocalization reads the label text and applies any format arguments. FilterText then keeps
 * only the <device=...> blocks for the current device kind and replaces each <input=...> tag with
 * the bound control's display text. Only texts that contain such tags subscribe to the
 * controller's display change event, whose callback reruns the update uncached. The subscription
 * is dropped on disable or destroy and made again when an enable finds tags.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using ResumePlease;
using UnityEngine;
using UnityEngine.InputSystem;
using BrabeLio;
using BrabeLio.Configs;
using BrabeLio.Localization;

public class LocalizationTextUIComponent : GameUIComponentBhv
{
    private static InputSystem_Actions _actionLookupInputActions;
    private static readonly Regex DeviceContentRegex = new Regex(@"<device=(?<kind>[a-z]+)>(?<content>.*?)</device>", RegexOptions.Singleline | RegexOptions.Compiled);
    private static readonly Regex ActionContentRegex = new Regex(@"<input=(?<name>[^>]+)>", RegexOptions.Compiled);

    public bool customText;
    [SerializeField] private TextMeshProUGUI text;
    
    public LocalizationLabel label;
    
    private LocalizationFontUIComponent font;

    /// <summary>
    /// Remembers the cache mode of the last update, so OnEnable repeats it.
    /// </summary>
    private bool _lastCacheMode = true;
    private object[] formatArgs;
    private bool _init;
    private bool _isDeviceEventBound;
    private bool _subscribedToDeviceChange;

    protected override void Awake()
    {
        Init();
    }

    public override void OnCmpAwake()
    {
        base.OnCmpAwake();
        Init();
    }

    protected override void OnEnable()
    {
        Init();    
        if (_init)
            UpdateLocalization(_lastCacheMode);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        UnbindDeviceChangedEvent();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnbindDeviceChangedEvent();
    }

    /// <summary>
    /// Runs once; the guard lets Awake, OnCmpAwake and OnEnable all call it. Unless customText is
    /// set, the serialized text is replaced by this object's own TextMeshProUGUI, and a missing
    /// label throws.
    /// </summary>
    private void Init()
    {
        if (_init)
            return;
        _init = true;

        if (!customText)
            text = GetComponent<TextMeshProUGUI>();

        if (text == null)
            throw new Exception($"LocalizationTextUIComponent {this.gameObject.name} missing TextMeshProUGUI");

        text.richText = true;
        ApplyInputIconSpriteAsset();
        UpdateLocalization();
    }

    public void SetFormatArgs(params object[] args)
    {
        formatArgs = args;
    }

    public void UpdateLocalization(bool cache = true)
    {
        // When no text is found yet, Init does the lookup and, on its first run, performs the
        // update itself.
        if (text == null)
        {
            Init();
            return;
        }

        if (label == null)
        {
            text.text = "[NONE Localization ID]";
            return;
        }

        _lastCacheMode = cache;
        // Makes sure the label's GameObject carries a LocalizationFontUIComponent, adding one when
        // it is absent.
        if (font == null)
        {
            font = text.gameObject.GetComponent<LocalizationFontUIComponent>();
            if (font == null)
            {
                font = text.gameObject.AddComponent<LocalizationFontUIComponent>();
            }
        }

        ApplyInputIconSpriteAsset();
        if (cache)
            SetText(label.Value);
        else
            SetText(label.GetValue());
    }

    private void SetText(string labelValue)
    {
        var value = labelValue;
        // Arguments are formatted in before filtering, so any tags inside them are expanded too.
        if (formatArgs != null && formatArgs.Length > 0)
        {
            value = string.Format(labelValue, formatArgs);
        }

        text.text = FilterText(value);
    }
    private string FilterText(string rawText)
    {
        string result = FilterTextByDevice(rawText);
        return ReplaceActionText(result);
    }

    private string FilterTextByDevice(string rawText)
    {
        // Example: with the current device Gamepad, 'Press <device=gamepad>A</device> now' becomes
        // 'Press A now'; on any other device it becomes 'Press  now'. The kind must be lowercase
        // letters to match, and a kind that does not parse drops its block.
        if (string.IsNullOrEmpty(rawText) || !DeviceContentRegex.IsMatch(rawText))
            return rawText;
        var currentDevice = SingletonGlobalBehaviour<GameInputController>.Instance.CurrentDeviceKind;
        var matches = DeviceContentRegex.Matches(rawText);
        var builder = new StringBuilder(rawText.Length);
        int offset = 0;
        SubscribeToDeviceChangeEventIfNeeded();
        
        foreach (Match match in matches)
        {
            if (!match.Success)
                continue;

            builder.Append(rawText, offset, match.Index - offset);
            if (TryParseDeviceKind(match.Groups["kind"].Value, out var deviceKind) && deviceKind == currentDevice)
            {
                // The kept content is passed through the device filter again.
                builder.Append(FilterTextByDevice(match.Groups["content"].Value));
            }

            // offset moves past the whole match, so text between matches is copied once and
            // dropped blocks leave nothing behind.
            offset = match.Index + match.Length;
        }
        
        builder.Append(rawText, offset, rawText.Length - offset);
        return builder.ToString();
    }

    private string ReplaceActionText(string rawText)
    {
        // Example: '<input=Jump>' is replaced by GetActionBindingDisplayText for the action named
        // Jump. The name runs up to the first '>'.
        if (string.IsNullOrEmpty(rawText) || !ActionContentRegex.IsMatch(rawText))
            return rawText;

        var matches = ActionContentRegex.Matches(rawText);
        var builder = new StringBuilder(rawText.Length);
        int offset = 0;
        SubscribeToDeviceChangeEventIfNeeded();

        foreach (Match match in matches)
        {
            if (!match.Success)
                continue;

            builder.Append(rawText, offset, match.Index - offset);
            var actionName = match.Groups["name"].Value;
            builder.Append(SingletonGlobalBehaviour<GameInputController>.Instance.GetActionBindingDisplayText(actionName, true));

            offset = match.Index + match.Length;
        }

        builder.Append(rawText, offset, rawText.Length - offset);
        return builder.ToString();
    }

    private void SubscribeToDeviceChangeEventIfNeeded()
    {
        // The flag keeps the callback from being added twice, however many texts are filtered.
        if(_subscribedToDeviceChange)
            return;
        _subscribedToDeviceChange = true;
        SingletonGlobalBehaviour<GameInputController>.Instance.OnInputDisplayChanged += CallbackUpdateLocalization;
    }

    private void UnbindDeviceChangedEvent()
    {
        if(!_subscribedToDeviceChange)
            return;
        _subscribedToDeviceChange = false;
        SingletonGlobalBehaviour<GameInputController>.Instance.OnInputDisplayChanged -= CallbackUpdateLocalization;
    }

    private void CallbackUpdateLocalization()
    {
        // Unity's overloaded check treats a destroyed component as false, so in that case the
        // callback unsubscribes instead of updating.
        if (!this)
        {
            UnbindDeviceChangedEvent();
            return;
        }
        UpdateLocalization(false);
    }

    private bool TryParseDeviceKind(string rawValue, out InputDeviceKind deviceKind)
    {
        if (Enum.TryParse(rawValue, true, out deviceKind))
        {
            return true;
        }

        // On a false return the caller drops the block.
        deviceKind = InputDeviceKind.unknown;
        return false;
    }

    private void ApplyInputIconSpriteAsset()
    {
        text.spriteAsset = InputIconSo.GetIconSo().spriteAsset;
    }
}
