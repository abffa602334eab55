/*
 * Sets the scrollbar handle size to a fixed value every frame, overriding any size set elsewhere
 * during that frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomScrollbar : MonoBehaviour
{
    public Scrollbar scrollbar;
    public float fixedSize = 0.2f; // 自定义的固定手柄大小，值范围是 0 到 1

    void Update()
    {
        if (scrollbar == null)
        {
            return;
        }

        scrollbar.size = fixedSize; // 强制将手柄大小设置为固定值
    }
}
