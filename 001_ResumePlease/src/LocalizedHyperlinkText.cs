/*
 * Opens a web page that depends on the game's language. currentUrl is set from the localization
 * manager's current language at Start and again on every language change event, and the Button's
 * click opens it. The handler subscribed in Start is removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen.Localization;

// 要求必須有Button元件
[RequireComponent(typeof(Button))]
public class LocalizedHyperlinkText : MonoBehaviour
{
    // 各語言對應的網址，Inspector內可填寫
    [Header("多語言對應網址")] [SerializeField]
    private string urlEnglish;

    [SerializeField] private string urlJapanese;
    [SerializeField] private string urlChinese;
    [SerializeField] private string urlChineseTraditional;
    [SerializeField] private string urlKorean;

    // 目前使用中的網址（自動更新）
    private string currentUrl;

    private void Start()
    {
        // 初始化時先更新一次網址
        UpdateUrl(GameLocalizationManager.Instance.CurrentLanguage);

        // 註冊語言切換事件（切換語言時自動更新網址）
        GameLocalizationManager.Instance.OnLanguageChanged += OnLanguageChanged;

        // 將Button的點擊事件與OpenUrl綁定
        GetComponent<Button>().onClick.AddListener(OpenCurrentUrl);
    }

    /// <summary>
    /// Unsubscribing here stops the manager from calling back into this component after it is
    /// destroyed, on any later language change.
    /// </summary>
    private void OnDestroy()
    {
        // 移除語言切換事件，避免記憶體洩漏
        GameLocalizationManager.Instance.OnLanguageChanged -= OnLanguageChanged;
    }

    // 當系統語言切換時被呼叫
    private void OnLanguageChanged(Language newLang)
    {
        UpdateUrl(newLang);
    }

    // 根據語言更新目前要開啟的網址
    private void UpdateUrl(Language lang)
    {
        // Only five languages have their own field; any other language, such as German or Russian,
        // falls back to urlEnglish.
        switch (lang)
        {
            case Language.English:
                currentUrl = urlEnglish;
                break;
            case Language.Japanese:
                currentUrl = urlJapanese;
                break;
            case Language.SimplifiedChinese:
                currentUrl = urlChinese;
                break;
            case Language.TraditionalChinese:
                currentUrl = urlChineseTraditional;
                break;
            case Language.Korean:
                currentUrl = urlKorean;
                break;
            default:
                currentUrl = urlEnglish;
                break;
        }
    }

    // Button點擊時，開啟目前語言對應網址
    private void OpenCurrentUrl()
    {
        // An empty field for the current language logs a warning instead of opening anything, e.g.
        // Korean with urlKorean left blank.
        if (!string.IsNullOrEmpty(currentUrl))
        {
            Application.OpenURL(currentUrl);
        }
        else
        {
            Debug.LogWarning("LocalizedLinkOpener：當前語言沒有對應的網址！");
        }
    }
}
