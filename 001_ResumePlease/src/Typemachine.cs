/*
 * Types the settlement label into a TextMeshProUGUI one character at a time, shrinking the font to
 * fit, then activates OVER. OnEnable loads the text and clears the display without starting.
 * StartTyping begins typing, and Update then adds one character each time the timer passes the
 * interval. A left click or SkipTyping shows the full text at once, and an empty label activates
 * OVER immediately.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using ResumePlease.Interview;

public class Typemachine : MonoBehaviour
{
    /// <summary>
    /// 每个字符的输入间隔时间（秒）
    /// </summary>
    public float charsPerSecond = 0.2f;
    /// <summary>
    /// Seconds since the last character. It is reset to 0 rather than reduced, so at most one
    /// character appears per frame.
    /// </summary>
    float timer;

    /// <summary>
    /// 我要打在屏幕上的内容
    /// </summary>
    string words;

    /// <summary>
    /// 是否启用
    /// </summary>
    bool isActive = false;

    /// <summary>
    /// 打字的地方（TextMeshProUGUI组件）
    /// </summary>
    public TextMeshProUGUI myText;

    /// <summary>
    /// 当前正在打哪一个字符
    /// </summary>
    int currentPos = 0;

    public GameObject OVER;

    [Header("Auto Shrink")]
    public float minFontSize = 18f;

    /// <summary>
    /// Authored font size, captured once and used as the auto-size maximum.
    /// </summary>
    float originalFontSize;

    void Awake()
    {
        if (myText != null)
        {
            originalFontSize = myText.fontSize;
            SetupAutoShrink();
        }
    }

    /// <summary>
    /// 判断文字是否在打印时使用
    /// </summary>
    /// <returns></returns>
    public bool IsTyping()
    {
        return isActive;
    }

    /// <summary>
    /// 跳过打字动画，直接显示完整文字
    /// </summary>
    public void SkipTyping()
    {
        if (isActive)
        {
            // 直接显示完整文字
            myText.text = words;
            RefreshTextAutoSize();
            OnFinish();
        }
        else
        {
            // Even when not typing, the full text is shown and OVER activated, without touching
            // the timer or the position.
            myText.text = words;
            RefreshTextAutoSize();
            OVER.SetActive(true);
        }
    }

    /// <summary>
    /// 开始打字
    /// </summary>
    public void StartTyping()
    {
        if (!isActive)
        {
            // 重新获取要显示的内容
            words = InterviewManager.Instance.settlementModel.GetSettlementBILabel().Value;

            // The label is read again here, so text changed since OnEnable is used.
            if (!string.IsNullOrEmpty(words))
            {
                isActive = true;

                // 重置计时器和位置
                timer = 0;
                currentPos = 0;

                // 重置文本
                myText.text = "";
                RefreshTextAutoSize();
            }
            else
            {
                OVER.SetActive(true);
            }
        }
    }

    void OnEnable()
    {
        // 在OnEnable时获取并设置words
        words = InterviewManager.Instance.settlementModel.GetSettlementBILabel().Value;

        // 重置计时器和位置
        timer = 0;
        currentPos = 0;

        // 确保charsPerSecond不为0，避免除零错误
        charsPerSecond = Mathf.Max(0.1f, charsPerSecond);

        if (myText != null)
        {
            // Refresh original font size in case font/asset changes between open
            if (originalFontSize <= 0) originalFontSize = myText.fontSize;
            SetupAutoShrink();
        }

        // 重置文本
        myText.text = "";
        RefreshTextAutoSize();

        // Typing stays off until StartTyping; enabling alone only clears the text.
        isActive = false;
    }

    void Update()
    {
        // Typing advances before the click check, so a click in the same frame still shows the
        // rest.
        OnStartWriter();

	    //检测鼠标左键单击
        if (isActive && InputCompat.LeftClickDown())
        {
            SkipTyping();
        }
    }

    void OnStartWriter()
    {
        if (isActive)
        {
            timer += Time.deltaTime;

            // With the interval at 0.2 s, a 20-character text takes about 4 s.
            if (timer >= charsPerSecond)
            {
                timer = 0;
                currentPos += 1;
                currentPos = Mathf.Min(currentPos, words.Length);

                myText.text = words.Substring(0, currentPos);
                RefreshTextAutoSize();

                if (currentPos >= words.Length)
                {
                    OnFinish();
                }
            }
        }
    }

    void OnFinish()
    {
        isActive = false;
        timer = 0;
        currentPos = 0;
        OVER.SetActive(true);
    }

    void SetupAutoShrink()
    {
        if (myText == null) return;
        // Auto-sizing lets TextMeshPro pick a size between minFontSize and the original size to
        // fit the rect.
        myText.enableAutoSizing = true;
        myText.fontSizeMax = originalFontSize;
        myText.fontSizeMin = minFontSize;
    }

    void RefreshTextAutoSize()
    {
        // ForceMeshUpdate regenerates the text now, so the auto size is recalculated in the same
        // frame.
        if (myText == null) return;
        // Force re-layout for single-line auto size
        myText.ForceMeshUpdate();
    }
}
