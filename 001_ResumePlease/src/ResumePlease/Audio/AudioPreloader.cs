using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ResumePlease.Audio
{
    /// <summary>
    /// Loads the audio data of every configured clip in the background, a few per frame, so the first
    /// play of a clip does not wait for it.
    /// </summary>
    public class AudioPreloader : MonoBehaviour
    {
        /// <summary>
        /// Example: 10 clips yield after the 4th and the 8th, so loading finishes in the third
        /// frame.
        /// </summary>
        private const int ClipsPerFrame = 4;

        public bool IsDone { get; private set; }

        public void StartLoad(GameAudioSettingSo setting)
        {
            IsDone = false;
            StartCoroutine(Load(CollectClips(setting)));
        }

        private static List<AudioClip> CollectClips(GameAudioSettingSo setting)
        {
            var clips = new List<AudioClip>();
            // With no setting the list is empty, and IsDone is already true when StartLoad
            // returns.
            if (setting == null) return clips;
            setting.bgmSettings.ForEach(item => clips.Add(item.clip));
            setting.weatherSFXSettings.ForEach(item => clips.Add(item.clip));
            foreach (var audioSetting in setting.audioSettings)
            {
                if (audioSetting is CustomAudioSetting custom)
                {
                    clips.Add(custom.clip?.clip);
                }
                else if (audioSetting is ButtonAudioSetting button)
                {
                    clips.Add(button.buttonClick?.clip);
                    clips.Add(button.buttonHover?.clip);
                    clips.Add(button.buttonDisable?.clip);
                }
            }
            // Nulls are removed here so Load can read loadState without checks.
            clips.RemoveAll(clip => clip == null);
            return clips;
        }

        private IEnumerator Load(List<AudioClip> clips)
        {
            for (int i = 0; i < clips.Count; i++)
            {
                // Clips already loading or loaded are left alone. IsDone marks that every load was
                // requested, not that loadState reached Loaded.
                if (clips[i].loadState == AudioDataLoadState.Unloaded)
                {
                    clips[i].LoadAudioData();
                }
                if ((i + 1) % ClipsPerFrame == 0)
                {
                    yield return null;
                }
            }
            IsDone = true;
        }
    }
}
