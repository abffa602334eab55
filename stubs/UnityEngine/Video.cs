// Stand-in for Unity's VideoPlayer: a clip is blank and 0 s long, so Prepare finishes on the next frame and Play ends at once (loopPointReached).
using System;

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public double length => 0;
    }

    public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }
    public enum VideoSource { VideoClip, Url }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        [SerializeField] private VideoClip m_Clip;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private bool m_Looping;
        private int _prepareFrame = -1;
        private bool _prepared;

        public event EventHandler loopPointReached;
        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event ErrorEventHandler errorReceived;

        public VideoClip clip { get => m_Clip; set { m_Clip = value; _prepared = false; } }
        public string url { get; set; }
        public VideoSource source { get; set; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public bool isLooping { get => m_Looping; set => m_Looping = value; }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isPrepared
        {
            get
            {
                if (!_prepared && _prepareFrame >= 0 && Time.frameCount > _prepareFrame)
                {
                    _prepared = true;
                    prepareCompleted?.Invoke(this);
                }
                return _prepared;
            }
        }
        public double time { get; set; }
        public long frame { get; set; }
        public double length => 0;
        public float playbackSpeed { get; set; } = 1f;
        public VideoRenderMode renderMode { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Texture texture => targetTexture;
        public bool waitForFirstFrame { get; set; } = true;
        public bool skipOnDrop { get; set; } = true;

        public void Prepare()
        {
            if (_prepareFrame < 0) _prepareFrame = Time.frameCount;
        }

        /// <summary>A blank clip has no frames: playing reaches its end straight away (a looping one keeps playing).</summary>
        public void Play()
        {
            _prepared = true;
            isPlaying = true;
            isPaused = false;
            started?.Invoke(this);
            if (!m_Looping)
            {
                isPlaying = false;
                loopPointReached?.Invoke(this);
            }
        }

        public void Pause()
        {
            isPlaying = false;
            isPaused = true;
        }

        public void Stop()
        {
            isPlaying = false;
            isPaused = false;
            time = 0;
        }

        private void Awake()
        {
            if (m_PlayOnAwake && enabled) Play();
        }
    }
}
