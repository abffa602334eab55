/*
 * Shows buttonObject while the pointer is over this object or while it is selected, and hides it
 * on exit or deselect. Awake reuses this object's EventTrigger, or adds one, and adds four entries
 * that each call one of two methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Unity.VisualScripting;

public class StartUIButton : MonoBehaviour
{
    public GameObject buttonObject;

    private void Awake()
    {
        var trigger = gameObject.GetOrAddComponent<EventTrigger>();

        // 鼠標懸停時啟用按鈕
        var enter = new EventTrigger.Entry();
        enter.eventID = EventTriggerType.PointerEnter;
        enter.callback.AddListener((data) => { OnPointerEnter(); });
        trigger.triggers.Add(enter);
        
        // 鼠標離開時禁用按鈕
        var exit = new EventTrigger.Entry();
        exit.eventID = EventTriggerType.PointerExit;
        exit.callback.AddListener((data) => { OnPointerExit(); });
        trigger.triggers.Add(exit);
        
        // 按鈕被選中時啟用按鈕
        var select = new EventTrigger.Entry();
        // Select and Deselect reuse the pointer handlers, so keyboard or gamepad focus shows and
        // hides the object just as hovering does; whichever event comes last decides the state.
        select.eventID = EventTriggerType.Select;
        select.callback.AddListener((data) => { OnPointerEnter(); });
        trigger.triggers.Add(select);
        
        // 按鈕被取消選中時禁用按鈕
        var deselect = new EventTrigger.Entry();
        deselect.eventID = EventTriggerType.Deselect;
        deselect.callback.AddListener((data) => { OnPointerExit(); });
        trigger.triggers.Add(deselect);
    }
    
    private void OnPointerEnter()
    {
        buttonObject.SetActive(true);
    }

    private void OnPointerExit()
    {
        buttonObject.SetActive(false);
    }
}
