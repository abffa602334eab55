/*
 * OpenWebPage, wired to a button or event trigger, opens url through Application.OpenURL unless
 * url is null or empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class HyperlinkButton : MonoBehaviour
{
    // 建議：使用暴露的欄位讓你可以直接在Inspector調整目標網址，方便未來切換目標
    public string url = "https://example.com";

    // 外部呼叫：打開連結（Button或EventTrigger皆可連接）
    public void OpenWebPage()
    {
        if (!string.IsNullOrEmpty(url))
        {
            Application.OpenURL(url);
        }  
    }
}
