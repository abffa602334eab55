/*
 * Counts a displayed number up from startValue to the saved total interview count over duration
 * seconds, with tick and end sounds, then activates the next object. OnEnable starts the count and
 * schedules Next for one second past its end. A left click during the count stops it, shows the
 * total, plays the end sound and calls Next, whose CancelInvoke drops the scheduled call.
 */
using System.Collections;
using ResumePlease;
using TMPro;
using UnityEngine;
using GardeRen.Core.Singletons;
using BrabeLio;

public class TotalHeadCount : MonoBehaviour
{
    public TextMeshProUGUI numberText;
    public float startValue = 0f;
    public float duration = 2f;
    public GameObject next;

    private bool isScrolling = false;
    private Coroutine scrollCoroutine;

    /// <summary>
    /// Read from the save data on every use, not fixed when the count starts.
    /// </summary>
    int targetValue =>SingletonEntity<GameSaveManager>.Instance.GameData.statistics.totalInterviewCount;

    private void OnEnable()
    {
        scrollCoroutine = StartCoroutine(ScrollNumber(targetValue, duration));
        Invoke("Next",duration+1f);
    }

    void Update()
    {
        // 按下左键时停止滚动并直接显示最终值
        if (isScrolling && InputCompat.LeftClickDown())
        {
            if (scrollCoroutine != null)
            {
                StopCoroutine(scrollCoroutine);
            }

            numberText.text = targetValue.ToString();
            GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Settle_SalaryEnd);
            Next();
            isScrolling = false;
        }
    }

    IEnumerator ScrollNumber(float target, float duration)
    {
        float elapsedTime = 0f;
        bool end = false;

        isScrolling = true;
        // Lerp with elapsed/duration moves the value linearly: with startValue 0, a target of 40
        // and duration 2, the label shows 10 at 0.5 s.
        while (elapsedTime < duration)
        {
            // 使用 Lerp 实现数字滚动
            float display = Mathf.Lerp(startValue, target, elapsedTime / duration);
            // 更新文本框显示
            numberText.text = Mathf.RoundToInt(display).ToString(); // 可以根据需求修改显示的精度
            int roundToInt = Mathf.RoundToInt(display);
            if (!end && roundToInt > 0)
            {
                GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Settle_SingleNumber);
            }

            elapsedTime += Time.deltaTime;
            yield return null;
            numberText.text = $"{target}";
            if (roundToInt == target&&!end&& roundToInt>=0)
            {
                GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Settle_SalaryEnd);
                end = true;
            }
        }
        // The last frame's value is taken before the roll reaches the target, so the end sound
        // may not have played yet.
        if (!end && target >= 0)
        {
            GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Settle_SalaryEnd);
        }
        isScrolling = false;
    }

    void Next()
    {
        CancelInvoke("Next");
        next.SetActive(true);
    }
}
