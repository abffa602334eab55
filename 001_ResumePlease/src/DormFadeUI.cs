/*
 * Coroutine helpers that fade a UI object's CanvasGroup in or out over a set time, adding the
 * CanvasGroup if it is absent and running the fade on a caller-supplied MonoBehaviour.
 */
using System.Collections;

using UnityEngine;

public static class DormFadeUI
{
    public static IEnumerator FadeCanvasGroup(CanvasGroup group, float start, float end, float duration, System.Action onComplete = null)
    {
        float time = 0f;
        group.alpha = start;
        // Input is blocked only when fading toward a visible alpha, so a group that is fading out
        // stops taking clicks at once.
        group.blocksRaycasts = end > 0f;
        group.interactable = end > 0f;

        while (time < duration)
        {
            time += Time.deltaTime;
            // Lerp clamps the ratio, so a last frame that overshoots duration still lands on end;
            // a duration of zero skips the loop.
            group.alpha = Mathf.Lerp(start, end, time / duration);
            yield return null;
        }
        group.alpha = end;
        group.blocksRaycasts = end > 0f;
        group.interactable = end > 0f;

        if (end == 0f)
        {
            group.gameObject.SetActive(false);
        }

        // After a fade-out the object is already inactive here, so the restored alpha and input
        // only take effect when other code activates it again.
        group.alpha = 1f;           // 确保溶解后直接显示
        group.blocksRaycasts = true;
        group.interactable = true;
        onComplete?.Invoke();
    }

    public static void Show(GameObject go, MonoBehaviour runner, float duration = 0.3f)
    {
        var group = go.GetComponent<CanvasGroup>();
        if (group == null)
        {
            group = go.AddComponent<CanvasGroup>();
        }

        go.SetActive(true);
        runner.StartCoroutine(FadeCanvasGroup(group, 0f, 1f, duration));
    }

    public static void Hide(GameObject go, MonoBehaviour runner, float duration = 0.3f)
    {
        var group = go.GetComponent<CanvasGroup>();
        if (group == null)
        {
            group = go.AddComponent<CanvasGroup>();
        }
        runner.StartCoroutine(FadeCanvasGroup(group, 1f, 0f, duration));
    }
}
