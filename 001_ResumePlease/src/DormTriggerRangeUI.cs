/*
 * Turns triggerRange into a hover-and-click area. Entering shows the texture, leaving or clicking
 * hides it, and each case also raises its event for listeners.
 */
using DG.Tweening;
using System;
using ResumePlease;
using UnityEngine;
using UnityEngine.EventSystems;
using GardeRen;


public class DormTriggerRangeUI : GameUIComponentBhv
{
    public GameObject triggerRange;
    public GameObject texture;
    public event Action onClick;
    public event Action onEnter;
    public event Action onExit;

    public override void OnCmpAwake()
    {
        base.OnCmpAwake();
        // The EventTrigger is added at runtime, so triggerRange needs no trigger of its own in the
        // scene.
        EventTrigger eventTrigger = triggerRange.AddComponent<EventTrigger>();
        EventTrigger.Entry clickEntry = new EventTrigger.Entry();
        clickEntry.eventID = EventTriggerType.PointerClick;
        clickEntry.callback.AddListener((data) => { OnClick(); });

        EventTrigger.Entry enterEntry = new EventTrigger.Entry();
        enterEntry.eventID = EventTriggerType.PointerEnter;
        enterEntry.callback.AddListener((data) => { OnEnter(); });

        EventTrigger.Entry exitEntry = new EventTrigger.Entry();
        exitEntry.eventID = EventTriggerType.PointerExit;
        exitEntry.callback.AddListener((data) => { OnExit(); });

        eventTrigger.triggers.Add(clickEntry);
        eventTrigger.triggers.Add(enterEntry);
        eventTrigger.triggers.Add(exitEntry);
    }

    public override void OnCmpEnable()
    {
        base.OnCmpEnable();
    }

    void OnExit()
    {
        texture.SetActive(false);
        onExit?.Invoke();
    }

    void OnEnter()
    {
        texture.SetActive(true);
        onEnter?.Invoke();
    }

    void OnClick()
    {
        // The texture is hidden before listeners run, so after a click the highlight stays off
        // even while the pointer is still inside.
        texture.SetActive(false);
        onClick?.Invoke();

    }
}
