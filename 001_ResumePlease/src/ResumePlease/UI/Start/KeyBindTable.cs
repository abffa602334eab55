/*
 * Handles one rebindable action row: it shows the action's localized name and current binding,
 * runs an interactive rebind from the bind button and restores the default from the reset button.
 * Pressing bind registers the row with its KeyBindGroupUI and waits one frame. It then disables
 * the action if it was enabled and starts an Input System rebinding operation that ignores a fixed
 * list of controls. On completion the pressed control's path is saved through GameInputController.
 * After either completion or cancel, FinishBinding disposes the operation, re-enables the action
 * and releases the group. SetKeyBindGroup must run before the bind button is used.
 */
using System.Collections;
using System.Collections.Generic;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using BrabeLio.Configs;
using BrabeLio.Localization;

namespace ResumePlease.UI.Start
{
    public class KeyBindTable : MonoBehaviour
    {
        /// <summary>
        /// Controls that cannot be picked as a new binding. Each path is passed to
        /// WithControlsExcluding before the operation starts, and escape also serves as the cancel
        /// control.
        /// </summary>
        private static readonly string[] ExcludedRebindingControlPaths =
        {
            "<Mouse>/position",
            "<Mouse>/delta",
            "<Mouse>/scroll",
            "<Mouse>/leftButton",
            "<Mouse>/rightButton",
            "<Mouse>/press",
            "<Keyboard>/anyKey",
            "<Keyboard>/leftCtrl",
            "<Keyboard>/rightCtrl",
            "<Keyboard>/ctrl",
            "<Keyboard>/leftAlt",
            "<Keyboard>/rightAlt",
            "<Keyboard>/alt",
            "<Keyboard>/leftMeta",
            "<Keyboard>/rightMeta",
            "<Keyboard>/meta",
            "<Keyboard>/capsLock",
            "<Keyboard>/escape",
            "<Keyboard>/leftShift",
            "<Keyboard>/rightShift",
            "<Keyboard>/shift",
            "<Keyboard>/enter",
            "<Keyboard>/numpadEnter",
            "<Gamepad>/leftShoulder",
            "<Gamepad>/leftStick",
            "<Gamepad>/leftStick/*",
            "<Gamepad>/rightStick",
            "<Gamepad>/rightShoulder",
            "<Gamepad>/rightStick/*",
            "<Gamepad>/leftStickPress",
            "<Gamepad>/rightStickPress",
            "<Gamepad>/start",
            "<Gamepad>/select",
            "<Gamepad>/systemButton",
            "<Gamepad>/touchpadButton"
        };
        
        [SerializeField] private FormattableLocalizationLabel _keyLabel;
        [SerializeField] private string _playerInputName;

        [Header("References")]
        [SerializeField] private Button _bindButton;
        [SerializeField] private Button _resetButton;
        [SerializeField] private TextMeshProUGUI _keyNameText;
        [SerializeField] private TextMeshProUGUI _keyBindingText;
        [SerializeField] private FormattableLocalizationLabel _readyToBindLabel;
        
        private KeyBindGroupUI _parentGroup;
        private InputActionRebindingExtensions.RebindingOperation _rebindingOperation;
        private Coroutine _startBindingCoroutine;
        private InputAction _bindingAction;
        private bool _bindingActionWasEnabled;

        public Button BindButton => _bindButton;
        public Button ResetButton => _resetButton;

        private void Awake()
        {
            _keyBindingText.spriteAsset = InputIconSo.GetIconSo().spriteAsset;
            _bindButton.onClick.AddListener(ReadyToBindKey);
            _resetButton.onClick.AddListener(ResetToDefault);
            _keyNameText.text = _keyLabel.Value;
            RefreshKeyBindingText();
        }
 
        private void OnDestroy()
        {
            CancelBinding();
            _bindButton.onClick.RemoveListener(ReadyToBindKey);
            _resetButton.onClick.RemoveListener(ResetToDefault);
        }
 
        private void OnEnable()
        {
            _keyNameText.text = _keyLabel.Value;
            RefreshKeyBindingText();
        }
 
        public void SetKeyBindGroup(KeyBindGroupUI parent)
        {
            _parentGroup = parent;
        }

