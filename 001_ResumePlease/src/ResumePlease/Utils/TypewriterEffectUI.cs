using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace ResumePlease.Utils
{
    /// <summary>
    /// 打字机效果：同物体上的TMP文字逐字显示
    /// </summary>
    public class TypewriterEffectUI : MonoBehaviour
    {
        public float charInterval = 0.03f;

        public bool IsTyping { get; private set; }

        private string _text;
        private Action _onDone;

        public void PlayText(string text, Action onDone = null)
        {
            // A running text is stopped first, and its onDone is replaced without being called.
            StopTyping();
            _text = text;
            _onDone = onDone;
            IsTyping = true;
            // The coroutine runs up to its first wait right here, so an empty text calls onDone
            // before PlayText returns.
            StartCoroutine(Type(GetComponent<TMP_Text>()));
        }

        public void StopTyping()
        {
            StopAllCoroutines();
            IsTyping = false;
        }

        /// <summary>
        /// 打字中点一下：直接显示全文
        /// </summary>
        public void ShowFullText()
        {
            StopTyping();
            // onDone runs here as well, whether or not typing had finished.
            GetComponent<TMP_Text>().text = _text;
            _onDone?.Invoke();
        }

        private IEnumerator Type(TMP_Text label)
        {
            for (int i = 1; i <= _text.Length; i++)
            {
                // Each step shows one more character, so 20 characters at 0.03 s take about 0.6 s.
                label.text = _text.Substring(0, i);
                yield return new WaitForSeconds(charInterval);
            }
            IsTyping = false;
            _onDone?.Invoke();
        }
    }

    public static class UIAnimationAPI
    {
        /// <summary>
        /// 亮一下：图片淡入，再淡到endAlpha
        /// </summary>
        public static Tween DoBlinkOnce(UnityEngine.UI.Image image, float endAlpha, float duration)
        {
            // The total length is twice duration, so 0.2 gives 0.4 s.
            return DOTween.Sequence().Append(image.DOFade(1f, duration)).Append(image.DOFade(endAlpha, duration));
        }
    }
}
