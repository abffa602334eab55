using BrabeLio.UI;

namespace ResumePlease
{
    /// <summary>
    /// Narrows Panel to GameUIPanelBhv. The as-cast gives null for any other panel type.
    /// </summary>
    public class GameUIComponentBhv : BaseUIComponentBhv<UIPanelEnum>
    {
        public new GameUIPanelBhv Panel
        {
            get => base.Panel as GameUIPanelBhv;
        }
    }
}
