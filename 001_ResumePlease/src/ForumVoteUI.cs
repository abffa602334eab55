/*
 * Raises a RectTransform by hoverOffsetY while the pointer hovers. It returns it to the position
 * saved on enable on exit, press, release or disable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ForumVoteUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    public RectTransform target;
    public float hoverOffsetY = 3f;
    private Vector2 _basePos;
    private bool _hasBase;

    void Awake()
    {
        if (target == null)
            target = GetComponent<RectTransform>();
    }

    void OnEnable()
    {
        if (target != null)
        {
            // The base position is taken again on each enable. Enter adds the offset to this base,
            // not to the current position, so repeated enters do not stack.
            _basePos = target.anchoredPosition;
            _hasBase = true;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!_hasBase || target == null) return;
        target.anchoredPosition = _basePos + new Vector2(0f, hoverOffsetY);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ResetPos();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        ResetPos();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        ResetPos();
    }

    void OnDisable()
    {
        ResetPos();
    }

    void ResetPos()
    {
        if (_hasBase && target != null)
            target.anchoredPosition = _basePos;
    }
}
