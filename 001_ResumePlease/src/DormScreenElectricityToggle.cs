/*
 * Shows targetObject while the dorm has no electricity and hides it while power is on. Start
 * applies the saved flag, each later DormContext electricity event updates it, and OnDestroy
 * unsubscribes.
 */
using ResumePlease.DormSystem;
using UnityEngine;
using GardeRen.Core.Singletons;

public class DormScreenElectricityToggle : MonoBehaviour
{
    public GameObject targetObject;

    private void Start()
    {
        // Without a target, the component logs an error and never subscribes, so later power
        // changes are ignored.
        if (targetObject == null)
        {
            Debug.LogError("[DormElectricityObjectToggle] TargetObject 未设置！");
            return;
        }

        // 订阅电力变化事件
        SingletonEntity<DormContext>.Instance?.Subscribe<Event_Dorm_ElectricityChange>(OnElectricityChanged);

        // 初始化目标物体状态
        bool isElectricityOn = DormContext.SaveData.electricity;
        targetObject.SetActive(!isElectricityOn);
    }

    private void OnDestroy()
    {
        SingletonEntity<DormContext>.Instance?.UnSubscribe<Event_Dorm_ElectricityChange>(OnElectricityChanged);
    }

    // 电力状态变化回调
    private void OnElectricityChanged(Event_Dorm_ElectricityChange evt)
    {
        if (targetObject != null)
        {
            // 根据电力状态控制目标物体的显示
            targetObject.SetActive(!evt.electricity);
        }
    }
}
