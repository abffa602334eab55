using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ImageSwitcher : MonoBehaviour
{
    public Canvas phone;          // 第一张图片
    public Image image2;          // 第二张图片
    public Button continueButton; // “Continue” 按钮
    public Button completeButton;  // “Complete” 按钮
    public int nextSceneIndex;            // 下一个场景的索引

    // Start is called before the first frame update
    void Start()
    {
        // 初始时显示第一张图，隐藏第二张图
        phone.gameObject.SetActive(true);
        // The phone canvas stays active when image2 appears, so image2 must be drawn over it.
        image2.gameObject.SetActive(false);
        completeButton.gameObject.SetActive(false);
    }

    // 继续按钮的点击事件
    public void ContinueButtonClicked()
    {
        // 显示第二张图与完成按钮
        image2.gameObject.SetActive(true);
        completeButton.gameObject.SetActive(true);
    }

    // 完成按钮的点击事件
    public void CompleteButtonClicked()
    {
        // 跳转到下一个场景
        SceneManager.LoadScene(nextSceneIndex);
    }
}
