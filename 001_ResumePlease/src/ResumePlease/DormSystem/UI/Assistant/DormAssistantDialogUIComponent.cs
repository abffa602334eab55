using System;
using ResumePlease.UI;
using BrabeLio.DialogSystem;
using GardeRen.Core.Singletons;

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
            // With hideOnComplete false, no completion callback is passed, so the box stays open
            // until Hide is called. The cast gives the conditional a delegate type.
            dialogUIController.StartDialog(graph, hideOnComplete ? Hide : (Action)null);
        }

        /// <summary>
        /// 显示对话框，播放别处已经开始的对话（下班场景）
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
            // This plays the graph already held by DialogSystemManager with no completion
            // callback, so closing is left to Hide.
            dialogUIController.StartDialog(SingletonEntity<DialogSystemManager>.Instance.graph, null, false);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
