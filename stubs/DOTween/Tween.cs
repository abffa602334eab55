// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence, advanced each frame by the runner hooked on Player.onUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A tween's timeline: it is moved to a time of its own, lands on its end values at the duration and then fires OnComplete.
    /// </summary>
    public abstract class Tween
    {
        private const float Epsilon = 1e-5f;

        internal float duration;
        internal TweenCallback onComplete;
        internal int createdFrame;
        internal float elapsed;
        private bool _complete;

        /// <summary>True when the object the tween changes was destroyed: it is then left alone.</summary>
        internal virtual bool TargetGone => false;

        /// <summary>Applies the timeline at that time (0 to the duration).</summary>
        internal abstract void Render(float time);

        /// <summary>Moves the timeline to that time; returns true once it is complete.</summary>
        internal bool MoveTo(float time)
        {
            if (_complete) return true;
            _complete = time >= duration - Epsilon;
            Render(_complete ? duration : time);
            if (_complete) Fire(onComplete);
            return _complete;
        }

        internal static void Fire(TweenCallback callback)
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// A tween of one value from its start (read when the tween starts) to an end value, with DOTween's default ease (OutQuad).
    /// </summary>
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object _target;
        private readonly Func<float> _getter;
        private readonly Action<float> _setter;
        private readonly float _end;
        private float? _start;

        internal Tweener(UnityEngine.Object target, Func<float> getter, Action<float> setter, float end, float duration)
        {
            _target = target;
            _getter = getter;
            _setter = setter;
            _end = end;
            this.duration = duration;
        }

        internal override bool TargetGone => _target == null;

        internal override void Render(float time)
        {
            if (TargetGone) return;
            float start = _start ??= _getter();
            float p = duration > 0 ? time / duration : 1f;
            _setter(p >= 1f ? _end : start + (_end - start) * p * (2f - p));
        }
    }

    /// <summary>
    /// A timeline of nested tweens, intervals and callbacks, one after another; the nested tweens belong to it.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween, TweenCallback callback)> _items = new List<(float, Tween, TweenCallback)>();
        private float _rendered = -1f;

        internal Sequence() { }

        /// <summary>Adds a tween, an interval or a callback at the end and makes the sequence that much longer.</summary>
        internal void Add(float length, Tween tween, TweenCallback callback)
        {
            if (tween != null) TweenRunner.Remove(tween);
            _items.Add((duration, tween, callback));
            duration += length;
        }

        /// <summary>Moves each nested tween that has begun, and fires the callbacks passed since the last time.</summary>
        internal override void Render(float time)
        {
            foreach (var (at, tween, callback) in _items)
            {
                if (callback != null && at > _rendered && at <= time) Fire(callback);
                else if (tween != null && time >= at) tween.MoveTo(time - at);
            }
            _rendered = time;
        }
    }

    /// <summary>
    /// Advances every top-level tween once per frame (scaled time), after Update; tweens start on the frame after their creation.
    /// </summary>
    internal static class TweenRunner
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static bool _hooked;

        internal static T Add<T>(T t) where T : Tween
        {
            if (!_hooked)
            {
                _hooked = true;
                Player.onUpdate += Update;
            }
            t.createdFrame = Time.frameCount;
            _tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t) => _tweens.Remove(t);

        private static void Update()
        {
            foreach (var t in _tweens.ToArray())
            {
                if (t.createdFrame == Time.frameCount || !_tweens.Contains(t)) continue;
                t.elapsed += Time.deltaTime;
                if (t.TargetGone || t.MoveTo(t.elapsed)) Remove(t);
            }
        }
    }
}
