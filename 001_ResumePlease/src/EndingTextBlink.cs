/*
 * Each time the object is enabled, fades the text's alpha from maxAlpha down to minAlpha and back
 * up blinkTimes times, then leaves it at maxAlpha. OnEnable restarts the coroutine and OnDisable
 * stops it, so each opening of the panel plays the full sequence again. With the defaults
 * (fadeDuration 1, blinkTimes 2), four fades run, taking about four seconds.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class EndingTextBlink : MonoBehaviour
{
    [Header("Blink Settings")]
    [SerializeField] private float fadeDuration = 1f;
    [SerializeField] private float maxAlpha = 1f;
    [SerializeField] private float minAlpha = 0f;
    [SerializeField] private int blinkTimes = 2;

    [SerializeField] private TextMeshProUGUI targetText;

    private Coroutine _blinkCo;

    void Awake()
    {
        if (targetText == null)
        {
            targetText = GetComponent<TextMeshProUGUI>();
        }
    }

    void OnEnable()
    {
        // Restart blinking every time this panel is opened
        if (_blinkCo != null)
        {
            StopCoroutine(_blinkCo);
        }

        _blinkCo = StartCoroutine(BlinkLoop());
    }

    void OnDisable()
    {
        if (_blinkCo != null)
        {
            StopCoroutine(_blinkCo);
            _blinkCo = null;
        }
    }

    private IEnumerator BlinkLoop()
    {
        if (targetText == null)
        {
            yield break;
        }

        // Ensure full alpha at start
        Color baseColor = targetText.color;
        // Only alpha is forced, so the color set on the text is kept.
        baseColor.a = maxAlpha;
        targetText.color = baseColor;

        // Play N blink cycles
        for (int i = 0; i < blinkTimes; i++)
        {
            // Fade out
            yield return FadeAlpha(maxAlpha, minAlpha);
            // Fade in
            yield return FadeAlpha(minAlpha, maxAlpha);
        }

        // Ensure fully visible at the end
        baseColor = targetText.color;
        baseColor.a = maxAlpha;
        targetText.color = baseColor;

        // Cleared so OnEnable and OnDisable do not stop a coroutine that has already finished.
        _blinkCo = null;
    }

    /// <summary>
    /// Uses scaled Time.deltaTime, so the fade follows Time.timeScale. If fadeDuration is 0 or
    /// less, the loop is skipped and alpha jumps straight to the target.
    /// </summary>
    private IEnumerator FadeAlpha(float from, float to)
    {
        Color color = targetText.color;
        float elapsedTime = 0f;

        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            // Mathf.Lerp clamps its factor, so a final frame where elapsedTime passes fadeDuration
            // still lands on the target and not past it.
            color.a = Mathf.Lerp(from, to, elapsedTime / fadeDuration);
            targetText.color = color;
            yield return null;
        }

        // Make sure we end exactly at target alpha
        color.a = to;
        targetText.color = color;
    }
}
