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

        public void PlayText(string text, Action onDone = null)
        {
            StopAllCoroutines();
            StartCoroutine(Type(GetComponent<TMP_Text>(), text, onDone));
        }

        private IEnumerator Type(TMP_Text label, string text, Action onDone)
        {
            for (int i = 1; i <= text.Length; i++)
            {
                label.text = text.Substring(0, i);
                yield return new WaitForSeconds(charInterval);
            }
            onDone?.Invoke();
        }
    }

    public static class UIAnimationAPI
    {
        /// <summary>
        /// 亮一下：图片淡入，再淡到endAlpha
        /// </summary>
        public static Tween DoBlinkOnce(UnityEngine.UI.Image image, float endAlpha, float duration)
        {
            return DOTween.Sequence().Append(image.DOFade(1f, duration)).Append(image.DOFade(endAlpha, duration));
        }
    }
}
