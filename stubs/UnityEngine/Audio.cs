// Stand-in for Unity's audio: AudioSource keeps its clip, volume and play state (a blank clip is 0 s long, so PlayOneShot and a
// non-looping Play end at once); AudioMixer keeps its exposed float parameters.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            return true;
        }
        public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
    }
}

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;
        private bool _playing;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        /// <summary>Playing lasts as long as the clip: a blank clip stops at once unless it loops.</summary>
        public bool isPlaying => _playing && m_Clip != null && (m_Loop || m_Clip.length > 0);
        public AudioClip LastOneShot { get; private set; }

        public void Play() => _playing = true;
        public void Stop() => _playing = false;
        public void Pause() => _playing = false;
        public void UnPause() => _playing = m_Clip != null;
        public void PlayOneShot(AudioClip clip) => LastOneShot = clip;
    }
}
