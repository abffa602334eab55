/*
 * Serializable reference to a localized string by group and id, with a per-language cached
 * translation and optional string.Format arguments. Value looks the text up through
 * GameLocalizationManager on first use, and again whenever the current language differs from the
 * cached one. Equality and hashing use only the group and id, so cache state never affects
 * comparisons.
 */
using System;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.Localization;

namespace BrabeLio.Localization
{
    [Serializable]
    public class FormattableLocalizationLabel
    {
        public string localizationGroup;
        public string localizationId;

        /// <summary>
        /// The cache fields are not serialized, so every loaded label starts empty and translates
        /// on its first read.
        /// </summary>
        [NonSerialized]
        public Language _language;
        [NonSerialized]
        public string _value;
        /// <summary>
        /// Copies only the keys; the source's cache is not carried over.
        /// </summary>
        public FormattableLocalizationLabel(LocalizationLabel other)
        {
            localizationGroup = other.localizationGroup;
            localizationId = other.localizationId;
        }
        public FormattableLocalizationLabel(string group, string id)
        {
            localizationGroup = group;
            localizationId = id;
        }
        public FormattableLocalizationLabel(string group)
        {
            localizationGroup = group;
        }
        public FormattableLocalizationLabel()
        {

        }
        [HideInInspector]
        public string Value
        {
            get
            {
                // An empty translation is never treated as cached, so it is fetched again on every
                // read.
                if (string.IsNullOrEmpty(_value) || SingletonEntity<GameLocalizationManager>.Instance.CurrentLanguage != _language)
                {
                    _value = GetTranslation();
                }
                return _value;
            }
        }
        public string GetTranslation()
        {
            _language = SingletonEntity<GameLocalizationManager>.Instance.CurrentLanguage;
            return GameLocalizationManager.GetTranslation(localizationGroup, localizationId);
        }
        public static bool operator ==(FormattableLocalizationLabel lhs, FormattableLocalizationLabel rhs)
        {
            if (ReferenceEquals(lhs, rhs)) return true;
            if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null)) return false;
            return lhs.localizationGroup == rhs.localizationGroup && lhs.localizationId == rhs.localizationId;
        }

        public static bool operator !=(FormattableLocalizationLabel lhs, FormattableLocalizationLabel rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object obj)
        {
            return obj is FormattableLocalizationLabel other && this == other;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(localizationGroup, localizationId);
        }
        public string ValueFormat(object[] objParams)
        {
            // With no arguments the text is returned as is, so literal braces are harmless.
            // Otherwise "{0} gold" with {5} gives "5 gold", and string.Format throws
            // FormatException when a placeholder index exceeds the array.
            if (objParams == null || objParams.Length == 0)
            {
                return Value;
            }
            return string.Format(Value, objParams);
        }
    }
}
