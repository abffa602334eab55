/*
 * A UI component that adds no behaviour of its own; its OnEnable only calls the base.
 */
namespace ResumePlease.UI.SecondaryRight
{
    public class TutorialPanel : GameUIComponentBhv
    {
        protected override void OnEnable()
        {
            base.OnEnable();
        }
    }
}
