using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Visualises a Scrollbar by tracking its handle's world position onto a visualisation dot.
/// Intended to be attached to the same GameObject that holds the Scrollbar component.
/// </summary>
public class ScrollbarVisualiser : MonoBehaviour
{
    [SerializeField] private Scrollbar scrollbar;
    [SerializeField] private RectTransform trackRect;
    [SerializeField] private RectTransform handleRect;
    [SerializeField] private RectTransform dotRect;

    private void Awake()
    {
        if (scrollbar == null)
        {
            scrollbar = GetComponent<Scrollbar>();
        }

        // Runs once in Awake, but layout sizes may not be final yet, so OnEnable and LateUpdate
        // refresh it again.
        RefreshDotPosition();
    }

    private void OnEnable()
    {
        RefreshDotPosition();
    }

    private void LateUpdate()
    {
        // Runs every frame so the dot stays in sync as the handle moves.
        RefreshDotPosition();
    }

    private void OnRectTransformDimensionsChange()
    {
        RefreshDotPosition();
    }

    /// <summary>
    /// Clamps the dot to the track's local space on the scrollbar's axis.
    /// </summary>
    public void RefreshDotPosition()
    {
        // Any unassigned reference makes the method a silent no-op each frame.
        if (scrollbar == null || trackRect == null || handleRect == null || dotRect == null) { return; }

        // Ensure the dot lives inside track local space so parenting does not cause drift.
        if (dotRect.parent != trackRect)
        {
            // worldPositionStays false keeps the dot's local values rather than its world
            // position, so the centred anchors below define where it sits.
            dotRect.SetParent(trackRect, false);
        }

        // Centre anchors and pivot make anchoredPosition measured from the track centre, matching
        // the ±half-width clamp range.
        dotRect.anchorMin = new Vector2(0.5f, 0.5f);
        dotRect.anchorMax = new Vector2(0.5f, 0.5f);
        dotRect.pivot = new Vector2(0.5f, 0.5f);

        Vector3 handleWorldCenter = handleRect.TransformPoint(handleRect.rect.center);
        // The handle centre is converted into track local space so it can be compared with track
        // rect bounds regardless of scale or nesting.
        Vector3 handleLocalPoint = trackRect.InverseTransformPoint(handleWorldCenter);

        Vector2 anchoredPosition = dotRect.anchoredPosition;

        switch (scrollbar.direction)
        {
            case Scrollbar.Direction.LeftToRight:
            case Scrollbar.Direction.RightToLeft:
                // Horizontal axis follows the handle; vertical stays centred.
                float minX = -trackRect.rect.width * 0.5f + dotRect.rect.width * 0.5f;
                float maxX = trackRect.rect.width * 0.5f - dotRect.rect.width * 0.5f;
                float clampedX = Mathf.Clamp(handleLocalPoint.x, minX, maxX);
                anchoredPosition = new Vector2(clampedX, 0f);
                break;

            case Scrollbar.Direction.BottomToTop:
            case Scrollbar.Direction.TopToBottom:
                // Vertical axis follows the handle; horizontal stays centred.
                float minY = -trackRect.rect.height * 0.5f + dotRect.rect.height * 0.5f;
                float maxY = trackRect.rect.height * 0.5f - dotRect.rect.height * 0.5f;
                float clampedY = Mathf.Clamp(handleLocalPoint.y, minY, maxY);
                anchoredPosition = new Vector2(0f, clampedY);
                break;
        }

        dotRect.anchoredPosition = anchoredPosition;
    }
}
