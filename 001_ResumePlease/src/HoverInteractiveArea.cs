/*
 * Shows the tooltip for whichever configured zone rect the pointer is over, after that zone's show
 * delay. The tooltip is hidden only once the pointer has been away for the zone's buffer time and
 * is farther than mouseDistanceThreshold from it. Pointer enter and move events on this object run
 * CheckHover, which finds the first zone containing the point. currentZone, isMouseInTooltip and
 * the two coroutine handles are shared by every zone, so only one tooltip is pending or shown at a
 * time. Start gives each tooltip an EventTrigger: entering a tooltip pauses hiding, and leaving it
 * restarts the buffer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.Serialization;

public class HoverInteractiveArea : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerMoveHandler
{
    [Header("区域配置")]
    public HoverZone[] hoverZones;
    
    // 新增状态标记
    private bool isMouseInTooltip = false;
    private Coroutine showRoutine;
    private Coroutine hideRoutine;

    [Header("高级设置")]
    public bool disableClickThrough = true;
    /// <summary>
    /// Pointer-to-tooltip distance above which a pending hide goes through; when the pointer is
    /// nearer, the hide is retried after another buffer wait.
    /// </summary>
    public float mouseDistanceThreshold = 100f;
    /// <summary>
    /// Index into hoverZones of the zone whose tooltip is pending or shown; -1 means none.
    /// </summary>
    private int currentZone = -1;
    
    public event Action onPointerEnter;
    public event Action onPointerExit;
    
    void Start()
    {
        InitializeTooltips();
        SetupTooltipEvents();
        
    }
    
    //关于启用与禁用组件的相关事件中断的情况
    private void OnDisable()
    {
        //当组件禁用的时候会执行的事件
        CancelShow();
    }

    void InitializeTooltips()
    {
        foreach (var zone in hoverZones)
        {
            if (zone.tooltipWindow != null)
            {
                zone.tooltipWindow.SetActive(false);
                
                if (disableClickThrough)
                {
                    // A nearly transparent raycast target, so the tooltip catches pointer events
                    // (and its EventTrigger gets them) and doesn't pass clicks through.
                    // A tooltip that already has a Graphic takes no second one: its own is the target.
                    Graphic blocker = zone.tooltipWindow.GetComponent<Graphic>();
                    if (blocker == null)
                    {
                        blocker = zone.tooltipWindow.AddComponent<Image>();
                        blocker.color = new Color(0, 0, 0, 0.01f);
                    }
                    blocker.raycastTarget = true;
                }
            }
        }
    }

    void SetupTooltipEvents()
    {
        foreach (var zone in hoverZones)
        {
            if (zone.tooltipWindow != null)
            {
                // The exit lambda captures its own zone, so leaving a tooltip waits that zone's
                // bufferTime.
                var trigger = zone.tooltipWindow.AddComponent<EventTrigger>();
                
                // 鼠标进入Tooltip
                var enterEntry = new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
                enterEntry.callback.AddListener((data) => {
                    isMouseInTooltip = true;
                    CancelHide();
                });
                trigger.triggers.Add(enterEntry);

                // 鼠标离开Tooltip
                var exitEntry = new EventTrigger.Entry { eventID = EventTriggerType.PointerExit };
                exitEntry.callback.AddListener((data) => {
                    isMouseInTooltip = false;
                    TryStartHideCoroutine(zone.bufferTime);
                });
                trigger.triggers.Add(exitEntry);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        CheckHover(eventData.position);
        onPointerEnter?.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving this object while over a tooltip starts no hide here; the tooltip's own exit
        // event starts it later.
        if (!isMouseInTooltip && currentZone != -1)
        {
            TryStartHideCoroutine(hoverZones[currentZone].bufferTime);
        }
        onPointerExit?.Invoke();
    }

    void TryStartHideCoroutine(float delay)
    {
        CancelHide();
        hideRoutine = StartCoroutine(HideAfterDelay(delay));
    }


    public void OnPointerMove(PointerEventData eventData)
    {
        CheckHover(eventData.position);
    }

    private void CheckHover(Vector2 screenPos)
    {
        // While the pointer is over a tooltip, zones are ignored, so passing through a tooltip
        // that overlaps another zone does not switch zones.
        if (isMouseInTooltip) return;

        for (int i = 0; i < hoverZones.Length; i++)
        {
            // A null camera tests the rect as screen-space overlay UI. Zones are checked in array
            // order and the first hit wins, so where zones overlap the lower index is chosen.
            if (RectTransformUtility.RectangleContainsScreenPoint(
                hoverZones[i].zoneRect, 
                screenPos, 
                null))
            {
                if (currentZone != i)
                {
                    StartHover(i);
                }
                else
                {
                    // Back in the current zone before the buffer ends: the pending hide is dropped.
                    CancelHide();
                }
                return;
            }
        }
        
        // The pointer is on this object but outside all zones, so the shown zone starts its buffer
        // countdown. Each move event restarts the countdown, so it completes only once the pointer
        // stops moving here or leaves.
        if (currentZone != -1 && !isMouseInTooltip)
        {
            TryStartHideCoroutine(hoverZones[currentZone].bufferTime);
        }
    }

    void StartHover(int zoneIndex)
    {
        CancelHide();
        CancelShow();
        // Moving straight from another zone hides that zone's tooltip.
        if (currentZone != -1)
        {
            hoverZones[currentZone].tooltipWindow.SetActive(false);
        }
        // currentZone is set before the delay so the show coroutine can tell whether the pointer
        // has moved on by the time it fires.
        currentZone = zoneIndex;
        showRoutine = StartCoroutine(ShowTooltipAfterDelay(zoneIndex));
    }

    IEnumerator ShowTooltipAfterDelay(int zoneIndex)
    {
        yield return new WaitForSeconds(hoverZones[zoneIndex].showDelay);
        if (currentZone == zoneIndex && !isMouseInTooltip)
        {
            hoverZones[zoneIndex].tooltipWindow.SetActive(true);
        }
    }
    
    IEnumerator HideAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        // With bufferTime 0.5 and threshold 100, a pointer 60 px from the tooltip's position after
        // the wait keeps the tooltip open and checks again 0.5 s later; at 150 px the tooltip
        // hides and currentZone is cleared.
        if (!isMouseInTooltip && currentZone != -1)
        {
            var mousePos = InputCompat.PointerPos();
            var tooltipPos = (Vector2)hoverZones[currentZone].tooltipWindow.transform.position;

            if (Vector2.Distance(mousePos, tooltipPos) > mouseDistanceThreshold)
            {
                hoverZones[currentZone].tooltipWindow.SetActive(false);
                currentZone = -1;
            }
            else
            {
                TryStartHideCoroutine(delay); // 继续检测
            }
        }
    }

    void CancelShow()
    {
        if (showRoutine != null)
        {
            StopCoroutine(showRoutine);
            showRoutine = null;
        }
    }
    
    void CancelHide()
    {
        if (hideRoutine != null)
        {
            StopCoroutine(hideRoutine);
            hideRoutine = null;
        }
    }
    
    #region [编辑器辅助]
    /// <summary>
    /// Outlines each zone rect in cyan in the Scene view while this object is selected.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (hoverZones == null) return;
        
        Gizmos.color = Color.cyan;
        foreach (var zone in hoverZones)
        {
            if (zone.zoneRect != null)
            {
                Vector3[] corners = new Vector3[4];
                zone.zoneRect.GetWorldCorners(corners);
                Gizmos.DrawLine(corners[0], corners[1]);
                Gizmos.DrawLine(corners[1], corners[2]);
                Gizmos.DrawLine(corners[2], corners[3]);
                Gizmos.DrawLine(corners[3], corners[0]);
            }
        }
    }
    #endregion

    /// <summary>
    /// Per-zone settings; showDelay and bufferTime are in seconds, as passed to WaitForSeconds.
    /// </summary>
    [System.Serializable]
    public class HoverZone
    {
        public RectTransform zoneRect;
        public GameObject tooltipWindow;
        public float showDelay = 0.2f;
        [Tooltip("允许鼠标离开区域后保持显示的时间")]
        public float bufferTime = 0.5f;
    }
}
