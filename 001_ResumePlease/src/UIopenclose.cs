/*
 * Slides a UI panel up and down between a closed and an opened anchored Y with a two-stage bounce,
 * showing the background and hiding the button when it opens. Open and Close each stop any slide
 * already running and start a new coroutine, kept in moveCoroutine so only one animation moves the
 * panel at a time. Each coroutine chains two eased MoveY segments that write the position through
 * SetY every frame.
 */
using System.Collections;
using UnityEngine;

public class UIopenclose : MonoBehaviour
{
    public RectTransform targetRect;
    public GameObject background;
    public GameObject targetButton;

    public float closedY = 863f;
    public float openedY = 198f;

    public float bounceOffset = 80f;
    public float openDownDuration = 0.22f;
    public float openBackDuration = 0.18f;
    public float closeDownDuration = 0.12f;
    public float closeUpDuration = 0.22f;

    private bool isOpen;
    private Coroutine moveCoroutine;

    private void Awake()
    {
        if (targetRect == null)
        {
            targetRect = GetComponent<RectTransform>();
        }
    }

    public void Open()
    {
        if (targetRect == null)
        {
            return;
        }

        gameObject.SetActive(true);

        if (background != null)
        {
            background.SetActive(true);
        }

        if (targetButton != null)
        {
            targetButton.SetActive(false);
        }

        if (moveCoroutine != null)
        {
            StopCoroutine(moveCoroutine);
        }

        moveCoroutine = StartCoroutine(CoOpen());
        // The flag is set right away, so Close can run in the middle of an opening slide.
        isOpen = true;
    }

    public void Close()
    {
        if (!isOpen || targetRect == null)
        {
            return;
        }

        if (targetButton != null)
        {
            targetButton.SetActive(true);
        }

        if (moveCoroutine != null)
        {
            StopCoroutine(moveCoroutine);
        }

        moveCoroutine = StartCoroutine(CoClose());
        isOpen = false;
    }

    private IEnumerator CoOpen()
    {
        // Snapping to closedY first means an Open that interrupts a closing slide restarts from
        // the closed position.
        SetY(closedY);

        // With the defaults the overshoot is 198 - 80 = 118, so the panel moves from 863 past 198
        // to 118 and then settles at 198.
        float openOvershootY = openedY - bounceOffset;

        // 아래로 삐끗 내려왔다가
        yield return MoveY(
            closedY,
            openOvershootY,
            openDownDuration,
            EaseOutCubic
        );

        // 살짝 백하듯 제자리로
        yield return MoveY(
            openOvershootY,
            openedY,
            openBackDuration,
            EaseOutBack
        );

        SetY(openedY);
        moveCoroutine = null;
    }

    private IEnumerator CoClose()
    {
        // The close always starts from openedY, so if it interrupts an opening slide the panel
        // jumps there first.
        float closeOvershootY = openedY - bounceOffset;

        // 살짝 내려갔다가
        yield return MoveY(
            openedY,
            closeOvershootY,
            closeDownDuration,
            EaseOutCubic
        );

        // 위로 튕기듯 닫기
        yield return MoveY(
            closeOvershootY,
            closedY,
            closeUpDuration,
            EaseInCubic
        );

        SetY(closedY);
        // The background is hidden only after the slide finishes; an Open that interrupts the
        // close skips this step.
        if (background != null)
        {
            background.SetActive(false);
        }
        moveCoroutine = null;
    }

    private IEnumerator MoveY(float from, float to, float duration, System.Func<float, float> easeFunc)
    {
        float t = 0f;

        while (t < duration)
        {
            t += Time.deltaTime;
            // The clamp keeps the last frame at 1 even if t passes duration. A zero duration skips
            // the loop and snaps to the target.
            float normalized = Mathf.Clamp01(t / duration);
            float eased = easeFunc != null ? easeFunc(normalized) : normalized;

            // The lerp is unclamped so EaseOutBack values above 1 carry the panel briefly past the
            // target.
            SetY(Mathf.LerpUnclamped(from, to, eased));
            yield return null;
        }

        SetY(to);
    }

    private void SetY(float y)
    {
        Vector2 pos = targetRect.anchoredPosition;
        pos.y = y;
        targetRect.anchoredPosition = pos;
    }

    private float EaseOutCubic(float t)
    {
        return 1f - Mathf.Pow(1f - t, 3f);
    }

    private float EaseInCubic(float t)
    {
        return t * t * t;
    }

    private float EaseOutBack(float t)
    {
        const float s = 1.70158f;
        const float s1 = s + 1f;
        // At t = 0 this gives 1 - 2.70158 + 1.70158 = 0, at t = 1 it gives 1, and at t = 0.5 it
        // peaks near 1.088.
        return 1f + (s1 * Mathf.Pow(t - 1f, 3f)) + (s * Mathf.Pow(t - 1f, 2f));
    }
}
