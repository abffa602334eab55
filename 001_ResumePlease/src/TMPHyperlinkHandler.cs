/*
 * Handles clicks on TextMeshPro link tags by finding the link under the pointer and opening its ID
 * as a URL when the ID starts with "http".
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(TextMeshProUGUI))]
public class TMPHyperlinkHandler : MonoBehaviour, IPointerClickHandler
{
    private TextMeshProUGUI _text;
    private Canvas _canvas;

    void Awake()
    {
        _text = GetComponent<TextMeshProUGUI>();
        _canvas = GetComponentInParent<Canvas>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Camera cam = null;
        // Screen-space overlay canvases need a null camera for the hit test. Other render modes
        // use the canvas camera.
        if (_canvas != null && _canvas.renderMode != RenderMode.ScreenSpaceOverlay)
        {
            cam = _canvas.worldCamera;
        }

        int linkIndex = TMP_TextUtilities.FindIntersectingLink(_text, eventData.position, cam);
        // A return of -1 means the click hit no link.
        if (linkIndex == -1)
            return;

        TMP_LinkInfo linkInfo = _text.textInfo.linkInfo[linkIndex];
        string linkId = linkInfo.GetLinkID();

        Debug.Log("Clicked link: " + linkId);
        HandleLink(linkId);
    }

    private void HandleLink(string linkId)
    {
        // IDs that do not start with "http" are only logged above and otherwise ignored.
        if (linkId.StartsWith("http"))
        {
            Application.OpenURL(linkId);
            return;
        }
    }
}
