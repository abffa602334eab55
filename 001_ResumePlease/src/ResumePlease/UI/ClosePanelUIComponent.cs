using UnityEngine.UI;

namespace ResumePlease.UI
{
    /// <summary>
    /// 关闭按钮：点击后关闭（弹出）所在的面板
    /// </summary>
    public class ClosePanelUIComponent : GameUIComponentBhv
    {
        public Button button;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // PopPanel is given no panel, so GameUIManager decides which one closes.
            button.onClick.AddListener(() => GameUIManager.Instance.PopPanel());
        }
    }
}
