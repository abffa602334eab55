/*
 * Rewraps this object's TMP_Text once at Start. Line breaks go between space-separated words so
 * that lines fit the RectTransform width, and each trial line is measured with the component's own
 * font settings.
 */
using UnityEngine;
using TMPro;

public class TMPFix : MonoBehaviour
{
    private TMP_Text textMeshPro;
    private RectTransform container;

    void Start()
    {
        // Get the TMP_Text component
        if (textMeshPro == null)
        {
            textMeshPro = GetComponent<TMP_Text>();
        }

        // Get the container RectTransform
        if (container == null)
        {
            container = GetComponent<RectTransform>();
        }

        // Handle line breaking
        string wrappedText = InsertLineBreaks(textMeshPro.text, container.rect.width);
        textMeshPro.text = wrappedText;
    }

    private string InsertLineBreaks(string inputText, float maxWidth)
    {
        // Split the input text into words
        string[] words = inputText.Split(' ');
        string lineBrokenText = "";
        string currentLine = "";

        foreach (string word in words)
        {
            // 嘗試添加單詞到當前行
            string testLine = currentLine == "" ? word : currentLine + " " + word;

            // 計算當前行的寬度
            textMeshPro.text = testLine;

            // A line breaks only when it would overflow and already holds a word, so a word wider
            // than maxWidth still gets its own line; e.g. for A B C where "A B" fits but "A B C"
            // does not, the result is "A B\nC".
            if (textMeshPro.preferredWidth > maxWidth && currentLine != "")
            {
                // 添加掛起行
                lineBrokenText += currentLine + "\n";
                currentLine = word; // 添加新一行
            }
            else
            {
                currentLine = testLine; // 添加到當前行
            }
        }

        // 保存剩下的一行
        lineBrokenText += currentLine;

        return lineBrokenText;
    }
}
