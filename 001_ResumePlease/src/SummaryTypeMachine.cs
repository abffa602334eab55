/*
 * Types a feedback text out one character at a time and activates the OVER object when typing
 * finishes or is skipped. OnEnable resets the position, reads the whole text from the feedback
 * component and starts typing unless the text is a single space. Update then adds one character
 * each time the timer passes charsPerSecond seconds, and a left click skips straight to the full
 * text.
 */
using TMPro;
using ResumePlease.UI.Assessment.Step1;
using UnityEngine;

public class SummaryTypeMachine : MonoBehaviour
{
    private float timer = 0f;             // 计时器，用于控制字符输出的频率
    private string words;                 // 存储要逐步显示的完整字符串
    private bool isActive = false;        // 控制是否开始文字动画
    public TextMeshProUGUI myText;        
    public float charsPerSecond = 0.2f;   // 每个字符的显示间隔（秒），值越小速度越快
    private int currentPos;
    public GameObject OVER;
    
    public DemoAssessmentStep1FeedbackComponentUI Comment;

    private void OnEnable()
    {
        // Resets the typing state on every enable and floors the interval at 0.1 s per character,
        // so at most ten characters appear per second.
        timer = 0f;
        currentPos = 0;
        // 确保字符速度参数是有效的
        charsPerSecond=Mathf.Max(0.1f,charsPerSecond);
        myText.text = "";
        words = Comment.successTextBuilder.ToString();
        if (words != " ")
        {
            isActive=true;
            
        }
        else
        {
            OVER.SetActive(true);
        }
       
    }

    // Update is called once per frame
    void Update()
    {
        // 总是执行文字动画逻辑
        OnStartWriter();
        
        // 当文字动画激活且用户按下左键时，跳过动画
        if (isActive&&InputCompat.LeftClickDown())
        {
            SkipTyping();
        }
    }
    
    // 立即显示全部文本的方法
    void SkipTyping()
    {
        if (isActive)
        {
            myText.text = Comment.successTextBuilder.ToString(); // 直接显示全部文本
            OnFinish();          // 调用完成方法
        }
    }

    //开始文字输出特效
    public void StartEffect()
    {
        isActive = true;
    }

    //真正的特效代码
    void OnStartWriter()
    {
        // 如果没有开始文字输出则直接后退出方法本身
        if (!isActive) return;
        //开始计时
        timer += Time.deltaTime;//由上一帧到这一帧的时间
        //当计时器超过了文字输出的速度就开始输出
        if (timer >= charsPerSecond)
        {
            //注意在输出之后应该将计时器归零，以便为下一次计时做准备
            timer = 0;
            //currentPos是一个标记位置的东东
            currentPos++;
            myText.text = words.Substring(0, currentPos);
            GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Interaction4);
            //如果当前位置 大于 words 字符串的长度就说明动画结束了
            if (currentPos >= words.Length)
            {
                OnFinish();
            }
        }
    }

    //当文字动画结束后会执行的动作
    void OnFinish()
    {
        isActive = false;
        // The counters are reset, so a later StartEffect types the same stored text again from its
        // first character.
        timer = 0;
        currentPos = 0;
        OVER.SetActive(true); // 激活"OVER"标记
    }
}
