/*
 * On enable, rolls the settlement total from startValue to the model's total over duration
 * seconds, ticking a sound per frame and playing an end sound once. Half a second after the
 * scheduled end, it activates next. SettlementManager finds SkipToFinalValue by name through
 * reflection, so renaming it breaks that skip.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using BrabeLio;

public class Total : MonoBehaviour
{
    public TextMeshProUGUI numberText;       // 拖入你的文字组件
    public float          startValue;        // 起始值
    public float          duration = 2f;     // 滚动持续时间（秒）
    public GameObject     next;

    /// <summary>
    /// Read from InterviewManager's settlement model on every access, so a skip shows the current
    /// total.
    /// </summary>
    private int           targetValue => GardeRen.Core.Singletons.SingletonEntity<ResumePlease.Interview.InterviewManager>.Instance.settlementModel.total;
    private bool          isScrolling;
    private Coroutine     scrollCoroutine;

    void OnEnable()
    {
        // 强制开始滚动
        scrollCoroutine = StartCoroutine(ScrollNumber(targetValue, duration));
        Invoke(nameof(Next), duration + 0.5f);
    }

    void Update() { }

    IEnumerator ScrollNumber(float target, float duration)
    {
        float elapsedTime = 0f;
        bool  end         = false;
        isScrolling = true;

        while (elapsedTime < duration)
        {
	        float currentValue = Mathf.Lerp(startValue, target, elapsedTime / duration);
	        // Rounding shows the target before the end. From 0 to 12 over 2 s, 12 appears once t
	        // reaches 11.5/12, near 1.92 s.
	        int finalValue = Mathf.RoundToInt(currentValue);

	        if (!end && finalValue > 0)
	        {
		        GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Settle_SingleNumber);
	        }

            numberText.text = Mathf.RoundToInt(currentValue).ToString();
            elapsedTime += Time.deltaTime;
            yield return null;

            // The next pass replaces this; only the last frame leaves the "p" text.
            numberText.text = $"{target}p";
            // The end sound needs a non-negative target and plays at most once, guarded by end.
            if (finalValue == target && !end && finalValue >= 0)
            {
	            GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Settle_NumberEnd);
	            end = true;
            }
        }

        // The last frame's value is taken before the roll reaches the target, so the end sound
        // may not have played yet.
        if (!end && target >= 0)
        {
            GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Settle_NumberEnd);
        }

        isScrolling = false;
    }

    public void SkipToFinalValue()
    {
	    if (scrollCoroutine != null)
	    {
		    StopCoroutine(scrollCoroutine);
	    }

	    numberText.text = $"{targetValue}p";
	    GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Settle_SalaryEnd);

	    Next();

	    isScrolling = false;
    }

    private void Next()
    {
	    // Cancelling the pending Invoke keeps a skip from activating next a second time.
	    CancelInvoke(nameof(Next));
	    next.SetActive(true);
    }
}
