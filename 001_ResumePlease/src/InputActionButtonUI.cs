/*
 * Shows an input action's binding on a button label and lets that action click the button.
 * OnEnable finds the action by the name stored in the reference, binds OnInputAction to it and
 * subscribes Refresh to display changes. OnDisable undoes both and clears the cached action, so
 * each enable looks the action up again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using BrabeLio;
using BrabeLio.Configs;
using GardeRen.Utils;

public class InputActionButtonUI : MonoBehaviour
{
    [SerializeField] private Button button;
    [SerializeField] private TextMeshProUGUI text;
    
    [SerializeField] private XInputActionReference _inputActionReference;
    [SerializeField] private bool _onlyShowGamepad = true;

    private InputAction _inputAction;

    /// <summary>
    /// Gives the label the input icon sprite asset, so sprite tags in the binding text can draw.
    /// </summary>
    private void Awake()
    {
        if (text)
            text.spriteAsset = InputIconSo.GetIconSo().spriteAsset;
    }

    private void OnEnable()
    {
        GameInputController gameInput = SingletonGlobalBehaviour<GameInputController>.Instance;
        gameInput.OnInputDisplayChanged += Refresh;
        _inputAction = gameInput.PlayerInput.FindAction(_inputActionReference.ActionName, true);
        gameInput.Bind(_inputAction, OnInputAction);
        Refresh();
    }

    private void OnDisable()
    {
        if (SingletonGlobalBehaviour<GameInputController>.HasInstance())
        {
            GameInputController gameInput = SingletonGlobalBehaviour<GameInputController>.Instance;
            gameInput.OnInputDisplayChanged -= Refresh;
            if (_inputAction != null)
                gameInput.Unbind(_inputAction, OnInputAction);
        }

        _inputAction = null;
    }

    private void OnInputAction(InputAction.CallbackContext context)
    {
        // Only the performed phase clicks, so one press gives one simulated click.
        if (context.performed)
            InputCompat.SimulatePointerClick(button);
    }

    public void Refresh()
    {
        GameInputController gameInput = SingletonGlobalBehaviour<GameInputController>.Instance;
        // With _onlyShowGamepad true, the label is hidden unless the current device kind is
        // Gamepad. With it false, the label always shows.
        bool showText = !_onlyShowGamepad || gameInput.CurrentDeviceKind == InputDeviceKind.Gamepad;
        if (text)
            text.enabled = showText;
        if (showText && text)
            text.text = gameInput.GetActionBindingDisplayText(_inputActionReference.ActionName, true);
    }
}
