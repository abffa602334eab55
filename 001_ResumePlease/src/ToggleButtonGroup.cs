/*
 * Switches which ToggleButtonEntry is on, turning the previous one off, and lets gamepad page
 * actions step through the entries. Awake gathers the entries, gives each a reference to this
 * group and turns them all off. Start, and OnEnable when enableSelectFirst is set, turn on the
 * first entry. While enabled, the group binds the next and previous page actions and updates the
 * page hint texts whenever the input display changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine.InputSystem;
using BrabeLio;


public class ToggleButtonGroup : MonoBehaviour
{
    [SerializeField] private bool autoFindToggleButtons;
    [SerializeField] private List<ToggleButtonEntry> toggleButtons;
    [SerializeField] private bool enableSelectFirst = true;
    [SerializeField] private bool enableGamepadNavigation;
    [SerializeField] private TextMeshProUGUI nextPageText;
    [SerializeField] private TextMeshProUGUI previousPageText;
    [SerializeField] private bool loopPageSwitching = true;

    /// <summary>
    /// Null until the first entry is toggled on; OnEntryToggled is the only place that changes it.
    /// </summary>
    private ToggleButtonEntry currentOnEntry;

    private void Awake()
    {
        if (autoFindToggleButtons)
            toggleButtons = GetComponentsInChildren<ToggleButtonEntry>().ToList();

        foreach (var entry in toggleButtons)
        {
            entry.Setup(this);
            entry.OnToggleOff();
        }
    }

    private void Start()
    {
        // Reads index 0 unconditionally, so the list needs at least one entry.
        OnEntryToggled(toggleButtons[0]);
    }

    private void OnEnable()
    {
        if (enableSelectFirst)
        {
            OnEntryToggled(toggleButtons[0]);
        }

        GameInputController gameInput = SingletonGlobalBehaviour<GameInputController>.Instance;
        gameInput.OnInputDisplayChanged += OnInputDisplayChanged;
        // Page actions are bound on enable and unbound on disable, so only an active group reacts
        // to them; the handlers also require CanUseGamepadNavigation.
        gameInput.Bind(gameInput.PlayerInput.UI.NextPage, SelectNextPage);
        gameInput.Bind(gameInput.PlayerInput.UI.PreviousPage, SelectPreviousPage);
        RefreshGamepadNavigationDisplay(gameInput.CurrentDeviceKind);
    }

    private void OnDisable()
    {
        if (SingletonGlobalBehaviour<GameInputController>.HasInstance())
        {
            GameInputController gameInput = SingletonGlobalBehaviour<GameInputController>.Instance;
            gameInput.OnInputDisplayChanged -= OnInputDisplayChanged;
            gameInput.Unbind(gameInput.PlayerInput.UI.NextPage, SelectNextPage);
            gameInput.Unbind(gameInput.PlayerInput.UI.PreviousPage, SelectPreviousPage);
        }
    }

    private void SelectPreviousPage(InputAction.CallbackContext context)
    {
        if (!context.performed || !CanUseGamepadNavigation())
            return;

        // Example with three entries: from index 0, previous goes to 2 when looping and does
        // nothing otherwise; from index 2 it goes to 1.
        int currentIndex = toggleButtons.IndexOf(currentOnEntry);
        if (!loopPageSwitching && currentIndex == 0)
            return;

        int targetIndex = currentIndex == 0 ? toggleButtons.Count - 1 : currentIndex - 1;
        OnEntryToggled(toggleButtons[targetIndex]);
    }

    private void SelectNextPage(InputAction.CallbackContext context)
    {
        if (!context.performed || !CanUseGamepadNavigation())
            return;

        // Example with three entries: from index 2, next wraps to 0 when looping and does nothing
        // otherwise.
        int currentIndex = toggleButtons.IndexOf(currentOnEntry);
        if (!loopPageSwitching && currentIndex == toggleButtons.Count - 1)
            return;

        int targetIndex = currentIndex == toggleButtons.Count - 1 ? 0 : currentIndex + 1;
        OnEntryToggled(toggleButtons[targetIndex]);
    }

    private bool CanUseGamepadNavigation()
    {
        return enableGamepadNavigation
               && SingletonGlobalBehaviour<GameInputController>.Instance.CurrentDeviceKind == InputDeviceKind.Gamepad;
    }

    private void OnInputDisplayChanged()
    {
        RefreshGamepadNavigationDisplay(SingletonGlobalBehaviour<GameInputController>.Instance.CurrentDeviceKind);
    }

    private void RefreshGamepadNavigationDisplay(InputDeviceKind deviceKind)
    {
        // Hints show only when navigation is enabled and the device is Gamepad. Each visible hint
        // gets the icon sprite asset and the display text of its page action.
        if (enableGamepadNavigation && deviceKind == InputDeviceKind.Gamepad)
        {
            if (nextPageText)
                nextPageText.gameObject.SetActive(true);
            if (previousPageText)
                previousPageText.gameObject.SetActive(true);
            if(nextPageText)
                nextPageText.spriteAsset = BrabeLio.Configs.InputIconSo.GetIconSo().spriteAsset;
            if(previousPageText)
                previousPageText.spriteAsset = BrabeLio.Configs.InputIconSo.GetIconSo().spriteAsset;
            if(nextPageText)
                nextPageText.text = SingletonGlobalBehaviour<GameInputController>.Instance.GetActionBindingDisplayText(SingletonGlobalBehaviour<GameInputController>.Instance.PlayerInput.UI.NextPage.name, true);
            if(previousPageText)
                previousPageText.text = SingletonGlobalBehaviour<GameInputController>.Instance.GetActionBindingDisplayText(SingletonGlobalBehaviour<GameInputController>.Instance.PlayerInput.UI.PreviousPage.name, true);
        }
        else
        {
            if (nextPageText)
                nextPageText.gameObject.SetActive(false);
            if (previousPageText)
                previousPageText.gameObject.SetActive(false);
        }
    }
    
    public void OnEntryToggled(ToggleButtonEntry entry)
    {
        // Selecting the current entry again does nothing, so an entry cannot be toggled off this
        // way. The old entry is turned off before the new one turns on.
        if(entry == currentOnEntry)
            return;

        currentOnEntry?.OnToggleOff();

        currentOnEntry = entry;
        currentOnEntry.OnToggleOn();
    }
}
