using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.CGPanel
{
    /// <summary>
    /// CG图的淡入淡出：换图时新图淡入，FadeOut淡出后回调
    /// </summary>
    public class CGHelper
    {
        public float fadeDuration = 1f;

        private readonly Image _image;
        private Tween _tween;

        /// <summary>
        /// runner is not kept. The tweens run through DOTween's own update.
        /// </summary>
        public CGHelper(MonoBehaviour runner, Image image)
        {
            _image = image;
        }

        public void ResetAlphaToOpaque()
        {
            // Stop first so a running fade cannot overwrite the alpha set here.
            Stop();
            SetAlpha(1f);
        }

        public void SwitchSprite(Sprite sprite, Action onDone)
        {
            Stop();
            _image.sprite = sprite;
            // Alpha goes to 0 first so the new sprite starts invisible. onDone runs only if the
            // fade completes, not when Stop kills it.
            SetAlpha(0f);
            _tween = _image.DOFade(1f, fadeDuration).OnComplete(() => onDone?.Invoke());
        }

        public void FadeOut(Action onDone)
        {
            Stop();
            _tween = _image.DOFade(0f, fadeDuration).OnComplete(() => onDone?.Invoke());
        }

        public void Stop()
        {
            _tween?.Kill();
            _tween = null;
        }

        private void SetAlpha(float alpha)
        {
            var color = _image.color;
            color.a = alpha;
            _image.color = color;
        }
    }
}
