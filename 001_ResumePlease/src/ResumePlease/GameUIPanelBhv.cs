/*
 * Base panel for the game's UI that steers gamepad focus. It subscribes to input device kind
 * changes on enter and unsubscribes on exit, destroy and dispose. Removing a handler that isn't
 * attached has no effect, so the repeated unsubscribes are harmless. Open MenuUI instances are
 * stacked, and TrySelectFirstOne focuses the top menu's first selectable, or the panel's own when
 * no menu is open.
 */
using System.Collections.Generic;
using System.Linq;
using ResumePlease.UI.Start;
using UnityEngine;
using UnityEngine.EventSystems;
using BrabeLio;
using BrabeLio.UI;

namespace ResumePlease
{
    public class GameUIPanelBhv : BaseUIPanelBhv<UIPanelEnum, GameUIComponentBhv>
    {
        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);
            SingletonGlobalBehaviour<GameInputController>.Instance.OnDeviceKindChanged += OnInputDeviceKindChanged;
        }

        public override void OnExit()
        {
            base.OnExit();
            SingletonGlobalBehaviour<GameInputController>.Instance.OnDeviceKindChanged -= OnInputDeviceKindChanged;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SingletonGlobalBehaviour<GameInputController>.Instance.OnDeviceKindChanged -= OnInputDeviceKindChanged;
        }

        public override void OnDispose()
        {
            base.OnDispose();
            SingletonGlobalBehaviour<GameInputController>.Instance.OnDeviceKindChanged -= OnInputDeviceKindChanged;
        }

        private void OnInputDeviceKindChanged(InputDeviceKind newValue, InputDeviceKind oldValue)
        {
            // A destroyed Unity object tests false here, so a stale subscription removes itself
            // instead of touching the dead panel.
            if (!gameObject)
            {
                SingletonGlobalBehaviour<GameInputController>.Instance.OnDeviceKindChanged -= OnInputDeviceKindChanged;
                return;
            }

            TrySelectFirstOne();
        }

        /// <summary>
        /// The last entry is the active menu. Adding the same menu twice stores it twice.
        /// </summary>
        List<MenuUI> _menuStack = new();

        public void AddMenu(MenuUI menu)
        {
            _menuStack.Add(menu);
            TrySelectFirstOne();
        }

        public void RemoveMenu(MenuUI menu)
        {
            // Remove drops only the first match; a menu not in the stack still triggers a
            // reselect.
            if (_menuStack.Count == 0) return;
            _menuStack.Remove(menu);
            TrySelectFirstOne();
        }

        /// <summary>
        /// Returns null by default, which clears the selection when a gamepad is in use.
        /// </summary>
        protected virtual GameObject GetFirstSelected()
        {
            return null;
        }

        /// <summary>
        /// Does nothing unless the current device is a gamepad, so the selection highlight stays
        /// untouched for other devices.
        /// </summary>
        public virtual void TrySelectFirstOne()
        {
            if (SingletonGlobalBehaviour<GameInputController>.Instance.CurrentDeviceKind == InputDeviceKind.Gamepad)
            {
                if (_menuStack.Count > 0)
                {
                    EventSystem.current.SetSelectedGameObject(_menuStack.Last().GetFirstSelected());
                }
                else
                {
                    EventSystem.current.SetSelectedGameObject(GetFirstSelected());
                }
            }
        }
    }
}
