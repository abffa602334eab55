using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Dragging is limited to the parent rect. Dropping within snapThreshold of the laid-out position
/// locks the piece permanently.
/// </summary>
public class PuzzlePieceDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private RectTransform rectTransform;
    private CanvasGroup canvasGroup;
    private Canvas canvas;

    public Vector2 correctPosition;
    public float snapThreshold = 30f; // Pixels; adjust as needed
    public bool isLocked = false; // Track placed/locked status

    private Vector2 initialPosition; // Store initial random position

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        // Awake always adds a new CanvasGroup, so one already placed on the prefab is not the one
        // that gets changed.
        canvasGroup = gameObject.AddComponent<CanvasGroup>();
        canvas = GetComponentInParent<Canvas>();
        if (canvas == null)
        {
            Debug.LogError("PuzzlePieceDragHandler: Put it under CANVAS}");
        }
    }

    void Start()
    {
        // Store the layout position as the correct position
        correctPosition = rectTransform.anchoredPosition;

        // Get parent RectTransform to define movement bounds
        RectTransform parentRect = transform.parent as RectTransform;
        if (parentRect != null)
        {
            // Get the size of the parent panel (e.g., CenterPanel, 1623x500)
            Vector2 parentSize = parentRect.rect.size;

            // Get the size of the puzzle piece (e.g., Puzzle_1, 132x160)
            Vector2 pieceSize = rectTransform.sizeDelta;

            // Calculate movement range (half pieceSize to account for centered anchors)
            float minX = -parentSize.x / 2 + pieceSize.x / 2;
            float maxX = parentSize.x / 2 - pieceSize.x / 2;
            float minY = -parentSize.y / 2 + pieceSize.y / 2;
            float maxY = parentSize.y / 2 - pieceSize.y / 2;

            // Generate random initial position within parent bounds
            float randomX = Random.Range(minX, maxX);
            float randomY = Random.Range(minY, maxY);
            initialPosition = new Vector2(randomX, randomY);
            rectTransform.anchoredPosition = initialPosition;

            // Debug log to verify positions
            Debug.Log(string.Format("{0} Initial Position: {1}, Correct Position: {2}" , gameObject.name , initialPosition , correctPosition));
        }
        else
        {
            Debug.LogWarning(gameObject.name + ": No parent RectTransform found.");
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isLocked)
            return; // Can't drag if already placed
        canvasGroup.alpha = 0.7f; // Optional: make it transparent during drag
        canvasGroup.blocksRaycasts = false; // Allow clicks to go through
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isLocked)
            return;
        // Move the piece with mouse
        Vector2 newPosition = rectTransform.anchoredPosition + eventData.delta / canvas.scaleFactor;

        // Get parent RectTransform
        RectTransform parentRect = transform.parent as RectTransform;
        if (parentRect != null)
        {
            // Calculate bounds
            Vector2 pieceSize = rectTransform.sizeDelta;
            Vector2 parentSize = parentRect.rect.size;
            float minX = -parentSize.x / 2 + pieceSize.x / 2;
            float maxX = parentSize.x / 2 - pieceSize.x / 2;
            float minY = -parentSize.y / 2 + pieceSize.y / 2;
            float maxY = parentSize.y / 2 - pieceSize.y / 2;

            // Clamp position within parent bounds
            newPosition.x = Mathf.Clamp(newPosition.x, minX, maxX);
            newPosition.y = Mathf.Clamp(newPosition.y, minY, maxY);
        }

        // Apply clamped position
        rectTransform.anchoredPosition = newPosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isLocked)
            return;
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;

        // Check if close enough to the correct position
        float distance = Vector2.Distance(rectTransform.anchoredPosition, correctPosition);
        Debug.Log(string.Format("{0} Current Distance: {1}, Threshold: {2}" , gameObject.name , distance , snapThreshold));
        if (distance <= snapThreshold)
        {
            rectTransform.anchoredPosition = correctPosition; // Snap it
            isLocked = true; // Mark as placed
            Debug.Log(" " + gameObject.name + " Locked");

            // Set as first sibling to render beneath siblings (e.g., board lines)
            rectTransform.SetAsFirstSibling();

            // Disable raycast to make it non-interactive
            Image image = GetComponent<Image>();
            if (image != null)
            {
                image.raycastTarget = false;
                Debug.Log(gameObject.name + " Raycast Blocked");
            }

            // Check if all pieces are placed
            PuzzleManager.Instance.CheckAllPiecesPlaced();
        }
    }
}
