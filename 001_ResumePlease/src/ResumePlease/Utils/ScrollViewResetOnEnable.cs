using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.Utils
{
    /// <summary>
    /// 显示时把滚动视图回到顶部
    /// </summary>
    public class ScrollViewResetOnEnable : MonoBehaviour
    {
        public ScrollRect scrollRect;

        private void OnEnable()
        {
            ForceRefresh();
        }

        public void ForceRefresh()
        {
            // 1 is the top of a vertical ScrollRect. A missing scrollRect is skipped.
            if (scrollRect) scrollRect.verticalNormalizedPosition = 1f;
        }
    }
}
