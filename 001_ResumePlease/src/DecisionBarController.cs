/*
 * Slides a decision panel up as soon as the pointer enters a trigger rect, and back down a set
 * time after it leaves. Update plays the up animation only on the entering frame and starts a
 * delayed hide on the leaving frame; re-entering stops that pending hide.
 */
using UnityEngine;

public class DecisionBarController : MonoBehaviour
{
    public Animator panelAnimator;  // 引用Animator
    public RectTransform triggerArea; // 检测移动到下面的区域的时候会上升
    
    private bool isMouseOver = false;
    
    public float time = 1f;
    
    Coroutine hideCoroutine;


    void Update()
    {
        Vector2 mousePos = InputCompat.PointerPos();
        if (RectTransformUtility.RectangleContainsScreenPoint(triggerArea, mousePos))
        {
            if (!isMouseOver)
            {
                isMouseOver = true;
                
                // 取消正在进行的延时隐藏
                if (hideCoroutine != null)
                {
                    StopCoroutine(hideCoroutine);
                    hideCoroutine = null;
                }
                
                panelAnimator.Play("Decision Bar Up");
            }
        }
        else
        {
            if(isMouseOver)
            {
                isMouseOver = false;
                // 启动延时隐藏
                hideCoroutine = StartCoroutine(DelayedHide());
            }
        }
    }

    System.Collections.IEnumerator DelayedHide()
    {
        yield return new WaitForSeconds(time);
        
        // 二次确认避免快速切换时的误触发
        if (!isMouseOver)
        {
            panelAnimator.Play("Decision Bar Down");
        }
        // Cleared so a later re-entry does not try to stop a coroutine that has already finished.
        hideCoroutine = null;
    }
}
