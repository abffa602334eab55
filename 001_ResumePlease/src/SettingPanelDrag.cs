/*
 * Lets the pointer drag a UI panel while keeping the grab offset, so the panel does not jump to
 * the pointer. If limitRect is set, the panel's pivot position is clamped inside its world bounds.
 * Awake picks the conversion camera, OnPointerDown stores the offset and OnDrag applies it, so
 * OnDrag relies on a prior press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SettingPanelDrag : MonoBehaviour, IPointerDownHandler, IDragHandler
{
    private RectTransform rectTransform;
    private Canvas canvas;
    private Vector3 offset;
    private Camera uiCamera;

    [SerializeField] private RectTransform limitRect;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();

        // 配置UI相机（支持三种Canvas模式）
        if (canvas != null)
        {
            // Overlay canvases convert without a camera, and other modes use the canvas world
            // camera, which can be unassigned.
            uiCamera = canvas.renderMode == RenderMode.ScreenSpaceOverlay
                ? null
                : canvas.worldCamera;
        }
        else
        {
            Debug.LogError("Canvas not found in parent hierarchy.");
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // 验证相机配置
        if (uiCamera == null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
        {
            Debug.LogError("UI Camera is not set for non-ScreenSpaceOverlay mode.");
            return;
        }

        // 计算按下瞬间拖拽点与面板中心的世界坐标偏移
        RectTransformUtility.ScreenPointToWorldPointInRectangle(
            rectTransform,
            eventData.position,
            uiCamera,
            out Vector3 worldPoint
        );
        // Example: pivot (100, 50) grabbed at (120, 40) gives an offset of (-20, 10); dragging the
        // pointer to (200, 100) puts the pivot at (180, 110).
        offset = rectTransform.position - worldPoint;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // 验证相机配置
        if (uiCamera == null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
        {
            return;
        }

        // 将当前屏幕坐标转换为世界坐标（保留Z轴数据）
        if (!RectTransformUtility.ScreenPointToWorldPointInRectangle(
            rectTransform,
            eventData.position,
            uiCamera,
            out Vector3 worldPoint))
        {
            // If the pointer cannot be mapped onto the panel's plane, the panel stays where it is.
            return;
        }

        // 应用偏移量实现拖拽
        Vector3 targetWorldPos = worldPoint + offset;

        // 限制面板中心必须始终在 limitRect 内
        if (limitRect != null)
        {
            targetWorldPos = ClampCenterToLimitRect(targetWorldPos);
        }

        rectTransform.position = targetWorldPos;
    }
    /// <summary>
    /// This reused array avoids allocating one on every drag event.
    /// </summary>
    private readonly Vector3[] _limitCornersCache = new Vector3[4];

    /// <summary>
    /// 将面板中心点限制在 limitRect 的世界空间 AABB 内。
    /// </summary>
    private Vector3 ClampCenterToLimitRect(Vector3 targetWorldPos)
    {
        limitRect.GetWorldCorners(_limitCornersCache); // [0]=左下 [1]=左上 [2]=右上 [3]=右下

        float minX = _limitCornersCache[0].x;
        float maxX = _limitCornersCache[2].x;
        float minY = _limitCornersCache[0].y;
        float maxY = _limitCornersCache[2].y;

        // Only x and y are clamped; for example, bounds of 0 to 1000 turn an x of 1200 into 1000,
        // and z is left as is.
        return new Vector3(
            Mathf.Clamp(targetWorldPos.x, minX, maxX),
            Mathf.Clamp(targetWorldPos.y, minY, maxY),
            targetWorldPos.z
        );
    }
}
