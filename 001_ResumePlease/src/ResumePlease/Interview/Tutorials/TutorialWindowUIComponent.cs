using UnityEngine.UI;

namespace ResumePlease.Interview.Tutorials
{
    /// <summary>
    /// 教程的说明窗口：开始时隐藏，由教程的步骤打开；它的按钮进入教程的下一步
    /// </summary>
    public class TutorialWindowUIComponent : GameUIComponentBhv
    {
        public Button nextButton;

        private BaseTutorial _tutorial;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // The lambda reads _tutorial at click time. BindTutorial must run before the first
            // click, or NextStep is called on null.
            nextButton.onClick.AddListener(() => _tutorial.NextStep());
            gameObject.SetActive(false);
        }

        public void BindTutorial(BaseTutorial tutorial)
        {
            _tutorial = tutorial;
        }
    }

    /// <summary>
    /// 按顺序执行步骤的教程（步骤的做法见BaseDormTutorial）
    /// </summary>
    public abstract class BaseTutorial : BaseDormTutorial
    {
    }
}
