// Stand-in for DOTween (DG.Tweening): the shortcut tweens on Transform and the UI (ShortcutExtensions, DOTweenModuleUI) and DOKill.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => DOTween.To(() => target.position, v => target.position = v, endValue, duration).SetTarget(target);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
            => DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration).SetTarget(target);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration).SetTarget(target);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        /// <summary>Kills the tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => DOTween.To(() => target.alpha, v => target.alpha = v, endValue, duration).SetTarget(target);

        /// <summary>Tweens the alpha of the color (Image, Text, RawImage...).</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => DOTween.To(() => target.color.a, a =>
            {
                var c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration).SetTarget(target);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => DOTween.To(() => target.color, c => target.color = c, endValue, duration).SetTarget(target);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
            => DOTween.To(() => target.fillAmount, v => target.fillAmount = v, Mathf.Clamp01(endValue), duration).SetTarget(target);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
            => DOTween.To(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration).SetTarget(target);

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
            => DOTween.To(() => target.sizeDelta, v => target.sizeDelta = v, endValue, duration).SetTarget(target);

        /// <summary>Types out <paramref name="endValue"/> character by character over the duration, replacing the old text.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true)
        {
            endValue = endValue ?? "";
            string startValue = "";
            return DOTween.To(() =>
            {
                startValue = target.text ?? "";
                return 0f;
            }, p =>
            {
                int n = Mathf.Clamp(Mathf.RoundToInt(p * endValue.Length), 0, endValue.Length);
                target.text = endValue.Substring(0, n) + (startValue.Length > n ? startValue.Substring(n) : "");
            }, 1f, duration).SetTarget(target);
        }
    }
}
