/*
 * Swaps a TextMeshPro label's font to match the current language. The label's original font name
 * is recorded once and used as the lookup key every time. Repeated language switches therefore map
 * from that name, not from a font that was already replaced. The font is reapplied on Start, on
 * every enable and on each language change event, which is subscribed in Start and removed in
 * OnDestroy.
 */
using TMPro;
using ResumePlease;
using UnityEngine;
using UnityEngine.UI;
using GardeRen;
using GardeRen.Core.Singletons;
using GardeRen.Localization;

/// <summary>
/// The high execution order runs this component's Awake, OnEnable and Start after those of
/// components with lower order.
/// </summary>
[DefaultExecutionOrder(10000)]
public class LocalizationFontUIComponent : GameUIComponentBhv
{
    [SerializeField] private bool customFont;
    [SerializeField] private TMP_FontAsset customFontAsset;
    
    private TextMeshProUGUI _text;
    private bool _initialized = false;
    
    // basic font name
    private string _basicFontName;

    protected override void Start()
    {
        base.Start();
        ApplyLocalizedFont();
        
        GameLocalizationManager.Instance.OnLanguageChanged += OnLanguageChanged;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        if(GameLocalizationManager.HasInstance())
            GameLocalizationManager.Instance.OnLanguageChanged -= OnLanguageChanged;
    }

    private void OnLanguageChanged(Language language)
    {
        ApplyLocalizedFont();
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();
        ApplyLocalizedFont();
    }

    
    private void Initialize()
    {
        if (_initialized)
            return;

        _initialized = true;
        
        if (_text == null)
            _text = GetComponent<TextMeshProUGUI>();

        _basicFontName = _text.font.name;
    }

    public void ApplyLocalizedFont()
    {
        Initialize();

        TMP_FontAsset targetFont = null;
        
        if(customFont)
        {
            targetFont = customFontAsset;
        }
        else
        {
            targetFont = GameLocalizationManager.Instance.GetFontAsset(_basicFontName);
        }

        // A missing mapping or an unset custom asset leaves the current font untouched.
        if (targetFont == null)
        {
            Log.Error($"[LocalizationFontUI] 找不到字体映射：'{_basicFontName}'");
            return;
        }
        
        // 曲线救国方案
        _text.font = targetFont;
        // The shared material is switched as well, so the label renders with the new font's own
        // material. SetAllDirty then forces the text to rebuild.
        _text.fontSharedMaterial = targetFont.material;
        _text.SetAllDirty();
    }
}
