/*
 * Acts as one button of a ToggleButtonGroup: clicks are forwarded to the group set by Setup, which
 * then calls OnToggleOn or OnToggleOff. Turning on shows the button's pressed sprite and the
 * optional onToggledShow object. Turning off restores the sprite captured at first initialization
 * and hides that object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButtonEntry : MonoBehaviour
{
    [SerializeField] private Button button;
    [SerializeField] private GameObject onToggledShow;
    
    private ToggleButtonGroup parentGroup;
    private Sprite _originalSprite;
    private bool _init;

    private void Awake()
    {
        InitIfNeed();
    }

    /// <summary>
    /// Guarded so that Setup can initialize an entry whose Awake has not run yet, without adding
    /// the click listener twice.
    /// </summary>
    private void InitIfNeed()
    {
        if(_init)
            return;
        _init = true;
        _originalSprite = button.image.sprite;
        button.onClick.AddListener(() =>
        {
            parentGroup.OnEntryToggled(this);
        } );
    }

    public void Setup(ToggleButtonGroup group)
    {
        InitIfNeed();
        parentGroup = group;
    }

    public void OnToggleOn()
    {
        var newSprite = button.spriteState.pressedSprite;
        button.image.sprite = newSprite;
        if(onToggledShow != null)
            onToggledShow.SetActive(true);
    }

    public void OnToggleOff()
    {
        button.image.sprite = _originalSprite;
        if(onToggledShow != null)
            onToggledShow.SetActive(false);
    }
}
