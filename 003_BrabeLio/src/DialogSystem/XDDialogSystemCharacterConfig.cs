/*
 * Dialogue character entry. Name shows either the localized label or the plain name, while Id
 * always returns the plain name.
 */
using System;
using UnityEngine;
using BrabeLio.Localization;

namespace BrabeLio.DialogSystem
{
    [Serializable]
    public class XDDialogSystemCharacterConfig
    {
        public int index;
        public bool localization;
        [SerializeField] private string name;
        [SerializeField] private FormattableLocalizationLabel nameLabel;
        public string Name => localization ? nameLabel.Value : name;
        public string Id => name;
    }
}