        /// <summary>
        /// Any earlier operation is cancelled without refreshing the text, because the
        /// ready-to-bind label replaces it right away.
        /// </summary>
        private void ReadyToBindKey()
        {
            CancelBinding(false);
            _parentGroup.BeginBinding(this);
            _keyBindingText.text = _readyToBindLabel.Value;
            _startBindingCoroutine = StartCoroutine(StartBindingNextFrame());
        }
        
        private IEnumerator StartBindingNextFrame()
        {
            yield return null;
 
            // The binding index is chosen for the current device kind, so only that kind's binding
            // is targeted.
            InputAction action = GameInputController.Instance.PlayerInput.FindAction(_playerInputName);
            var currentDeviceKind = GameInputController.Instance.CurrentDeviceKind;
            int bindingIndex = GameInputController.Instance.GetDeviceBindingIndex(action, currentDeviceKind);
            _bindingAction = action;
            // The enabled state is recorded so FinishBinding re-enables the action only if it was
            // on before.
            _bindingActionWasEnabled = action.enabled;
            if (_bindingActionWasEnabled)
            {
                action.Disable();
            }
            _rebindingOperation = action
                .PerformInteractiveRebinding(bindingIndex)
                .WithCancelingThrough("<Keyboard>/escape")
                .OnApplyBinding((operation, pressedControlPath) => { })
                .OnCancel(operation => FinishBinding(true))
                .OnComplete(operation =>
                {
                    // The device kind is taken from the control actually pressed, which can differ
                    // from the kind used to pick the binding index.
                    var deviceKind = GameInputController.GetDeviceKind(operation.selectedControl.device);
                    GameInputController.Instance.SetInputBinding(action.name, deviceKind, operation.selectedControl.path);
                    FinishBinding(true);
                });
 
            foreach (string path in ExcludedRebindingControlPaths)
            {
                _rebindingOperation.WithControlsExcluding(path);
            }
            
            _rebindingOperation.Start();
        }

        public void CancelBinding()
        {
            CancelBinding(true);
        }

        /// <summary>
        /// Cancel invokes the OnCancel callback, which runs FinishBinding and refreshes the text,
        /// so refreshText causes one more refresh. If cancelled during the one-frame wait, only the
        /// coroutine stops; the action has not been disabled yet, so there is nothing to restore.
        /// </summary>
        private void CancelBinding(bool refreshText)
        {
            if (_startBindingCoroutine != null)
            {
                StopCoroutine(_startBindingCoroutine);
                _startBindingCoroutine = null;
            }
            
            if (_rebindingOperation != null)
            {
                _rebindingOperation.Cancel();

                if (refreshText)
                {
                    RefreshKeyBindingText();
                }
                return;
            }

            if (refreshText)
            {
                RefreshKeyBindingText();
            }
        }

        /// <summary>
        /// Clears all per-rebind state in one place. The coroutine handle is only nulled, because
        /// by now the coroutine has already finished starting the operation.
        /// </summary>
        private void FinishBinding(bool refreshText)
        {
            _startBindingCoroutine = null;
            _rebindingOperation?.Dispose();
            _rebindingOperation = null;
            if (_bindingActionWasEnabled)
            {
                _bindingAction.Enable();
            }
            _bindingAction = null;
            _bindingActionWasEnabled = false;
            _parentGroup?.EndBinding(this);
            if (refreshText)
            {
                RefreshKeyBindingText();
            }
        }
 
        public void RefreshKeyBindingText()
        {
            var gameInput = GameInputController.Instance;
            _keyBindingText.text = gameInput.GetActionBindingDisplayText(_playerInputName);
            // The reset button is visible only while the current device kind's binding differs
            // from its default.
            _resetButton.gameObject.SetActive(!gameInput.IsInputBindingDefault(_playerInputName, gameInput.CurrentDeviceKind));
        }
 
        /// <summary>
        /// Quietly ends any pending rebind and releases the group before resetting only the current
        /// device kind's binding. On gamepad, focus moves to the bind button, because the refresh
        /// that follows hides the reset button once the binding is back to its default.
        /// </summary>
        private void ResetToDefault()
        {
            CancelBinding(false);
            _parentGroup?.EndBinding(this);
            var gameInput = GameInputController.Instance;
            gameInput.ResetInputBinding(_playerInputName, gameInput.CurrentDeviceKind);

            if (gameInput.CurrentDeviceKind == InputDeviceKind.Gamepad)
            {
                _bindButton.Select();
            }

            RefreshKeyBindingText();
        }
    }
}
