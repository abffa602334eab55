/*
 * Counts a percentage label up to the share of accurate interviews among all interviews over
 * duration seconds, with sounds, then activates the next object. OnEnable starts the count and
 * schedules Next for one second past its end. A left click during the count stops it, shows the
 * final value, plays the end sound and calls Next at once, and Next's CancelInvoke drops the
 * scheduled call.
 */
using System.Collections;
using ResumePlease;
using TMPro;
using UnityEngine;
using GardeRen.Core.Singletons;
using BrabeLio;

public class PercentageOfAccurate : MonoBehaviour
{
    public TextMeshProUGUI numberText;
    public float startValue = 0f;
    public float duration = 2f;
    public GameObject next;

    private bool isScrolling = false;
    private Coroutine scrollCoroutine;

    /// <summary>
    /// The accurate count is cast to float before dividing, so the ratio is not truncated to an
    /// integer, and a total of 0 divides by 1 instead, giving 0%. For example, 7 accurate out of 9
    /// gives 0.777… × 100 = 77.8, which rounds to 78.
    /// </summary>
    int targetValue => Mathf.RoundToInt((float)SingletonEntity<GameSaveManager>.Instance.GameData.statistics
                                          .totalAccurateInterviewCount /
                                      (SingletonEntity<GameSaveManager>.Instance.GameData.statistics
                                          .totalInterviewCount == 0
                                          ? 1
                                          : SingletonEntity<GameSaveManager>.Instance.GameData.statistics
                                              .totalInterviewCount) * 100);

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

            numberText.text = $"{targetValue}%";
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
        while (elapsedTime < duration)
        {
            // 使用 Lerp 实现数字滚动
            float display = Mathf.Lerp(startValue, target, elapsedTime / duration);
            // 更新文本框显示
            numberText.text = Mathf.RoundToInt(display).ToString(); // 可以根据需求修改显示的精度
            // The tick sound plays only on frames with a positive rounded value, so a result of 0%
            // plays just the end sound.
            int roundToInt = Mathf.RoundToInt(display);
            if (!end && roundToInt > 0)
            {
                GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Settle_SingleNumber);
            }

            elapsedTime += Time.deltaTime;
            yield return null;
            numberText.text = $"{target}%";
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
