/*
 * Counts a displayed number up from startValue to the saved total of fault interviews over
 * duration seconds, with sounds, then activates the next object. OnEnable starts the count and
 * schedules Next for one second after the count should finish. A left click during the count stops
 * it, shows the total and calls Next at once, and Next's CancelInvoke drops the scheduled call.
 */
using System.Collections;
using ResumePlease;
using TMPro;
using UnityEngine;
using GardeRen.Core.Singletons;
using BrabeLio;

public class FaultHeadCount : MonoBehaviour
{
    public TextMeshProUGUI numberText;
    public float startValue = 0f;
    public float duration = 1f;
    public GameObject next;

    private bool isScrolling = false;
    private Coroutine scrollCoroutine;

    /// <summary>
    /// Read from the save data on every use, so the value shown after a click is the current total,
    /// not the one the count started with.
    /// </summary>
    int targetValue =>SingletonEntity<GameSaveManager>.Instance.GameData.statistics.totalFaultInterviewCount;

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
        // The tick sound plays on each frame whose rounded value is positive, so a count to 0
        // plays only the end sound.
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
