/*
 * Scrolls the assigned view to its bottom after forcing a canvas update, so newly added content is
 * counted.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConversationUpdate : MonoBehaviour
{
    public ScrollRect scrollRect; // 引用滚动视图

    // 立即刷新并滚动到底部
    public void ScrollToBottom()
    {
        Canvas.ForceUpdateCanvases(); // 强制刷新Canvas
        scrollRect.verticalNormalizedPosition = 0f; // 滚动到底部
    }
  
}
