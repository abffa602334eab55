// Stand-in for DOTween (DG.Tweening): the DOTween entry class, the enums and the callback and getter/setter delegates.
using System;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental,
    }

    public enum UpdateType
    {
        Normal,
        Late,
        Fixed,
        Manual,
    }

    /// <summary>
    /// Creates sequences and generic tweens and controls tweens by target or id.
    /// </summary>
    public static class DOTween
    {
        /// <summary>The ease a new tweener gets (sequences start Linear).</summary>
        public static Ease defaultEaseType = Ease.OutQuad;

        public static Sequence Sequence()
        {
            var s = new Sequence();
            TweenRunner.Add(s);
            return s;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Tweener.Create(getter, setter, endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b);

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => Tweener.Create(getter, setter, endValue, duration, Vector2.LerpUnclamped, (a, b) => a + b);

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => Tweener.Create(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => Tweener.Create(getter, setter, endValue, duration, Tweener.LerpColor, (a, b) => a + b);

        /// <summary>Kills the tweens whose target or id is <paramref name="targetOrId"/>; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            var found = TweenRunner.Find(targetOrId);
            foreach (var t in found) t.Kill(complete);
            return found.Count;
        }

        public static int KillAll(bool complete = false)
        {
            var all = TweenRunner.Find(null);
            foreach (var t in all) t.Kill(complete);
            return all.Count;
        }

        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            var found = TweenRunner.Find(targetOrId);
            foreach (var t in found) t.Complete(withCallbacks);
            return found.Count;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
            => TweenRunner.Find(targetOrId).Any(t => !alsoCheckIfIsPlaying || t.IsPlaying());
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
