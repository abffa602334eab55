/*
 * Base class for start-screen menus. Each time a menu is enabled it waits, frame by frame, until
 * Panel is assigned, then registers itself with that panel. For gamepad players it also moves UI
 * focus to a designated first element. Disabling the menu removes it from the panel again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace ResumePlease.UI.Start
{
    public class MenuUI : GameUIComponentBhv
    {
        [SerializeField] private GameObject _firstSelected;
        
        protected override void OnEnable()
        {
            base.OnEnable();
            StartCoroutine(WaitForPanel());
        }

        private IEnumerator WaitForPanel()
        {
            while (Panel == null)
            {
                yield return null;
            }

            if (GameInputController.Instance.CurrentDeviceKind == InputDeviceKind.Gamepad)
            {
                EventSystem.current.SetSelectedGameObject(GetFirstSelected());
            }
            Panel.AddMenu(this);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (Panel != null)
            {
                Panel.RemoveMenu(this);
            }
        }

        public virtual GameObject GetFirstSelected()
        {
            return _firstSelected;
        }
    }
}
