/*
 * On enable, rolls the displayed fault count from startValue to the model's faultCount over
 * duration seconds, with a tick sound per frame. Half a second after the scheduled end, it
 * activates next. A left click during the roll jumps straight to the final count and activates
 * next at once.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using BrabeLio;

public class WrongHeadCount : MonoBehaviour
{
    public TextMeshProUGUI numberText; // 拖入你的文字组件
    public float startValue;          // 起始值
    public float duration = 1f;     // 滚动持续时间（秒）
    
    public GameObject next;
    
    /// <summary>
    /// Read from the settlement model on each access, so the skip shows the current count.
    /// </summary>
    private int targetValue => GardeRen.Core.Singletons.SingletonEntity<ResumePlease.Interview.InterviewManager>.Instance.settlementModel.faultCount;  // 目标值
    private bool isScrolling;        // 防止重复触发
    private Coroutine scrollCoroutine;

    void OnEnable()
    {
        // 强制开始滚动
        scrollCoroutine = StartCoroutine(ScrollNumber(targetValue, duration));
        Invoke(nameof(Next), duration + 0.5f);
    }

    void Update()
    {
        // 只有在数字滚动过程中才允许跳过
        if (isScrolling && InputCompat.LeftClickDown())
        {
            // 立即停止数字滚动协程
            if (scrollCoroutine != null)
            {
                StopCoroutine(scrollCoroutine);
            }
            
            // 直接设置到最终值
            numberText.text = targetValue.ToString();
            GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Settle_SalaryEnd);
            
            // 立即触发下一个步骤
            Next();
            
            // 设置状态为已完成
            isScrolling = false;
        }
    }

    IEnumerator ScrollNumber(float target, float duration)
    {
	    // 数字滚动协程
        float elapsedTime = 0f;
        bool end = false;
        // isScrolling is set before the first yield, so the click skip in Update is armed from the
        // first frame until the loop ends.
        isScrolling = true;
        
        while (elapsedTime < duration)
        {
            // 根据时间计算当前值（线性插值）
	        float currentValue = Mathf.Lerp(startValue, target, elapsedTime / duration);
            int finalValue = Mathf.RoundToInt(currentValue);
            
            // Ticks stop once the rounded value has equalled the target. No end sound plays here,
            // only the skip sound in Update.
            if (!end && finalValue > 0)
            {
	            GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Settle_SingleHead);
            }
            
            // 显示整数
            numberText.text = Mathf.RoundToInt(currentValue).ToString();
            
            // 累加时间
            elapsedTime += Time.deltaTime;
            yield return null; // 等待下一帧
            
            numberText.text = $"{target}";
            if (finalValue == target && !end)
            {
	            end = true;
            }
        }
        
        isScrolling = false;
    }
    
    private void Next()
    {
	    // Cancelling the pending Invoke keeps next from being activated twice after a click skip.
	    CancelInvoke(nameof(Next));
	    next.SetActive(true);
    }
}
