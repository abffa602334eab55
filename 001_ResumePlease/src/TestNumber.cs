/*
 * On enable, rolls a TextMeshPro number up to targetValue over duration seconds with a repeating
 * tick sound. Half a second after the roll's scheduled end, it activates next.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using BrabeLio;

public class TestNumber : MonoBehaviour
{
    public TextMeshProUGUI numberText; // 拖入你的文字组件
    public int targetValue = 25;      // 目标值
    public float startValue;          // 起始值
    public float duration = 2f;       // 滚动持续时间（秒）

    public GameObject next;
    
    public  float audioInterval = 0.1f; // 音效触发间隔（秒）
    void OnEnable()
    {
        
        StartCoroutine(ScrollNumber(targetValue, duration, audioInterval));
        Invoke(nameof(Next), duration + 0.5f);
    }

    IEnumerator ScrollNumber(float target, float duration, float audioInterval)
    {
        float elapsedTime = 0f;
        float nextAudioTime = 0f; // 下次音效触发的时间

        while (elapsedTime < duration)
        {
            // Lerping toward target + 1 and flooring lets the last whole number appear. From 0 to
            // 25 over 2 s, t = 0.98 gives 25.48, shown as 25.
            float currentValue = Mathf.Lerp(startValue, target + 1, elapsedTime / duration);
            numberText.text = Mathf.FloorToInt(currentValue).ToString();
            
            // 到了触发时间就发音效
            if (elapsedTime > nextAudioTime)
            {
                GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Settle_SelectedField);
                nextAudioTime += audioInterval;
            }

            // 累加时间
            elapsedTime += Time.deltaTime;
            yield return null; // 等待下一帧
            // The next pass overwrites this, so the "p" form stays only after the final frame.
            numberText.text = $"{target}p";
        }

        
    }
    
    private void Next()
    {
        next.SetActive(true);
    }
}
