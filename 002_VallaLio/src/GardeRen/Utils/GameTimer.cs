using System;

namespace GardeRen.Utils
{
    /// <summary>
    /// 计时器：创建后即开始计时，由调用方每帧传入时间推进；到时即结束，延长MaxTime后继续计时
    /// </summary>
    public class GameTimer
    {
        private float _time;
        private bool _stopped;

        public GameTimer(float maxTime, bool paused = false)
        {
            MaxTime = maxTime;
            _stopped = paused;
        }

        public float MaxTime { get; set; }

        public float Time => _time;

        public float RemainTime => Math.Max(0f, MaxTime - _time);

        /// <summary>
        /// A zero or negative MaxTime counts as done, so Percent is 1.
        /// </summary>
        public float Percent => MaxTime <= 0f ? 1f : Math.Min(1f, _time / MaxTime);

        public bool IsRunning => !_stopped && !IsFinished;

        public bool IsFinished => _time >= MaxTime;

        /// <summary>
        /// 立即结束（isFinished为true时跳到终点，否则停在原处不再计时）
        /// </summary>
        public void Finsh(bool isFinished)
        {
            // Stopping early leaves IsFinished false, so the timer neither runs nor counts as
            // finished.
            if (isFinished) _time = MaxTime;
            else _stopped = true;
        }

        public void UpdateAsFinish(float deltaTime, Action onFinish)
        {
            if (!IsRunning) return;
            _time += deltaTime;
            if (_time >= MaxTime)
            {
                // Clamped so Time never passes MaxTime. onFinish fires once, because IsRunning is
                // false afterwards.
                _time = MaxTime;
                onFinish?.Invoke();
            }
        }

        public void UpdateAsRepeat(float deltaTime, Action onRepeat)
        {
            // Unlike UpdateAsFinish, this ignores IsFinished and keeps repeating.
            if (_stopped) return;
            _time += deltaTime;
            // Overshoot carries over. With MaxTime 2 and time 1.5, a delta of 3 fires twice and
            // leaves 0.5. A MaxTime of 0 or less never loops.
            while (MaxTime > 0f && _time >= MaxTime)
            {
                _time -= MaxTime;
                onRepeat?.Invoke();
            }
        }
    }
}
