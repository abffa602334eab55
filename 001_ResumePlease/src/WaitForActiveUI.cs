/*
 * Fires onTargetUIActive once, delay seconds after targetUI is first found active in the
 * hierarchy. Until then, Check runs through a repeating timer every 0.1 seconds. It returns early
 * if needCheckDay is set and the saved day is not checkDay, or if a trigger is assigned and has
 * not completed.
 */
using System.Collections;
using ResumePlease;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;
using GardeRen.Utils;
using BrabeLio;
using BrabeLio.Configs;

public class WaitForActiveUI : GameUIComponentBhv
{
    [SerializeField] private int checkDay = 29;
    [SerializeField] private bool needCheckDay;
    public UTriggerSo trigger;
    public GameObject targetUI;
    public float delay = 0.25f;
    public UnityEvent onTargetUIActive;

    private bool completed;

    private const float CHECK_INTERVAL = 0.1f;
    private GameTimer checkTimer;

    public override void OnCmpAwake()
    {
        base.OnCmpAwake();

        checkTimer = new GameTimer(CHECK_INTERVAL, false);
    }

    public override void OnCmpUpdate()
    {
        base.OnCmpUpdate();

        if(completed)
            return;
        
        checkTimer.UpdateAsRepeat(Time.deltaTime, Check);
    }

    private void Check()
    {
        if(needCheckDay && GameSaveManager.Instance.GameData.currentDay != checkDay)
            return;
        
        if(trigger != null && !UTriggerManager.Instance.WasCompleted(trigger.config))
            return;

        if (targetUI.activeInHierarchy)
        {
            StartCoroutine(DelayActive());
            // Set right after the coroutine starts, so OnCmpUpdate stops polling and the event is
            // not scheduled again.
            completed = true;
        }
    }

    private IEnumerator DelayActive()
    {
        yield return new WaitForSeconds(delay);
        onTargetUIActive?.Invoke();
    }
}
