using System;
using ResumePlease.UI;
using BrabeLio.DialogSystem;

namespace ResumePlease.DormSystem.UI.Assistant
{
    /// <summary>
    /// 助手的对话框：打开后由DialogUIController播放对话
    /// </summary>
    public class DormAssistantDialogUIComponent : GameUIComponentBhv
    {
        public DialogUIController dialogUIController;

        /// <summary>
        /// hideOnComplete: 对话结束时关闭对话框
        /// </summary>
        public void Show(DialogSystemNodeGraph graph, bool hideOnComplete)
        {
            gameObject.SetActive(true);
            dialogUIController.StartDialog(graph, hideOnComplete ? Hide : (Action)null);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
