using System;
using ResumePlease.UI.Common;
using TMPro;
using Unity.VisualScripting;
using BrabeLio.Localization;

namespace ResumePlease.Utils
{
    /// <summary>
    /// Attaches LocalizationTextUIComponent to TMP_Text on demand and sets its label. These are the
    /// general overloads; a TextMeshProUGUI argument binds to the more specific ones below.
    /// </summary>
    public static class TMP_TextExtensions
    {
        public static void SetLocalization(this TMP_Text text, string group, string key)
        {
            var localizationText = text.GetComponent<LocalizationTextUIComponent>();
            if (localizationText == null)
            {
                localizationText = text.AddComponent<LocalizationTextUIComponent>();
            }

            localizationText.label = new LocalizationLabel(group, key);
            // Passes true where the label-only setters pass false.
            localizationText.UpdateLocalization(true);
        }

        public static void SetLocalizationLabel(this TMP_Text text, LocalizationLabel label)
        {
            var localizationText = text.GetComponent<LocalizationTextUIComponent>();
            if (localizationText == null)
            {
                localizationText = text.AddComponent<LocalizationTextUIComponent>();
            }

            localizationText.label = label;
            localizationText.UpdateLocalization(false);
        }
    }

    /// <summary>
    /// Helpers for TextMeshProUGUI that add LocalizationTextUIComponent when it is missing, set its
    /// label and format arguments, then call UpdateLocalization. SetFormat is the exception: it
    /// requires the component to be present and throws otherwise. SetFormat and
    /// SetLocalizationFormat also run string.Format over the resulting text; the label-format
    /// overloads skip that step.
    /// </summary>
    public static class TextMeshProUGUIExtensions
    {
        /// <summary>
        /// Changes only the arguments and keeps the existing label, which is why the component must
        /// already be attached.
        /// </summary>
        public static void SetFormat(this TextMeshProUGUI text, params object[] args)
        {
            var localizationText = text.GetComponent<LocalizationTextUIComponent>();
            if (localizationText == null)
            {
                throw new Exception("LocalizationTextUIComponent is not attached to the TextMeshProUGUI component.");
            }

            localizationText.SetFormatArgs(args);
            localizationText.UpdateLocalization(false);
            // A second pass with the same arguments. For example, text "Day {0}" with argument 3
            // becomes "Day 3" if any placeholder is left after the update.
            text.text = string.Format(text.text, args);
        }

        public static void SetLocalizationFormat(this TextMeshProUGUI text, string group, string key, params object[] args)
        {
            var localizationText = text.GetComponent<LocalizationTextUIComponent>();
            if (localizationText == null)
            {
                localizationText = text.AddComponent<LocalizationTextUIComponent>();
            }

            localizationText.label = new LocalizationLabel(group, key);
            localizationText.SetFormatArgs(args);
            localizationText.UpdateLocalization(false);
            text.text = string.Format(text.text, args);
        }

        public static void SetLocalization(this TextMeshProUGUI text, string group, string key)
        {
            var localizationText = text.GetComponent<LocalizationTextUIComponent>();
            if (localizationText == null)
            {
                localizationText = text.AddComponent<LocalizationTextUIComponent>();
            }

            localizationText.label = new LocalizationLabel(group, key);
            localizationText.UpdateLocalization(true);
        }

        public static void SetLocalizationLabel(this TextMeshProUGUI text, LocalizationLabel label)
        {
            var localizationText = text.GetComponent<LocalizationTextUIComponent>();
            if (localizationText == null)
            {
                localizationText = text.AddComponent<LocalizationTextUIComponent>();
            }

            localizationText.label = label;
            localizationText.UpdateLocalization(false);
        }

        /// <summary>
        /// Sets the label and arguments and leaves the substitution to the component; no
        /// string.Format pass here.
        /// </summary>
        public static void SetLocalizationLabelFormat(this TextMeshProUGUI text, LocalizationLabel label, params object[] args)
        {
            var localizationText = text.GetComponent<LocalizationTextUIComponent>();
            if (localizationText == null)
            {
                localizationText = text.AddComponent<LocalizationTextUIComponent>();
            }

            localizationText.label = label;
            localizationText.SetFormatArgs(args);
            localizationText.UpdateLocalization(false);
        }

        public static void SetLocalizationLabelFormat(this TextMeshProUGUI text, FormattableLocalizationLabel label, params object[] args)
        {
            var localizationText = text.GetComponent<LocalizationTextUIComponent>();
            if (localizationText == null)
            {
                localizationText = text.AddComponent<LocalizationTextUIComponent>();
            }

            // Wraps the formattable label in a plain LocalizationLabel before storing it.
            localizationText.label = new LocalizationLabel(label);
            localizationText.SetFormatArgs(args);
            localizationText.UpdateLocalization(false);
        }

        public static void SetLocalizationLabel(this TextMeshProUGUI text, FormattableLocalizationLabel label)
        {
            var localizationText = text.GetComponent<LocalizationTextUIComponent>();
            if (localizationText == null)
            {
                localizationText = text.AddComponent<LocalizationTextUIComponent>();
            }

            localizationText.label = new LocalizationLabel(label);
            localizationText.UpdateLocalization(false);
        }

        /// <summary>
        /// Only adds the font component if missing and sets nothing on it.
        /// </summary>
        public static void SetLocalizationFont(this TextMeshProUGUI text)
        {
            if (text.GetComponent<LocalizationFontUIComponent>() == null)
            {
                text.AddComponent<LocalizationFontUIComponent>();
            }
        }
    }
}
