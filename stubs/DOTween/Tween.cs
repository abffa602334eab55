// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence, advanced each frame by the runner hooked on Player.onUpdate.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A tween's timeline: delay, loops, ease, callbacks and state. Tweener and Sequence say what a position means.
    /// </summary>
    public abstract class Tween
    {
        private const float Epsilon = 1e-5f;

        public object id;
        public object target;

        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool independentUpdate;
        internal bool autoKill = true;
        internal GameObject link;
        internal Sequence sequenceParent;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onStepComplete;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;

        internal bool active = true;
        internal bool playing = true;
        internal bool complete;
        internal int createdFrame;
        internal float delayElapsed;
        internal float position;
        internal int completedLoops;
        internal bool silent;

        private bool _startupDone;
        private bool _playedOnce;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal float FullPosition => complete ? FullDuration : completedLoops * duration + position;

        /// <summary>True while a Complete() without callbacks is jumping to the end (sequence callbacks are skipped).</summary>
        internal bool Silent => silent || (sequenceParent != null && sequenceParent.Silent);

        /// <summary>The tween's first start: tweeners read their start value here.</summary>
        internal abstract void Startup();

        /// <summary>Applies the current loop and position.</summary>
        internal abstract void Render();

        /// <summary>Puts everything back at the start of the timeline, without callbacks.</summary>
        internal abstract void RenderStart();

        /// <summary>A new loop begins (after a Restart or Yoyo turn).</summary>
        internal virtual void BeginLoop() { }

        internal bool TargetGone()
        {
            if (target is UnityEngine.Object o && o == null) return true;
            return !ReferenceEquals(link, null) && link == null;
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>One frame of a top-level tween: the delay first, then the timeline.</summary>
        internal void Tick(float dt)
        {
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            MoveBy(dt);
        }

        /// <summary>Moves the timeline forward, loop by loop, firing the callbacks it passes.</summary>
        internal void MoveBy(float dt)
        {
            if (!active || complete) return;
            if (!_startupDone)
            {
                _startupDone = true;
                Startup();
            }
            if (!_playedOnce)
            {
                _playedOnce = true;
                Fire(onStart);
                if (!active) return;
            }
            float left = Math.Max(0f, dt);
            while (active && !complete)
            {
                float room = duration - position;
                if (left < room - Epsilon)
                {
                    position += left;
                    Render();
                    Fire(onUpdate);
                    return;
                }
                left = Math.Max(0f, left - room);
                position = duration;
                Render();
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    completedLoops = loops;
                    complete = true;
                    playing = false;
                    Fire(onUpdate);
                    Fire(onStepComplete);
                    Fire(onComplete);
                    if (autoKill && sequenceParent == null) DoKill(true);
                    return;
                }
                Fire(onUpdate);
                Fire(onStepComplete);
                if (!active) return;
                position = 0;
                BeginLoop();
                if (duration <= 0) return;
            }
        }

        /// <summary>Moves a nested tween to a time of its own timeline (forward fires callbacks, backward is silent).</summary>
        internal void GotoNested(float time)
        {
            time = Math.Max(0f, Math.Min(time, FullDuration));
            float current = FullPosition;
            if (time >= current)
            {
                MoveBy(time - current);
                return;
            }
            if (!_startupDone) return;
            complete = false;
            completedLoops = duration > 0 ? Math.Min((int)(time / duration), loops - 1) : 0;
            position = time - completedLoops * duration;
            Render();
        }

        /// <summary>Back to the start: values, loops, delay and OnStart.</summary>
        internal void DoRewind(bool includeDelay)
        {
            if (_startupDone) RenderStart();
            completedLoops = 0;
            position = 0;
            complete = false;
            delayElapsed = includeDelay ? 0 : delay;
            _playedOnce = false;
        }

        internal void DoComplete(bool withCallbacks)
        {
            if (!active || complete || loops < 0) return;
            silent = !withCallbacks;
            delayElapsed = delay;
            MoveBy(FullDuration - FullPosition + 1f);
            silent = false;
        }

        internal void DoKill(bool callbacks)
        {
            if (!active) return;
            active = false;
            playing = false;
            TweenRunner.Remove(this);
            if (this is Sequence s)
            {
                foreach (var child in s.Children()) child.DoKill(callbacks);
            }
            if (callbacks) Fire(onKill);
        }
    }

    /// <summary>
    /// A tween of one value from its start (read when the tween starts) to an end value.
    /// </summary>
    public class Tweener : Tween
    {
        internal bool relative;
        private Action _startup;
        private Action<float> _apply;
        private Action<bool> _from;

        internal Tweener() { }

        internal static Tweener Create<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            var tw = new Tweener { duration = duration, ease = DOTween.defaultEaseType };
            T start = default;
            T end = endValue;
            bool fixedStart = false;
            tw._startup = () =>
            {
                if (fixedStart) return;
                start = getter();
                if (tw.relative) end = add(start, endValue);
            };
            tw._apply = p => setter(p == 1f ? end : p == 0f ? start : lerp(start, end, p));
            tw._from = isRelative =>
            {
                T current = getter();
                start = isRelative ? add(current, endValue) : endValue;
                end = current;
                fixedStart = true;
                setter(start);
            };
            TweenRunner.Add(tw);
            return tw;
        }

        internal static Color LerpColor(Color a, Color b, float t)
            => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

        internal void MakeFrom(bool isRelative) => _from(isRelative);

        internal override void Startup() => _startup();

        internal override void Render()
        {
            float t = duration > 0 ? position / duration : 1f;
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1) t = 1f - t;
            float e = Easing.Evaluate(ease, t);
            _apply(loopType == LoopType.Incremental ? completedLoops + e : e);
        }

        internal override void RenderStart() => _apply(0f);
    }

    /// <summary>
    /// A timeline of nested tweens, intervals and callbacks; the nested tweens belong to it.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _lastInsert;
        private float _rendered = -1f;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal IEnumerable<Tween> Children() => _items.Where(i => i.tween != null).Select(i => i.tween).ToList();

        internal void DoInsert(float at, Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null || t == this)
            {
                Debug.LogError("DOTween: a tween that is killed or already nested can't be added to a Sequence");
                return;
            }
            TweenRunner.Remove(t);
            at += t.delay;
            t.delay = t.delayElapsed = 0;
            if (t.loops < 0) t.loops = 1;
            t.sequenceParent = this;
            t.autoKill = false;
            t.playing = true;
            _lastInsert = at;
            _items.Add(new Item { at = at, tween = t });
            duration = Math.Max(duration, at + t.FullDuration);
        }

        internal void DoJoin(Tween t) => DoInsert(_lastInsert, t);

        internal void DoInsertCallback(float at, TweenCallback callback)
        {
            _items.Add(new Item { at = at, callback = callback });
            duration = Math.Max(duration, at);
        }

        /// <summary>Moves everything later to make room at the start.</summary>
        internal void Shift(float by)
        {
            foreach (var item in _items) item.at += by;
            duration += by;
        }

        internal void DoPrepend(Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            if (t.loops < 0) t.loops = 1;
            Shift(t.delay + t.FullDuration);
            DoInsert(0, t);
        }

        internal override void Startup() { }

        internal override void Render()
        {
            bool backwards = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
            float p = position;
            if (ease != Ease.Linear && duration > 0) p = Easing.Evaluate(ease, position / duration) * duration;
            if (backwards) p = duration - p;
            foreach (var item in _items.OrderBy(i => i.at).ToList())
            {
                if (!active) return;
                if (item.callback != null)
                {
                    if (item.at > _rendered && item.at <= p && !Silent) Fire(item.callback);
                }
                else if (p >= item.at || item.tween.FullPosition > 0)
                {
                    if (!item.tween.active || item.tween.TargetGone()) continue;
                    item.tween.GotoNested(p - item.at);
                }
            }
            _rendered = p;
        }

        internal override void BeginLoop()
        {
            if (loopType == LoopType.Yoyo)
            {
                _rendered = completedLoops % 2 == 1 ? float.MaxValue : -1f;
                return;
            }
            RenderStart();
        }

        internal override void RenderStart()
        {
            foreach (var item in _items.OrderByDescending(i => i.at).ToList())
            {
                if (item.tween != null && item.tween.active) item.tween.DoRewind(true);
            }
            _rendered = -1f;
        }
    }

    /// <summary>
    /// Advances every top-level tween once per frame, after Update; tweens start on the frame after their creation.
    /// </summary>
    internal static class TweenRunner
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static bool _hooked;

        internal static void Add(Tween t)
        {
            if (!_hooked)
            {
                _hooked = true;
                Player.onUpdate += Update;
            }
            t.createdFrame = Time.frameCount;
            _tweens.Add(t);
        }

        internal static void Remove(Tween t) => _tweens.Remove(t);

        /// <summary>The live top-level tweens whose target or id is <paramref name="targetOrId"/> (all when null).</summary>
        internal static List<Tween> Find(object targetOrId)
            => _tweens.Where(t => t.active && (targetOrId == null || ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId))).ToList();

        private static void Update()
        {
            foreach (var t in _tweens.ToList())
            {
                if (!t.active || t.createdFrame == Time.frameCount) continue;
                if (t.TargetGone())
                {
                    t.DoKill(false);
                    continue;
                }
                if (!t.playing || t.complete) continue;
                t.Tick(t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// The ease curves: t in 0..1 to eased 0..1 (Back and Elastic overshoot in between).
    /// </summary>
    internal static class Easing
    {
        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            if (ease == Ease.Unset) ease = DOTween.defaultEaseType;
            if (ease < Ease.InSine || ease > Ease.InOutBounce) return t;
            int family = (ease - Ease.InSine) / 3;
            switch ((ease - Ease.InSine) % 3)
            {
                case 0: return In(family, t);
                case 1: return 1f - In(family, 1f - t);
                default: return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
            }
        }

        /// <summary>The "In" curve of a family, in the order of the Ease enum.</summary>
        private static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case 1: return t * t;
                case 2: return t * t * t;
                case 3: return t * t * t * t;
                case 4: return t * t * t * t * t;
                case 5: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case 6: return 1f - (float)Math.Sqrt(1 - t * t);
                case 7: return t <= 0f ? 0f : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
                case 8: return t * t * (2.70158f * t - 1.70158f);
                default: return 1f - OutBounce(1f - t);
            }
        }

        private static float OutBounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }
    }
}
