/*
 * Pairs a UI toggle with one custom-mode character type, so other components can read whether that
 * type is currently checked.
 */
using ResumePlease.Interview.CustomMode;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI
{
    public class CustomModeCharacterTypeToggle : MonoBehaviour
    {
        [SerializeField] private Toggle _toggle;
        [SerializeField] private CustomModeCharacterType _characterType;

        public bool isOn => _toggle.isOn;
        public CustomModeCharacterType CharacterType => _characterType;

        public Toggle Toggle => _toggle;
    }
}
