/*
 * Counts a label up from startValue to the saved total of accurate interviews whenever the object
 * is enabled, then activates the next object. OnEnable starts the ScrollNumber coroutine and
 * schedules Next for one second after the roll's length. A left click during the roll stops the
 * coroutine, shows the final number, plays the end sound and calls Next early. Next cancels the
 * pending scheduled call, so the timed call does not follow a click-triggered one.
 */
using System.Collections;
using ResumePlease;
using TMPro;
using UnityEngine;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using BrabeLio;

public class AccurateHeadCount : MonoBehaviour
{
    public TextMeshProUGUI numberText;
    public float duration = 2f;
    public float startValue = 0f;
    /// <summary>
    /// Read from the save data on every access, so each use sees the statistic as it is at that
    /// moment.
    /// </summary>
    private int targetValue => SingletonEntity<GameSaveManager>.Instance.GameData.statistics.totalAccurateInterviewCount;
    public GameObject next;
    private bool isScrolling = false;
    private Coroutine scrollCoroutine;

    private void OnEnable()
    {
        scrollCoroutine = StartCoroutine(ScrollNumber(targetValue, duration));
        // Invoke runs on scaled time, so a zero time scale delays Next along with the roll.
        Invoke(nameof(Next), duration+1);
    }

    private void Update()
    {
        // Clicks count only while the roll runs; after it ends, Next waits for the scheduled call.
        if (isScrolling && InputCompat.LeftClickDown())
        {
            if (scrollCoroutine != null)
                StopCoroutine(scrollCoroutine);

            numberText.text = targetValue.ToString();
            
            SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Settle_SalaryEnd);

            Next();
            isScrolling = false;
        }
    }

    private IEnumerator ScrollNumber(float target, float duration)
    {
        var elapsedTime = 0f;
        bool end = false;
        isScrolling = true;
        while (elapsedTime < duration)
        {
            // Example: startValue 0, target 10, duration 2 and 1 second elapsed give 5.
            float value = Mathf.Lerp(startValue, target, elapsedTime / duration);
            numberText.text = Mathf.RoundToInt(value).ToString();
            int finalValue = Mathf.RoundToInt(value);
            // The per-frame tick plays only for shown values above zero and stops once the end
            // sound has played.
            if(!end &&finalValue>0)
                SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Settle_SingleNumber);

            elapsedTime += Time.deltaTime;
            yield return null;
            // Between passes the label holds the target; the next pass replaces it with the
            // interpolated value, so the target stays shown only after the loop exits.
            numberText.text = string.Format("{0}", target);
            // end makes the end sound play at most once inside the loop and also silences the
            // tick.
            if (finalValue == target && !end && finalValue >= 0)
            {
                SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Settle_SalaryEnd);
                end = true;
            }
        }

        // The last frame's value is taken before the roll reaches the target, so the end sound
        // may not have played yet.
        if (!end && target >= 0)
        {
            SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Settle_SalaryEnd);
        }
        // Clearing the flag makes Update ignore later clicks.
        isScrolling = false;
    }

    private void Next()
    {
        // The cancel keeps a click-triggered call from being followed by the timed one.
        CancelInvoke(nameof(Next));
        next.SetActive(true);
    }
}
