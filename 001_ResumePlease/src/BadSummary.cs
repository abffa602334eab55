/*
 * Types Comment's fault text into myText one character per interval, playing a sound for each
 * character, and activates OVER when typing ends. charsPerSecond is the number of seconds between
 * characters. A left click while typing shows the whole text at once. A text of a single space
 * skips typing entirely.
 */
using ResumePlease.UI.Assessment.Step1;
using TMPro;
using UnityEngine;
using GardeRen.Core;
using BrabeLio;

public class BadSummary : MonoBehaviour
{
    public float charsPerSecond = 0.2f;//弹幕功效所需
    private float timer = 0.0f;//弹幕功效所需
    private string words;
    //是否激活弹幕效果
    bool isActive = false;
    // 文本组件
    public TextMeshProUGUI myText;
    //用作判断当前渲染到哪里
    private int currentPos = 0;
    
    public GameObject OVER;

    public DemoAssessmentStep1FeedbackComponentUI Comment;
    
    private void OnEnable()
    {
        timer = 0;
        // Clamping to 0.1 seconds means at most ten characters a second.
        charsPerSecond = Mathf.Max(0.1f, charsPerSecond);
        myText.text = "";
        words = Comment.faultTextBuilder.ToString();
        // A lone space counts as nothing to type, so OVER appears at once.
        if (words != " ")
            isActive = true;
        else OVER.SetActive(true);
    }

    private void Update()//总开关，激活之后开始进行
    {
        OnStartWriter();
        if (isActive && InputCompat.LeftClickDown())
        {
            SkipTyping();
        }
    }
    private void SkipTyping()
    {
        if (isActive)
        {
            // Skipping reads the builder again rather than using the cached words.
            myText.text = Comment.faultTextBuilder.ToString();
            OnFinish();
        }
    }
    //激活弹幕效果（总开关）
    public void StartEffect()
    {
        isActive = true;
    }
    
    private void OnStartWriter()//渲染效果
    {
        if (isActive == true)
        {
            timer += Time.deltaTime;
            if (timer>=charsPerSecond)
            {
                timer = 0;
                currentPos++;
                // Example: "abc" at 0.2 seconds shows "a" at 0.2, "ab" at 0.4 and "abc" at 0.6,
                // then finishes.
                myText.text = words.Substring(0, currentPos);
                SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Interaction4);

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
        // Resetting the position lets a later StartEffect type from the first character again.
        currentPos = 0;
        OVER.SetActive(true);
    }
        
}
