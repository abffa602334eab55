// Stand-in for DOTween (DG.Tweening): TweenExtensions, the control of a tween (play, pause, kill, complete, restart) and its state.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.sequenceParent == null && !t.complete) t.playing = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.sequenceParent == null) t.playing = false;
            return t;
        }

        /// <summary>Kills the tween (OnKill fires); with <paramref name="complete"/> it first jumps to the end.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            if (complete) t.DoComplete(false);
            t.DoKill(true);
        }

        /// <summary>Jumps to the end values and fires OnComplete (not with infinite loops).</summary>
        public static void Complete(this Tween t) => t.Complete(false);

        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (t == null || t.sequenceParent != null) return;
            t.DoComplete(withCallbacks);
        }

        /// <summary>Back to the start and playing again.</summary>
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            t.DoRewind(includeDelay);
            t.playing = true;
        }

        /// <summary>Back to the start, paused.</summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            t.DoRewind(includeDelay);
            t.playing = false;
        }

        public static bool IsActive(this Tween t) => t != null && t.active;

        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing && !t.complete;

        public static bool IsComplete(this Tween t) => t != null && t.complete;

        /// <summary>For <c>yield return</c>: waits until the tween completes or is killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new WaitForTweenCompletion(t);

        private sealed class WaitForTweenCompletion : CustomYieldInstruction
        {
            private readonly Tween _tween;

            public WaitForTweenCompletion(Tween tween) => _tween = tween;

            public override bool keepWaiting => _tween != null && _tween.active && !_tween.complete;
        }
    }
}
