/*
 * Forces an immediate canvas update whenever a conversation line is played, for as long as this
 * component is enabled.
 */
using ResumePlease.Interview;
using UnityEngine;

public class CanvasForceUpdate : MonoBehaviour
{
    public void Start()
    {
        
    }

    /// <summary>
    /// With no manager at enable time, nothing is subscribed until the component is enabled again.
    /// </summary>
    void OnEnable()
    {
        // 监听对话行事件（仅在需要时）
        if (ConversationManager.HasInstance)
        {
            ConversationManager.Instance.Subscribe<Event_PlayConversationLine>(PlayConversationLine);
        }
        
    }

    void OnDisable()
    {
        if (ConversationManager.HasInstance)
        {
            ConversationManager.Instance.UnSubscribe<Event_PlayConversationLine>(PlayConversationLine);
        }
    }

    void PlayConversationLine(Event_PlayConversationLine evenInstance)
    {
        // 强制立即更新布局
        Canvas.ForceUpdateCanvases();
    }
}
