// Stand-in for Unity's VideoPlayer: a clip is blank and 0 s long, so Prepare finishes on the next frame and Play ends at once (loopPointReached).

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object { }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        [SerializeField] private VideoClip m_Clip;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private bool m_Looping;
        private int _prepareFrame = -1;
        private bool _prepared;

        public event EventHandler loopPointReached;

        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public bool isLooping { get => m_Looping; set => m_Looping = value; }
        public bool isPlaying { get; private set; }
        public bool isPrepared
        {
            get
            {
                if (!_prepared && _prepareFrame >= 0 && Time.frameCount > _prepareFrame) _prepared = true;
                return _prepared;
            }
        }

        public void Prepare()
        {
            if (_prepareFrame < 0) _prepareFrame = Time.frameCount;
        }

        /// <summary>A blank clip has no frames: playing reaches its end straight away (a looping one keeps playing).</summary>
        public void Play()
        {
            _prepared = true;
            isPlaying = m_Looping;
            if (!m_Looping) loopPointReached?.Invoke(this);
        }

        public void Pause() => isPlaying = false;

        public void Stop() => isPlaying = false;

        private void Awake()
        {
            if (m_PlayOnAwake && enabled) Play();
        }
    }
}
