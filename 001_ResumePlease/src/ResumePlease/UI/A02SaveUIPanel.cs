using ResumePlease.Utils;
using UnityEngine.UI;

namespace ResumePlease.UI
{
    /// <summary>
    /// A02的存档界面：存到新存档或覆盖选中的存档
    /// </summary>
    public class A02SaveUIPanel : SoltListUIPanel
    {
        public Button newSoltButton;
        public Button closeButton;

        public override void OnStart()
        {
            base.OnStart();
            // Refresh after saving so the slot list includes the new save.
            newSoltButton.onClick.AddListener(() =>
            {
                GameSaveManager.Instance.SaveNewSolt();
                Refresh();
            });
            closeButton.onClick.AddListener(() => GameUIManager.Instance.PopPanel());
        }

        protected override void BindSolt(SoltHeadDataBinder solt, SoltHeadData soltHead)
        {
            solt.button.onClick.AddListener(() =>
            {
                // A click overwrites the chosen slot at once, with no confirmation in this panel,
                // then refreshes the list.
                GameSaveManager.Instance.CoverSolt(soltHead.id, false);
                Refresh();
            });
        }
    }
}
