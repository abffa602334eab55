using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace GardeRen.Localization
{
    public enum Language
    {
        English,
        SimplifiedChinese,
        TraditionalChinese,
        Japanese,
        Korean,
        German,
        French,
        Spanish,
        Portuguese,
        Russian,
    }

    public class Event_LanguageChange
    {
        public Language language;
    }

    /// <summary>
    /// 多语言：当前语言（保存在PlayerPrefs）、各语言的文本表（Resources/Localization/&lt;语言&gt;/&lt;group&gt;，id → 文本）和字体
    /// </summary>
    public class GameLocalizationManager : SingletonEntity<GameLocalizationManager>
    {
        private const string LanguagePref = "Language";
        private const string NormalFontPref = "NormalFont";

        /// <summary>
        /// A static cache shared by all instances. Once a table is loaded, it is never reloaded.
        /// </summary>
        private static readonly Dictionary<Language, Dictionary<string, Dictionary<string, string>>> _tables = new Dictionary<Language, Dictionary<string, Dictionary<string, string>>>();

        private Language _currentLanguage;

        public Language CurrentLanguage => _currentLanguage;

        public event Action<Language> OnLanguageChanged;

        /// <summary>
        /// 使用常规字体代替各语言的风格字体
        /// </summary>
        public bool NormalFont
        {
            // Off unless the stored value is 1. The default is 0.
            get => PlayerPrefs.GetInt(NormalFontPref, 0) == 1;
            set
            {
                PlayerPrefs.SetInt(NormalFontPref, value ? 1 : 0);
                // Raises OnLanguageChanged with the unchanged language so fonts can refresh.
                // Event_LanguageChange is not published.
                OnLanguageChanged?.Invoke(_currentLanguage);
            }
        }

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            // The language is stored as the enum name. An empty or unknown value falls back to the
            // system language.
            _currentLanguage = Enum.TryParse(PlayerPrefs.GetString(LanguagePref, ""), out Language saved) ? saved : DefaultLanguage();
        }

        private static Language DefaultLanguage()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.Chinese:
                    return Language.SimplifiedChinese;
                case SystemLanguage.ChineseTraditional:
                    return Language.TraditionalChinese;
                case SystemLanguage.Japanese:
                    return Language.Japanese;
                case SystemLanguage.Korean:
                    return Language.Korean;
                // Every other system language, German and French included, starts in English.
                default:
                    return Language.English;
            }
        }

        public void SetCurrentLanguage(Language language)
        {
            // For the same language, nothing is saved and no event is raised.
            if (_currentLanguage == language) return;
            _currentLanguage = language;
            PlayerPrefs.SetString(LanguagePref, language.ToString());
            OnLanguageChanged?.Invoke(language);
            Publish(new Event_LanguageChange { language = language });
        }

        /// <summary>
        /// A language's table: every file of its folder is one group (file name) of id → text.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> GetTable(Language language)
        {
            if (!_tables.TryGetValue(language, out var table))
            {
                table = new Dictionary<string, Dictionary<string, string>>();
                // Each TextAsset's file name becomes its group. A language with no folder caches
                // an empty table.
                foreach (var asset in Resources.LoadAll<TextAsset>("Localization/" + language))
                {
                    table[asset.name] = JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
                }
                _tables[language] = table;
            }
            return table;
        }

        /// <summary>
        /// The text of a key in the current language; a key the table lacks gives its id.
        /// </summary>
        public static string GetTranslation(string group, string id)
        {
            // An empty id gives an empty string. A null group or a missing entry gives the id
            // itself.
            if (string.IsNullOrEmpty(id)) return "";
            var table = GetTable(Instance.CurrentLanguage);
            if (group != null && table.TryGetValue(group, out var entries) && entries.TryGetValue(id, out var text))
            {
                return text;
            }
            return id;
        }

        /// <summary>
        /// The font for the current language that stands in for the given base font.
        /// </summary>
        public TMP_FontAsset GetFontAsset(string baseFontName)
        {
            var fontName = NormalFont ? "Normal" : baseFontName;
            // Example: base "Title" in Japanese loads Fonts/Title_Japanese, or
            // Fonts/Normal_Japanese with NormalFont. A missing asset gives null.
            return Resources.Load<TMP_FontAsset>($"Fonts/{fontName}_{_currentLanguage}");
        }
    }
}
