/*
 * Turns left clicks in the dorm room into named EventManager events and keeps a blackout overlay
 * in step with the dorm's electricity. Update hit-tests the pointer against the screen, sheet and
 * window rects in that order, but not while the screen scene is open or a blocking object is
 * active. Start sets the overlay from the saved electricity flag and subscribes to DormContext
 * electricity changes; OnDestroy removes that subscription. Both paths show the overlay exactly
 * when power is off.
 */
using System.Collections.Generic;
using Basic;
using ResumePlease;
using ResumePlease.DormSystem;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.InputSystem;
using GardeRen.Core.Singletons;

public class DormSceneUIController:SerializedMonoBehaviour
{
    [SerializeField] private GameObject decorationParent;
    
    [Header("交互区域")]
    [SerializeField] private GameObject screenObject;
    [SerializeField] private GameObject sheetObject; 
    [SerializeField] private GameObject windowObject;
    [SerializeField] private GameObject doorObject;
    [Header("点击前提条件")]
    [SerializeField] private GameObject screenScene;
    /// <summary>
    /// If any listed object is active, every hit test fails, whatever the target; null entries are
    /// skipped.
    /// </summary>
    [SerializeField] private List<GameObject> blockingObjects; // 遮挡物列表
    
    [Header("电力显示")]
    [SerializeField] private GameObject blackoutScreen; // 停电画面
    private void Awake()
    {
    }

    private void OnDestroy()
    {
        // 退订电力变化事件
        if (SingletonEntity<DormContext>.HasInstance())
        {
            // The HasInstance check keeps teardown from going through Instance when no DormContext
            // exists.
            SingletonEntity<DormContext>.Instance?.UnSubscribe<Event_Dorm_ElectricityChange>(OnElectricityChanged);
        }
    } 
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Starting RefreshDormDecoration");

        // 订阅电力变化事件
        SingletonEntity<DormContext>.Instance?.Subscribe<Event_Dorm_ElectricityChange>(OnElectricityChanged);

        // 检查当前电力状态
        bool isElectricityOn = DormContext.SaveData.electricity;
        blackoutScreen.SetActive(!isElectricityOn); // 如果电力关闭，启用黑屏
        Debug.Log($"Electricity state: {(isElectricityOn ? "Power ON" : "Power OFF")}");
    }

    // Update is called once per frame
    void Update()
    {
        // While the screen scene is active, room clicks are ignored, so a click on the phone
        // cannot also open the sheet or window.
        if (screenScene != null && screenScene.activeSelf)
        {
            return;
        }

        // 检测左键点击
        if (InputCompat.LeftClickDown())
        {
            Vector2 mousePosition = InputCompat.PointerPos();

            // Only the first matching target is handled, so a point inside both the screen and
            // sheet rects raises only DormOnClickScreen. The door has no hit test here and is
            // raised only when OnClickDoor is called.
            if (IsMouseOverObject(screenObject, mousePosition))
            {
                OnClickScreen();
            }
            else if (IsMouseOverObject(sheetObject, mousePosition))
            {
                OnClickSheet();
            }
            else if (IsMouseOverObject(windowObject, mousePosition))
            {
                OnClickWindow();
            }
        }
    }
    /// <summary>
    /// Returns true only when no blocking object is active, the target exists and has a
    /// RectTransform, and the pointer lies inside that rect.
    /// </summary>
    private bool IsMouseOverObject(GameObject targetObject, Vector2 mousePosition)
    {
        // 按顺序判断遮挡物
        foreach (GameObject blockingObject in blockingObjects)
        {
            if (blockingObject != null && blockingObject.activeSelf)
            {
                return false;
            }
        }

        if (targetObject == null)
        {
            return false;
        }

        RectTransform rectTransform = targetObject.GetComponent<RectTransform>();
        if (rectTransform == null)
        {
            return false;
        }

        // 检查鼠标位置是否在目标对象区域内
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, mousePosition, null, out Vector2 localMousePosition);
        // The conversion above passes a null camera, which suits a Screen Space Overlay canvas.
        // The point is converted into the rect's local space first, so pivot and anchors are taken
        // into account.
        return rectTransform.rect.Contains(localMousePosition);
    }

    // 按钮点击事件
    public void OnClickScreen()
    {
        EventManager.Instance.TriggerEvent("DormOnClickScreen", null);
        Debug.Log($"DormOnClickScreen");
    }

    public void OnClickSheet()
    {
        EventManager.Instance.TriggerEvent("DormOnClickSheet", null);
        Debug.Log($"DormOnClickSheet");
    }

    public void OnClickWindow()
    {
        EventManager.Instance.TriggerEvent("DormOnClickWindow", null);
        Debug.Log($"DormOnClickWindow");
    }

    public void OnClickDoor()
    {
        EventManager.Instance.TriggerEvent("DormOnClickDoor", null);
        Debug.Log($"DormOnClickDoor");
    }
    
    /// <summary>
    /// The id must be present in decorationList. The decoration's localized description is sent
    /// with OnDecorationNotify under the key DecorationNotificationText.
    /// </summary>
    public void PointerClickDecoration(string decorationId)
    {
       var decoration = SingletonEntity<GameConfigManager>.Instance.decorationList.Find(d => d.id == decorationId);
       var decorationNotificationText = decoration.description.Value;
       EventManager.Instance.TriggerEvent("OnDecorationNotify",
           new Dictionary<string, object> { { "DecorationNotificationText", decorationNotificationText } });
    }
    
    // 电力状态变化事件
    private void OnElectricityChanged(Event_Dorm_ElectricityChange evt)
    {
        // Without an assigned overlay, the change is logged and ignored.
        if (blackoutScreen == null)
        {
            Debug.LogError("Blackout screen GameObject is not assigned");
            return;
        }

        // 检查电力状态
        bool isElectricityOn = evt.electricity;
        blackoutScreen.SetActive(!isElectricityOn); // 如果电力关闭，启用黑屏

        Debug.Log($"Electricity state changed: {(isElectricityOn ? "Power ON" : "Power OFF")}");
    }
}
