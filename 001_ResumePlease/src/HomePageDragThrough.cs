/*
 * Lets a button or other element inside a ScrollRect pass drags and scroll-wheel input on to that
 * ScrollRect, so the list scrolls even when the pointer starts on a child. While a drag is in
 * progress, the cached Button is made non-interactable. On release, the press target is cleared so
 * the drag does not end in a click. The button is re-enabled one frame after the drag ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomePageDragThrough : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IBeginDragHandler,  UnityEngine.EventSystems.IDragHandler,  UnityEngine.EventSystems.IEndDragHandler, 
        UnityEngine.EventSystems.IPointerUpHandler, 
        UnityEngine.EventSystems.IScrollHandler // 添加滚动接口
{
    private ScrollRect scrollRect;  // 缓存父 ScrollRect
    private Button button;          // 缓存当前 Button（可选）
    private bool isDragging;       // 标记是否处于拖动状态

    void Start()
    {
        // 获取父对象的 ScrollRect
        scrollRect = GetComponentInParent<ScrollRect>();
        if (scrollRect == null)
        {
            Debug.LogWarning("UIElementPassThrough: No ScrollRect found in parent hierarchy!");
        }

        // 尝试获取 Button 组件
        button = GetComponent<Button>();
    }

    // 按下时开始检测
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Each press starts as a possible click. Only OnBeginDrag, and only when a ScrollRect
        // exists, marks it as a drag.
        isDragging = false;
    }

    // 开始拖动时触发
    public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (scrollRect != null)
        {
            isDragging = true;
            scrollRect.OnBeginDrag(eventData);
            if (button != null)
            {
                button.interactable = false;
            }
        }
    }

    // 拖动过程中触发
    public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (scrollRect != null)
        {
            scrollRect.OnDrag(eventData);
        }
    }

    // 拖动结束时触发
    public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (scrollRect != null)
        {
            scrollRect.OnEndDrag(eventData);
        }
        
        // 结束拖动后恢复按钮状态
        if (button != null)
        {
            StartCoroutine(EnableButtonAfterFrame());
        }
    }

    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // 拖动后强制重置点击状态
        if (isDragging)
        {
            // The input module checks pointerPress after OnPointerUp to decide whether to send a
            // click, so clearing it here drops the click for a release that ends a drag.
            eventData.pointerPress = null; 
        }
    }

    private System.Collections.IEnumerator EnableButtonAfterFrame()
    {
        // Waiting one frame keeps the button non-interactable through the release that finished
        // the drag.
        yield return null;
        if (button != null)
        {
            button.interactable = true;
        }
    }
    // 穿透滚动事件关键实现
    public void OnScroll(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // 将滚动事件转发到父 ScrollRect
        if (scrollRect != null)
        {
            scrollRect.OnScroll(eventData);
        }
    }
}
