// Stand-in for DOTween (DG.Tweening): the DOTween entry class, the callback delegate and the extension methods the game calls.
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public static class DOTween
    {
        public static Sequence Sequence() => TweenRunner.Add(new Sequence());
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Replaces the OnComplete set before.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Adds the tween at the end of the sequence; from then on it belongs to the sequence.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t.duration, t, null);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.Add(interval, null, null);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(0f, null, callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween where it is; its OnComplete never fires.</summary>
        public static void Kill(this Tween t) => TweenRunner.Remove(t);
    }

    public static class DOTweenModuleUI
    {
        /// <summary>Tweens the alpha of the color (Image, Text, RawImage...).</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => TweenRunner.Add(new Tweener(target, () => target.color.a, a =>
            {
                var c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration));
    }
}
