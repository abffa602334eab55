/*
 * Window view that deactivates itself in Awake. A click sets movingObject's x to 0, keeps its y,
 * then raises DormChangeFromWindowToScene.
 */
using Basic;
using ResumePlease.DormSystem;
using UnityEngine;
using GardeRen.Core.Singletons;

public class DormWindowUIController : MonoBehaviour
{
    [SerializeField] private RectTransform movingObject; // 用于移动的 UI 对象

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    public void OnClickWindow()
    {
        // 将其位置设置为屏幕外
        if (movingObject != null)
        {
            Vector2 hiddenPosition = new Vector2(0f, movingObject.anchoredPosition.y); // 屏幕右侧外
            movingObject.anchoredPosition = hiddenPosition; // 设置到隐藏位置
        }

        // 触发事件，通知窗口已经隐藏
        EventManager.Instance.TriggerEvent("DormChangeFromWindowToScene", null);
    }
}
