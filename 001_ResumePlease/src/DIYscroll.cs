/*
 * Drag-scrolls a content rect vertically with the left mouse button, then lets it drift with
 * decaying speed after release. Update moves the content by the scaled pointer delta while the
 * button is held and stores that step as velocity. On release, a coroutine keeps adding velocity
 * each frame while easing it toward zero. Both paths clamp the content's y position through
 * LimitScroll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DIYscroll : MonoBehaviour
{
    public RectTransform content;  // Content区域
    public float scrollSpeed = 0.5f;  // 滚动速度（相对较慢）
    private Vector2 lastMousePosition;
    private Vector2 velocity; // 滚动的惯性速度

    void Update()
    {
        // 如果鼠标按下，记录鼠标位置
        if (InputCompat.LeftClickDown())
        {
            lastMousePosition = InputCompat.PointerPos();
            velocity = Vector2.zero; // 清空惯性速度
        }

        // 如果鼠标按住，进行滚动
        if (Input.GetMouseButton(0))
        {
            Vector2 currentMousePosition = InputCompat.PointerPos();
            Vector2 delta = currentMousePosition - lastMousePosition;
            delta.x = 0f; // 只在Y轴滚动

            // 只有在鼠标移动时才更新Content的位置
            content.anchoredPosition += delta * scrollSpeed;  // 滚动较慢

            // 更新最后鼠标位置
            lastMousePosition = currentMousePosition;

            // 更新速度
            velocity = delta * scrollSpeed;
        }

        // 如果鼠标松开，保持惯性滚动
        if (Input.GetMouseButtonUp(0))
        {
            StartCoroutine(InertiaScroll());
        }

        // 限制滚动范围
        LimitScroll();
    }

    // 惯性滚动
    IEnumerator InertiaScroll()
    {
        // Stops once speed falls to 0.1 units per frame. Each frame keeps only part of the
        // velocity: for example, at a deltaTime of 0.02 the Lerp factor is 0.1, so 90% remains.
        while (velocity.magnitude > 0.1f)
        {
            content.anchoredPosition += velocity;
            
            // 减速效果
            velocity = Vector2.Lerp(velocity, Vector2.zero, Time.deltaTime * 5f);

            // 限制滚动范围
            LimitScroll();
            yield return null;
        }
    }

    // 限制Content的滚动范围
    void LimitScroll()
    {
        float minY = 0f;  // Content的顶部
        float maxY = content.sizeDelta.y - GetComponent<RectTransform>().sizeDelta.y;  // Content的可滚动范围

        Vector2 clampedPosition = content.anchoredPosition;
        clampedPosition.y = Mathf.Clamp(clampedPosition.y, minY, maxY);
        content.anchoredPosition = clampedPosition;
    }
}
