using System;

namespace GardeRen.Utils
{
    /// <summary>
    /// 计时器：创建后即开始计时，由调用方每帧传入时间推进
    /// </summary>
    public class GameTimer
    {
        private float _time;

        public GameTimer(float maxTime, bool paused = false)
        {
            MaxTime = maxTime;
            IsRunning = !paused;
        }

        public float MaxTime { get; set; }

        public float Time => _time;

        public float RemainTime => Math.Max(0f, MaxTime - _time);

        public float Percent => MaxTime <= 0f ? 1f : Math.Min(1f, _time / MaxTime);

        public bool IsRunning { get; private set; }

        public bool IsFinished { get; private set; }

        /// <summary>
        /// 停止计时，参数决定是否记为已完成
        /// </summary>
        public void Finsh(bool isFinished)
        {
            IsRunning = false;
            IsFinished = isFinished;
        }

        /// <summary>
        /// 到时后停止并回调一次
        /// </summary>
        public void UpdateAsFinish(float deltaTime, Action onFinish)
        {
            if (!IsRunning) return;
            _time += deltaTime;
            if (_time >= MaxTime)
            {
                _time = MaxTime;
                Finsh(true);
                onFinish?.Invoke();
            }
        }

        /// <summary>
        /// 每到一次时间回调一次，然后重新计时
        /// </summary>
        public void UpdateAsRepeat(float deltaTime, Action onRepeat)
        {
            if (!IsRunning) return;
            _time += deltaTime;
            while (MaxTime > 0f && _time >= MaxTime)
            {
                _time -= MaxTime;
                onRepeat?.Invoke();
            }
        }
    }
}
