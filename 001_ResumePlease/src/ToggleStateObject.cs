using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 將 UI Toggle 的「懸停 / 按下 / 選中」互動狀態映射到任意場景物件。
/// 與 Toggle.onValueChanged（勾選狀態，即 isOn）正交，互不干擾。
/// </summary>
/// <remarks>
/// 滑鼠 / 觸控透過 PointerEnter / PointerExit / PointerDown / PointerUp，
/// 鍵盤 / 手把導航透過 OnSelect / OnDeselect。
///
/// 顯示條件採 OR：
///   React = isPointerInside || isPressed || (isSelected && showSelectedState)
///   targetObject.active = toggle.IsInteractable() && React
///
/// 本 GameObject 停用時一律關閉目標物件。
/// </remarks>
[RequireComponent(typeof(Toggle))]
public sealed class ToggleStateObject : MonoBehaviour
    , IPointerEnterHandler
    , IPointerExitHandler
    , IPointerDownHandler
    , IPointerUpHandler
    , ISelectHandler
    , IDeselectHandler
{
    /// <summary>
    /// 依上述條件切換顯隱的視覺根物件。
    /// </summary>
    [SerializeField]
    private GameObject targetObject;

    /// <summary>
    /// Cached in Awake; RefreshTarget treats a missing Toggle as not interactable, so the target
    /// stays hidden.
    /// </summary>
    private Toggle toggle;

    private bool isPointerInside;
    private bool isPressed;
    private bool isSelected;

    /// <summary>
    /// 區分「滑鼠接管後由指標狀態主導」與「鍵盤 / 手把導航時
    /// 透過 OnSelect 升起的選中態」。滑鼠左鍵按壓時清除本旗標，
    /// 轉由指標狀態主導；OnSelect 時恢復，使鍵盤導航仍保有選中高亮。
    /// </summary>
    private bool showSelectedState;

    private void Awake()
    {
        toggle = GetComponent<Toggle>();
    }

    private void OnEnable()
    {
        // Pointer and press state are reset on enable because exit and up events sent while
        // disabled never arrive, and stale flags would keep the highlight stuck on.
        isPointerInside = false;
        isPressed = false;
        //重要：必須在啟動時同步先前已存在的選中態，否則鍵盤導航高亮會遺失。
        isSelected = EventSystem.current != null
                     && EventSystem.current.currentSelectedGameObject == gameObject;
        // A selection that already existed counts as keyboard-driven, so it is shown right away.
        showSelectedState = isSelected;
        RefreshTarget();
    }

    private void OnDisable()
    {
        if (targetObject != null) { 
            targetObject.SetActive(false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isPointerInside = true;
        RefreshTarget();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isPointerInside = false;
        RefreshTarget();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Right and middle buttons are ignored, so they neither press the toggle nor hide the
        // selected highlight.
        if (eventData.button != PointerEventData.InputButton.Left) { return; }
        //滑鼠左鍵按下時撤銷選中態的顯示，轉由指標狀態主導。
        showSelectedState = false;
        isPressed = true;
        RefreshTarget();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left) { return; }
        
        // Releasing does not restore showSelectedState; after a mouse click the highlight stays
        // off until the next OnSelect, even while still selected.
        isPressed = false;
        RefreshTarget();
    }

    public void OnSelect(BaseEventData eventData)
    {
        isSelected = true;
        showSelectedState = true;
        RefreshTarget();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        isSelected = false;
        // Both flags are cleared so a later OnSelect is the only way the selected highlight comes
        // back.
        showSelectedState = false;
        RefreshTarget();
    }

    /// <summary>
    /// 依 OR 條件與 Toggle 是否可互動決定目標物件的啟用狀態。
    /// 僅在值改變時才呼叫 SetActive。
    /// </summary>
    private void RefreshTarget()
    {
        if (targetObject == null) { return; }

        bool React = isPointerInside || isPressed || (isSelected && showSelectedState);
        // Non-interactable toggles never show the target, even while hovered or selected.
        bool active = toggle != null && toggle.IsInteractable() && React;
        // Skipping redundant SetActive calls avoids OnEnable and OnDisable churn on the target
        // every event.
        if (targetObject.activeSelf != active)
        {
            targetObject.SetActive(active);
        }
    }
}
