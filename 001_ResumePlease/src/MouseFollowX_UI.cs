using UnityEngine;

/// <summary>
/// Slides targetObject sideways while the pointer is in the left or right trigger band, staying
/// within minX to maxX.
/// </summary>
public class MouseFollowX_UI : MonoBehaviour
{
    [Header("UI Movement Constraints")]
    [SerializeField] private RectTransform canvasRect; // Reference to the Canvas
    [SerializeField] private RectTransform targetObject; // UI element to move
    [SerializeField] private float minX = -95f; // Minimum X boundary
    [SerializeField] private float maxX = 95f; // Maximum X boundary
    [SerializeField] private float moveSpeed = 40f; // Movement speed
    /// <summary>
    /// triggerZoneWidth is in screen pixels, while minX and maxX are anchored canvas units.
    /// </summary>
    [SerializeField] private float triggerZoneWidth = 400f; // Trigger zone at both ends

    private float screenCenterX; // Screen center X coordinate
    private float startY; // Fixed Y coordinate
    private int moveDirection = 0; // Movement direction: 1 = right, -1 = left, 0 = stop

    void Start()
    {
        // Calculate screen center
        screenCenterX = Screen.width / 2f;
        startY = targetObject.anchoredPosition.y;
    }

    void Update()
    {
        // Get the current mouse position
        float mouseX = InputCompat.PointerPos().x;

        // Check movement conditions
        if (mouseX < triggerZoneWidth)
        {
            // At 1920 px wide and a 400 px band, x below 400 moves right and x above 1520 moves
            // left. Between them the last direction holds until a bound is hit. On screens
            // narrower than two bands, the left test wins.
            moveDirection = 1; // Move right
        }
        else if (mouseX > (Screen.width - triggerZoneWidth))
        {
            moveDirection = -1; // Move left
        }

        // Update target position
        if (moveDirection != 0)
        {
            // moveSpeed is in units per second. At 60 fps, 40 gives about 0.67 units per frame, so
            // crossing 190 units takes about 4.75 s.
            float newXPosition = targetObject.anchoredPosition.x + moveDirection * moveSpeed * Time.deltaTime;

            // Clamp position to the defined range
            newXPosition = Mathf.Clamp(newXPosition, minX, maxX);

            if ((moveDirection == 1 && newXPosition >= maxX) || (moveDirection == -1 && newXPosition <= minX))
            {
                // Stops writing the position at the bound. Staying in the band restarts movement,
                // which clamps at once.
                moveDirection = 0; // Stop moving when the boundary is reached
            }
            

            // Apply position update
            targetObject.anchoredPosition = new Vector2(newXPosition, startY);
        }
    }
}
