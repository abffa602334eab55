/*
 * Collects the KeyBindTable rows beneath it and gives their buttons explicit up, down, left and
 * right navigation. It also ensures that at most one row is listening for a new binding at a time.
 * Rows report through BeginBinding and EndBinding, and beginning a different row cancels the
 * current one. A device-kind change cancels any active binding and refreshes every row's text,
 * while a display change only refreshes. Disabling the group unsubscribes from the input
 * controller and cancels the active binding.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.Start
{
    public class KeyBindGroupUI : MonoBehaviour
    {
        private KeyBindTable[] _keyBindTables;
        private KeyBindTable _bindingTable;

        [SerializeField] private Button _topNavigationButton;
        
        public KeyBindTable[] KeyBindTables => _keyBindTables;

        private void Awake()
        {
            _keyBindTables = GetComponentsInChildren<KeyBindTable>();
            foreach (var keyBindTable in _keyBindTables)
            {
                keyBindTable.SetKeyBindGroup(this);
            }

            RefreshNavigation();
        }

        /// <summary>
        /// Rows follow child order. Up goes to the previous row's bind button, or to the top button
        /// for the first row. Down goes to the next row's bind button, or nowhere for the last row.
        /// The bind and reset buttons of a row point sideways at each other. Both buttons share the
        /// same up and down targets, so moving vertically from a reset button lands on a bind
        /// button.
        /// </summary>
        private void RefreshNavigation()
        {
            for (int i = 0; i < _keyBindTables.Length; i++)
            {
                Button keyButton = _keyBindTables[i].BindButton;
                Button resetButton = _keyBindTables[i].ResetButton;

                Button upButton = i > 0 ? _keyBindTables[i - 1].BindButton : _topNavigationButton;
                Button downButton = i < _keyBindTables.Length - 1 ? _keyBindTables[i + 1].BindButton : null;
                
                Navigation keyNav = new Navigation
                {
                    mode = Navigation.Mode.Explicit,
                    selectOnUp = upButton,
                    selectOnDown = downButton,
                    selectOnRight = resetButton,
                };

                Navigation resetNav = new Navigation
                {
                    mode = Navigation.Mode.Explicit,
                    selectOnUp = upButton,
                    selectOnDown = downButton,
                    selectOnLeft = keyButton,
                };

                keyButton.navigation = keyNav;
                resetButton.navigation = resetNav;
            }
        }
 
        private void OnEnable()
        {
            GameInputController.Instance.OnDeviceKindChanged += OnDeviceKindChanged;
            GameInputController.Instance.OnInputDisplayChanged += OnInputDisplayChanged;
        }

        private void OnDisable()
        {
            // The input controller may no longer exist when this runs during teardown, so the
            // unsubscribes are guarded by HasInstance.
            if (GameInputController.HasInstance())
            {
                GameInputController.Instance.OnDeviceKindChanged -= OnDeviceKindChanged;
                GameInputController.Instance.OnInputDisplayChanged -= OnInputDisplayChanged;
            }

            _bindingTable?.CancelBinding();
            _bindingTable = null;
        }
 
        public void BeginBinding(KeyBindTable table)
        {
            // Beginning the same table again does not cancel it.
            if (_bindingTable != null && _bindingTable != table)
            {
                _bindingTable.CancelBinding();
            }
            
            _bindingTable = table;
        }

        public void EndBinding(KeyBindTable table)
        {
            if (_bindingTable == table)
            {
                _bindingTable = null;
            }
        }
        
        /// <summary>
        /// Any pending rebind is cancelled first, because the shown bindings are about to switch to
        /// the new device kind.
        /// </summary>
        private void OnDeviceKindChanged(InputDeviceKind newValue, InputDeviceKind oldValue)
        {
            _bindingTable?.CancelBinding();
            _bindingTable = null;

            RefreshKeyBindingTexts();
        }

        private void OnInputDisplayChanged()
        {
            RefreshKeyBindingTexts();
        }

        private void RefreshKeyBindingTexts()
        {
            foreach (var keyBindTable in _keyBindTables)
            {
                keyBindTable.RefreshKeyBindingText();
            }
        }
    }
}
