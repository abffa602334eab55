using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ResumePlease.UI.SecondaryRight
{
    /// <summary>
    /// Drives an object's visibility from a Toggle, and can switch that toggle on through its
    /// group.
    /// </summary>
    public class TutorialEntryToggle : GameUIComponentBhv
    {
        [SerializeField]
        private Toggle _toggle;
        [SerializeField]
        private GameObject _show;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            if (_toggle != null)
            {
                _toggle.onValueChanged.AddListener((isOn) =>
                {
                    // _show follows the toggle state, whether the toggle was changed by a click or
                    // by the group.
                    _show.SetActive(isOn);
                });
            }
        }
        
        public void ManuallyToggle()
        {
            // This needs _toggle to belong to a ToggleGroup. All toggles are turned off first, then
            // this one is switched on, which tells the group to keep only it on.
            _toggle.group.SetAllTogglesOff();
            _toggle.isOn = true;
        }
    }
}
