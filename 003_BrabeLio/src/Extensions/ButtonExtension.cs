/*
 * Adds a helper that simulates a left mouse click on a UI Button by sending, through the current
 * EventSystem, the sequence of events a real click would produce.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrabeLio.Extensions
{
    public static class ButtonExtension
    {
        /// <summary>
        /// 手动触发按钮的点击
        /// </summary>
        /// <param name="button">要触发的按钮</param>
        public static void ManuallyClick(this Button button)
        {
            // A null button returns silently, whereas a missing EventSystem below is logged as an
            // error.
            if (button == null)
                return;

            // 模拟一个完整的鼠标点击流程
            var eventSystem = EventSystem.current;
            if (eventSystem == null)
            {
                Debug.LogError("ManuallyClick failed: EventSystem.current is null");
                return;
            }

            // 创建一个PointerEventData
            var pointerData = new PointerEventData(eventSystem)
            {
                button = PointerEventData.InputButton.Left,
                clickCount = 1,
            };

            // 先发送UI选择事件
            eventSystem.SetSelectedGameObject(button.gameObject);


            // 触发指针按下
            ExecuteEvents.Execute(button.gameObject, pointerData, ExecuteEvents.pointerDownHandler);

            // 触发指针抬起
            ExecuteEvents.Execute(button.gameObject, pointerData, ExecuteEvents.pointerUpHandler);

            // 触发点击
            ExecuteEvents.Execute(button.gameObject, pointerData, ExecuteEvents.pointerClickHandler);

            // 对于Unity UI，有时候还需要触发Submit事件
            BaseEventData submitEvent = new BaseEventData(EventSystem.current);
            // The submit event carries only the event system, no pointer data.
            ExecuteEvents.Execute(button.gameObject, submitEvent, ExecuteEvents.submitHandler);
        }

    }
}
