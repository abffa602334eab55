using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the Image alpha up and down forever, pausing holdDuration at each end.
/// </summary>
[RequireComponent(typeof(Image))]
public class OpacityLooper : MonoBehaviour
{
    public float fadeDuration = 3f;
    public float holdDuration = 1f;
    private Image targetGraphic;

    private void Awake()
    {
        targetGraphic = GetComponent<Image>();
    }

    private void OnEnable()
    {
        // Started on every enable; Unity stops MonoBehaviour coroutines when the object is
        // disabled, so this does not stack loops.
        StartCoroutine(OpacityLoop());
    }

    private IEnumerator OpacityLoop()
    {
        while (true)
        {
            // 1) Fade in
            yield return StartCoroutine(FadeTo(1f, fadeDuration));
            // Hold 1s (avoids the frame where it goes straight back to 0)
            yield return new WaitForSeconds(holdDuration);
            // 2) Fade out
            yield return StartCoroutine(FadeTo(0f, fadeDuration));
            // Hold 1s (avoids the frame where it goes straight back to 1)
            yield return new WaitForSeconds(holdDuration);
        }
    }

    private IEnumerator FadeTo(float targetAlpha, float duration)
    {
        // Fades from whatever alpha is current, so the first fade-in starts from the Image's
        // authored alpha, not from 0.
        float startAlpha = targetGraphic.color.a;
        float timer = 0f;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            // Last step can overshoot duration; Mathf.Lerp clamps t to 1, so alpha never passes
            // the target.
            float newAlpha = Mathf.Lerp(startAlpha, targetAlpha, timer / duration);

            Color color = targetGraphic.color;
            color.a = newAlpha;
            targetGraphic.color = color;

            yield return null;
        }

        // Ensure final alpha is exact
        Color finalColor = targetGraphic.color;
        finalColor.a = targetAlpha;
        targetGraphic.color = finalColor;
    }
}
