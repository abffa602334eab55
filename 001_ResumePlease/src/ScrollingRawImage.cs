/*
 * Scrolls the RawImage texture by shifting a cached copy of its uvRect by scrollSpeed times frame
 * time each Update and writing it back, leaving the rect size unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class ScrollingRawImage : MonoBehaviour
{
    public Vector2 scrollSpeed = new Vector2(0.1f, 0f); 

    private RawImage rawImage;
    private Rect uvRect;

    void Start()
    {
        rawImage = GetComponent<RawImage>();
        uvRect = rawImage.uvRect;
    }

    void Update()
    {
        uvRect.x += scrollSpeed.x * Time.deltaTime;
        uvRect.y += scrollSpeed.y * Time.deltaTime;
        rawImage.uvRect = uvRect;
    }
}
