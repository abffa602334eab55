/*
 * Springs a ScrollRect's content back inside a vertical range after it is moved past either end.
 * The range is rebuilt each time EventManager delivers "OnDormScreenStateChange", using the
 * message's item count and the layout spacing. Once the anchored y leaves the range, Update starts
 * the BounceBack coroutine. It eases the content toward the limit it crossed each frame and snaps
 * it when it is within 0.1 units.
 */
using UnityEngine;
using UnityEngine.UI;
using Basic;
using UnityEngine.Serialization;

public class ScrollRectBounce : MonoBehaviour
{
    public ScrollRect scrollRect;
    public float bounceSpeed = 2f; // 弹性速度

    private RectTransform contentRect;
    [FormerlySerializedAs("minPosition")] [SerializeField] private Vector2 upPosition;
    [FormerlySerializedAs("maxPosition")] [SerializeField] private Vector2 downPosition;
    [SerializeField] private VerticalLayoutGroup verticalLayoutGroup; // 引用 Vertical Layout Group 组件
    [SerializeField] private Transform contentTransformParent;
    [SerializeField] private int childItemCount = 0;
    /// <summary>
    /// Number of items that fit without scrolling; with this many or fewer items the lower limit
    /// stays at zero.
    /// </summary>
    private int childItemHeightFullScreenCount = 4;
    /// <summary>
    /// Stays true while BounceBack runs, so Update starts only one coroutine at a time.
    /// </summary>
    private bool isBouncing = false;
    [SerializeField]

    void Awake()
    {
        // 监听宿舍中界面开关灯事件
        EventManager.Instance.StartListening("OnDormScreenStateChange", CalculateBounds);
    }

    void OnDestroy()
    {
        EventManager.Instance.StopListening("OnDormScreenStateChange", CalculateBounds);
    }

    void Start()
    {
        contentRect = scrollRect.content;
        
    }

    void Update()
    {
        if (!isBouncing)
        {
            // 检查是否超出边界
            if (contentRect.anchoredPosition.y < upPosition.y ||
                contentRect.anchoredPosition.y > downPosition.y)
            {
                isBouncing = true;
                StartCoroutine(BounceBack());
            }
        }
        
    }

    void CalculateBounds(System.Collections.Generic.Dictionary<string, object> message)
    {
        
        // The message must hold an int under "itemCount", or the unboxing cast throws. Example: 7
        // items with spacing 30 give downPosition.y = (7 - 4) * 30 = 90, so content y may range
        // from 0 to 90.
        int currentCount=(int)message["itemCount"];
        Debug.Log("is calculating");
        childItemCount=this.contentTransformParent.childCount;
        foreach (Transform    child in contentTransformParent)
        {
            Debug.Log(child.name);
        }
        upPosition = new Vector2(0, 0);
        if (childItemHeightFullScreenCount > currentCount)
        {
            downPosition = new Vector2(0, 0);
        }
        else
        {
            downPosition = new Vector2(0, (currentCount - childItemHeightFullScreenCount) * verticalLayoutGroup.spacing);
        }
            

    }
    System.Collections.IEnumerator BounceBack()
    {
        while (isBouncing)
        {
            if (contentRect.anchoredPosition.y < upPosition.y)
            {
                // A Lerp with t = deltaTime * bounceSpeed closes a fixed share of the gap each
                // frame. At 60 fps with speed 2 that is about 3.3%, so the motion slows near the
                // limit.
                contentRect.anchoredPosition = Vector2.Lerp(contentRect.anchoredPosition, upPosition, Time.deltaTime * bounceSpeed);
            }
            else if (contentRect.anchoredPosition.y > downPosition.y)
            {
                contentRect.anchoredPosition = Vector2.Lerp(contentRect.anchoredPosition, downPosition, Time.deltaTime * bounceSpeed);
            }

            // 当位置接近边界时停止
            if (Vector2.Distance(contentRect.anchoredPosition, upPosition) < 0.1f ||
                Vector2.Distance(contentRect.anchoredPosition, downPosition) < 0.1f)
            {
                contentRect.anchoredPosition = (contentRect.anchoredPosition.y < upPosition.y) ? upPosition : downPosition;
                isBouncing = false;
            }

            yield return null;
        }
    }
}
