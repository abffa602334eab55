/*
 * While enabled, keeps onEnalbeToSelect as the EventSystem selection for gamepad use. It is
 * selected at enable if the device kind is already Gamepad, and again on each later switch to
 * Gamepad through OnDeviceKindChanged. That handler is subscribed in OnEnable and removed in
 * OnDisable.
 */
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.EventSystems;
using BrabeLio;

public class OnEnableToSelectGameObject : MonoBehaviour
{
    public GameObject onEnalbeToSelect;

    private void OnEnable()
    {
        if (SingletonGlobalBehaviour<GameInputController>.Instance.CurrentDeviceKind == InputDeviceKind.Gamepad)
        {
            EventSystem.current.SetSelectedGameObject(onEnalbeToSelect);
        }
        
        SingletonGlobalBehaviour<GameInputController>.Instance.OnDeviceKindChanged += OnDeviceKindChanged;
    }

    private void OnDeviceKindChanged(InputDeviceKind newValue, InputDeviceKind oldValue)
    {
        if (newValue == InputDeviceKind.Gamepad)
        {
            EventSystem.current.SetSelectedGameObject(onEnalbeToSelect);
        }
    }

    private void OnDisable()
    {
        SingletonGlobalBehaviour<GameInputController>.Instance.OnDeviceKindChanged -= OnDeviceKindChanged;
    }
}
