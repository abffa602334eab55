/*
 * Plays an ending sequence: each string in textChunks fades in on textElement, and a continue
 * click fades it out and fades the next one in. isFading is true during either fade, so clicks
 * made then are ignored. Once the last chunk is on screen, a click shows the popup background and
 * its button, and the popup button's handler loads the scene at nextSceneIndex.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class EndingSceneControl : MonoBehaviour
{
    public TMP_Text textElement;          // TMP_Text 元素
    public TMP_Text popupText;         // TMP_Text 元素
    public GameObject continueButton;     // 继续按钮
    public string[] textChunks;           // 文本段落
    public int nextSceneIndex;            // 下一个场景的索引
    /// <summary>
    /// Index into textChunks of the text on screen; only FadeOutText advances it, and only after
    /// its fade has finished.
    /// </summary>
    private int currentChunkIndex = 0;    // 当前显示的文本段落索引
    private bool isFading = false;        // 是否正在进行淡入淡出效果

    public Image PopupBackground;  //弹出界面背景
    public string[] popupTexts; // 弹出选项的文本
    public GameObject continueButtonforPopup;     // 继续按钮

    void Start()
    {
        // 启动第一段文本的淡入效果
        StartCoroutine(FadeInText());
        PopupBackground.gameObject.SetActive(false);  // 隐藏弹窗
        continueButtonforPopup.SetActive(false);
    }

    // 继续按钮点击时调用
    public void ContinueButtonClicked()
    {
        // With 3 chunks, clicks at index 0 and 1 fade out to the next chunk; at index 2, which
        // equals Length - 1, the branch below shows the popup instead.
        if (!isFading && currentChunkIndex < textChunks.Length - 1)
        {
            StartCoroutine(FadeOutText());  // 开始淡出当前文本
        }
        else if (!isFading && currentChunkIndex >= textChunks.Length - 1)
        {
            PopupBackground.gameObject.SetActive(true);  // 显示弹出背景
            continueButtonforPopup.SetActive(true);  // 激活继续按钮
        }
    }

    // 淡入当前文本的方法
    IEnumerator FadeInText()
    {
        isFading = true;

        // 设置当前段落文本
        textElement.text = textChunks[currentChunkIndex];

        // 设置初始透明度为0
        textElement.alpha = 0;

        // 显示继续按钮
        continueButton.SetActive(true);

        // 淡入效果：逐渐增加透明度
        while (textElement.alpha < 1)
        {
            // Alpha gains the frame time each frame, so 0 to 1 takes about one second at any frame
            // rate, e.g. about 60 steps of 0.0167 at 60 fps.
            textElement.alpha += Time.deltaTime;
            yield return null;
        }

        isFading = false;

        // 确保继续按钮显示
        continueButton.SetActive(true);
    }

// 按钮点击时跳转到指定的场景
    public void HandlePopupButtonClicked()
    {
        SceneManager.LoadScene(nextSceneIndex);  // 跳转场景
    }
    
    // 淡出当前文本的方法
    IEnumerator FadeOutText()
    {
        isFading = true;

        // 淡出效果：逐渐减少透明度
        while (textElement.alpha > 0)
        {
            textElement.alpha -= Time.deltaTime;
            yield return null;
        }

        // 完成淡出后，进入下一段文本
        currentChunkIndex++;

        // 添加调试信息
        Debug.Log("Next chunk index: " + currentChunkIndex);

        // 确保索引不越界
        if (currentChunkIndex < textChunks.Length)
        {
            StartCoroutine(FadeInText());  // 开始淡入下一段文本
        }
        else
        {
            // 播放完所有段落后，跳转到下一个场景
            Debug.Log("No more text chunks. Transitioning to next scene.");
            SceneManager.LoadScene(nextSceneIndex);
        }
    }
}
