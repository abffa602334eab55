/*
 * Shows textChunks one at a time on textElement. Each chunk fades in, a continue click fades it
 * out and starts the next, and a click while the last chunk is shown loads the scene at
 * nextSceneIndex. isFading is true during both fades, so clicks made then do nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class TextManager : MonoBehaviour
{
    public TMP_Text textElement;          // TMP_Text 元素
    public GameObject continueButton;     // 继续按钮
    public string[] textChunks;           // 文本段落
    public int nextSceneIndex;            // 下一个场景的索引
    private int currentChunkIndex = 0;    // 当前显示的文本段落索引
    private bool isFading = false;        // 是否正在进行淡入淡出效果

    void Start()
    {
        // 启动第一段文本的淡入效果
        StartCoroutine(FadeInText());
    }

    // 继续按钮点击时调用
    public void ContinueButtonClicked()
    {
        // With 3 chunks, clicks at index 0 and 1 move on; at index 2 the scene loads at once,
        // without a fade out.
        if (!isFading && currentChunkIndex < textChunks.Length - 1)
        {
            StartCoroutine(FadeOutText());  // 开始淡出当前文本
        }
        else if (!isFading && currentChunkIndex >= textChunks.Length - 1)
        {
            SceneManager.LoadScene(nextSceneIndex);  // 播放完最后一段后跳转场景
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
            // Alpha gains the frame time each frame, so going from 0 to 1 takes about one second
            // at any frame rate.
            textElement.alpha += Time.deltaTime;
            yield return null;
        }

        isFading = false;

        // 确保继续按钮显示
        continueButton.SetActive(true);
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
