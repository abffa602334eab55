/*
 * Each time it is enabled, screenPanel alpha rises from 0 to 1 over fadeDuration. After
 * waitAfterFade seconds, both images fade from opaque to clear over fadeOutDuration. A null
 * reference skips only its own part.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GardeRen;

public class DormScreenFadeIn : MonoBehaviour
{
    public CanvasGroup screenPanel;
    public Image screenImage;
    public RawImage decoImage;
    public float fadeDuration = 3f;
    public float waitAfterFade = 1f;

    public float fadeOutDuration = 5f;
    void OnEnable()
    {
        if (screenPanel != null)
        {
            screenPanel.alpha = 0;
        }
        // decoImage copies screenImage's whole color, not just its alpha.
        if (screenImage != null && decoImage != null)
        {
            var c = screenImage.color;
            c.a = 1;
            screenImage.color = c;
            decoImage.color = c;
        }
        StartCoroutine(FadeSequenceCoroutine());
    }
    IEnumerator FadeSequenceCoroutine()
    {
        // フェードイン (alphaを0から1へ)
        float timer = 0;
        // Example: a fadeDuration of 3 at 60 fps takes about 180 frames. Time.deltaTime is scaled,
        // so a time scale of 0 freezes the fade.
        while (timer < fadeDuration)
        {
            timer += Time.deltaTime;
            float t = Mathf.Clamp01(timer / fadeDuration);
            if (screenPanel != null)
            {
                screenPanel.alpha = t;
            }
            yield return null;
        }

        // If fadeDuration is zero or less the loop never runs, so this line sets the final alpha
        // directly.
        if (screenPanel != null)
        {
            screenPanel.alpha = 1;
        }

        // フェード後に待機
        yield return new WaitForSeconds(waitAfterFade);

        // フェードアウト (imageのalphaを1から0へ)
        timer = 0;
        while (timer < fadeOutDuration)
        {
            timer += Time.deltaTime;
            float t = Mathf.Clamp01(timer / fadeOutDuration);
            // Example: after 2.5 of 5 seconds, t is 0.5 and alpha is 0.5.
            float alpha = Mathf.Lerp(1f, 0f, t);
            if (screenImage != null && decoImage != null)
            {
                var col = screenImage.color;
                col.a = alpha;
                screenImage.color = col;
                decoImage.color = col;
            }
            yield return null;
        }

        if (screenImage != null && decoImage != null)
        {
            Color col = screenImage.color;
            col.a = 0f;
            screenImage.color = col;
            decoImage.color = col;
        }
    }
}
