using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.Utils
{
    /// <summary>
    /// 逐帧动画：按帧间隔换图，播完一遍回调一次（循环时接着播）
    /// </summary>
    public class FrameAnimationPlayer : MonoBehaviour
    {
        public Image image;
        public List<Sprite> frames = new List<Sprite>();
        public float frameTime = 0.1f;

        private bool _playing;
        private bool _loop;
        private float _time;
        private Action _onFinished;

        public void Play(bool loop, Action onFinished)
        {
            _loop = loop;
            _onFinished = onFinished;
            _time = 0;
            _playing = true;
        }

        public void ResetAnimationInternal()
        {
            _playing = false;
            _time = 0;
            if (image && frames.Count > 0) image.sprite = frames[0];
        }

        private void Update()
        {
            if (!_playing) return;
            _time += Time.deltaTime;
            // With frameTime 0.1 and 5 frames, 0.25 s gives frame 2, and the pass ends at 0.5 s.
            int frame = (int)(_time / frameTime);
            if (image && frames.Count > 0) image.sprite = frames[frame % frames.Count];
            // An empty frame list still ends after one frameTime.
            if (frame < Mathf.Max(1, frames.Count)) return;
            _playing = _loop;
            _time = 0;
            // The callback is cleared before it runs, so it fires only once even when looping. A
            // Play called from inside it keeps its new callback.
            var onFinished = _onFinished;
            _onFinished = null;
            onFinished?.Invoke();
        }
    }
}
