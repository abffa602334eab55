/*
 * Serializable group/id key for a localized string. It mirrors FormattableLocalizationLabel
 * without formatting and converts to and from it by copying the keys. Value serves a cached
 * translation and refreshes it when the cache is empty or the language has changed. GetValue
 * refreshes unconditionally, and HasCache reports whether any text is cached.
 */
using System;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.Localization;

namespace BrabeLio.Localization
{
    [Serializable]
    public class LocalizationLabel
    {
        public string localizationGroup;
        public string localizationId;

        /// <summary>
        /// Not serialized, so the cached language and text start at their defaults after loading.
        /// </summary>
        [NonSerialized]
        public Language _language;
        [NonSerialized]
        public string _value;

        public LocalizationLabel(string group, string id)
        {
            localizationGroup = group;
            localizationId = id;
        }
        public LocalizationLabel(FormattableLocalizationLabel label)
        {
            localizationGroup = label.localizationGroup;
            localizationId = label.localizationId;
        }
        public LocalizationLabel(string group)
        {
            localizationGroup = group;
        }
        public LocalizationLabel()
        {

        }
        [HideInInspector]
        public string Value
        {
            get
            {
                if (string.IsNullOrEmpty(_value) || SingletonEntity<GameLocalizationManager>.Instance.CurrentLanguage != _language)
                {
                    _value = GetTranslation();
                }
                return _value;
            }
        }
        public string GetValue()
        {
            _value = GetTranslation();
            return _value;
        }
        public bool HasCache()
        {
            return !string.IsNullOrEmpty(_value);
        }
        public string GetTranslation()
        {
            // The language is recorded before the lookup so the next Value read can tell whether
            // the cache is stale.
            _language = SingletonEntity<GameLocalizationManager>.Instance.CurrentLanguage;
            return GameLocalizationManager.GetTranslation(localizationGroup, localizationId);
        }
        public void CreateLocalization()
        {
        }
        public static bool operator ==(LocalizationLabel lhs, LocalizationLabel rhs)
        {
            // Uses ReferenceEquals rather than == for the null checks, because == here would call
            // this operator again.
            if (ReferenceEquals(lhs, rhs)) return true;
            if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null)) return false;
            return lhs.localizationGroup == rhs.localizationGroup && lhs.localizationId == rhs.localizationId;
        }

        public static bool operator !=(LocalizationLabel lhs, LocalizationLabel rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object obj)
        {
            return obj is LocalizationLabel other && this == other;
        }

        /// <summary>
        /// Built from the same two fields as ==, so labels that compare equal also hash equally in
        /// dictionaries and sets.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(localizationGroup, localizationId);
        }
    }
}
