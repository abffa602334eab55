using System;
using System.Collections;
using UnityEngine;

namespace ResumePlease.UI
{
    /// <summary>
    /// 全局加载面板：Show淡入后回调（此时可以切换场景），Hide淡出后关闭
    /// </summary>
    public class LoadingPanel : GameUIPanelBhv
    {
        public static LoadingPanel Instance { get; private set; }

        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private float fadeDuration = 0.3f;

        public override void OnStart()
        {
            base.OnStart();
            Instance = this;
        }

        public void Show(Action onShown)
        {
            OnEnter();
            StopAllCoroutines();
            // This always fades in from 0, even if a fade-out was running.
            StartCoroutine(Fade(0f, 1f, onShown));
        }

        public void Hide()
        {
            if (!Enable) return;
            // A Hide during Show stops that fade, so its onShown never runs. Fading from the
            // current alpha avoids a jump.
            StopAllCoroutines();
            StartCoroutine(Fade(canvasGroup.alpha, 0f, OnExit));
        }

        private IEnumerator Fade(float from, float to, Action onDone)
        {
            // Unscaled, so a paused game (timeScale 0) still fades.
            for (float t = 0; t < fadeDuration; t += Time.unscaledDeltaTime)
            {
                // With fadeDuration 0.3, a fade-in at t = 0.15 gives alpha 0.5.
                canvasGroup.alpha = Mathf.Lerp(from, to, t / fadeDuration);
                yield return null;
            }
            // Sets the exact end value, because the loop stops short of it. With fadeDuration 0,
            // only this runs.
            canvasGroup.alpha = to;
            onDone?.Invoke();
        }
    }
}
