/*
 * Menu page of language buttons. OnCmpAwake runs the base MenuUI setup and then hooks each of the
 * ten buttons to SetLanguage with its own Language value. A click hands that value to the
 * localization manager, which makes it the current language.
 */
using ResumePlease.UI.Start;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen.Localization;

public class LanguageFontSettings : MenuUI
{
    public Button englishButton;
    public Button simplifiedChineseButton;
    public Button traditionalChineseButton;
    public Button japaneseButton;
    public Button koreanButton;
    public Button germanButton;
    public Button frenchButton;
    public Button spanishButton;
    public Button portugueseButton;
    public Button russianButton;

    public override void OnCmpAwake()
    {
        base.OnCmpAwake();

        Language currentLang = GameLocalizationManager.Instance.CurrentLanguage;

        // Each lambda passes a fixed enum value cast to int, and SetLanguage casts it back, so
        // each button always maps to one language however the enum is numbered.
        englishButton.onClick.AddListener(() => SetLanguage((int)Language.English));
        simplifiedChineseButton.onClick.AddListener(() => SetLanguage((int)Language.SimplifiedChinese));
        traditionalChineseButton.onClick.AddListener(() => SetLanguage((int)Language.TraditionalChinese));
        japaneseButton.onClick.AddListener(() => SetLanguage((int)Language.Japanese));
        koreanButton.onClick.AddListener(() => SetLanguage((int)Language.Korean));
        germanButton.onClick.AddListener(() => SetLanguage((int)Language.German));
        frenchButton.onClick.AddListener(() => SetLanguage((int)Language.French));
        spanishButton.onClick.AddListener(() => SetLanguage((int)Language.Spanish));
        portugueseButton.onClick.AddListener(() => SetLanguage((int)Language.Portuguese));
        russianButton.onClick.AddListener(() => SetLanguage((int)Language.Russian));
    }

    void SetLanguage(int index)
    {
        // SetLanguage is private and receives only the casts above, so the value is always a
        // defined Language.
        Language selectedLanguage = (Language)index;
        GameLocalizationManager.Instance.SetCurrentLanguage(selectedLanguage);
    }
}
