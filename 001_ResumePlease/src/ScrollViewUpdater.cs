/*
 * Forces the content layout to rebuild and the canvases to update, then scrolls to the top, on
 * Start and on each UpdateScroll call.
 */
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

public class ScrollViewUpdater : MonoBehaviour
{
    public ScrollRect scrollRect;
    public RectTransform contentRect;

    void Start()
    {
        UpdateScroll(); // 初始化捲動位置
    }

    public void UpdateScroll()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(contentRect);
        Canvas.ForceUpdateCanvases();
        scrollRect.verticalNormalizedPosition = 1f; // 滾動到頂部
    }
}
