/*
 * Turns pointer hover into selection: Awake adds a PointerEnter entry to the object's
 * EventTrigger, creating the trigger if absent. The entry's callback makes this object the
 * EventSystem's selected object.
 */
using UnityEngine.EventSystems;
using Unity.VisualScripting;
using UnityEngine;

public class HoverSelectUI : MonoBehaviour
{
    private void Awake()
    {
        // 添加事件触发器
        EventTrigger trigger = gameObject.GetOrAddComponent<EventTrigger>();
        
        // 创建鼠标进入事件条目
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;
        
        // 添加事件回调
        entry.callback.AddListener((data) =>
        {
            // 当鼠标进入时，将当前对象设为选中状态
            EventSystem.current.SetSelectedGameObject(gameObject);
        });
        
        // 将条目添加到触发器
        trigger.triggers.Add(entry);
    }
}
