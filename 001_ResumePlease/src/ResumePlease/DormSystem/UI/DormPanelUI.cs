using System;
using System.Collections.Generic;
using Basic;
using ResumePlease.DormSystem.UI.Assistant;
using ResumePlease.Interview.Tutorials;
using UnityEngine;
using GardeRen.Core.Singletons;
using BrabeLio.DialogSystem;

namespace ResumePlease.DormSystem.UI
{
    /// <summary>
    /// 宿舍房间：点屏幕、窗户、日历、门各自打开电脑、窗外、日历和结束一天的对话；房间里的通知和第一天的教程也显示在这里
    /// </summary>
    public class DormPanelUI : GameUIPanelBhv
    {
        public DormTriggerRangeUI screenObject;
        public DormTriggerRangeUI windowObject;
        public DormTriggerRangeUI sheetObject;
        public DormTriggerRangeUI doorObject;
        public DormSceneUIController sceneUIController;
        public GameObject calendar;
        public DormNotificationUI notificationUI;
        public DormAssistantDialogUIComponent dialogComponent;
        public DialogSystemNodeGraph endDayDialog;
        public DormPauseUI pauseUI;
        public TutorialWindowUIComponent tutorialWindowUIComponent;
        public TutorialMaskUIComponent tutorialMaskUIComponent;

        private Dictionary<string, Action<Dictionary<string, object>>> _listeners;

        public override void OnStart()
        {
            base.OnStart();
            screenObject.onClick += sceneUIController.OnClickScreen;
            windowObject.onClick += sceneUIController.OnClickWindow;
            sheetObject.onClick += sceneUIController.OnClickSheet;
            doorObject.onClick += sceneUIController.OnClickDoor;
            var ui = SingletonEntity<GameUIManager>.Instance;
            // The keys are event names shared with whoever raises them. Renaming one on either
            // side silently stops that reaction.
            _listeners = new Dictionary<string, Action<Dictionary<string, object>>>
            {
                ["DormOnClickScreen"] = _ => ui.PushPanelKeepCurrentAsBackground(UIPanelEnum.DormScreen),
                ["DormOnClickWindow"] = _ => ui.PushPanelKeepCurrentAsBackground(UIPanelEnum.DormWindows),
                ["DormOnClickSheet"] = _ => DormFadeUI.Show(calendar, this),
                ["DormOnClickDoor"] = _ => dialogComponent.Show(endDayDialog, true),
                ["DormChangeFromScreenToScene"] = _ => ui.PopPanel(),
                ["OnNotify"] = message => notificationUI.ShowNotification((string)message["NotificationText"], null, null),
                ["OnDecorationNotify"] = message => notificationUI.ShowDecorationNotification((string)message["DecorationNotificationText"]),
            };
            // The same delegate instances are kept in _listeners so OnDestroy can stop exactly
            // these.
            foreach (var listener in _listeners)
            {
                EventManager.Instance.StartListening(listener.Key, listener.Value);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            foreach (var listener in _listeners)
            {
                EventManager.Instance.StopListening(listener.Key, listener.Value);
            }
        }

        /// <summary>
        /// 暂停键开关暂停菜单
        /// </summary>
        public override void OnUpdate()
        {
            base.OnUpdate();
            if (GameInputController.Instance.PlayerInput.UI.Pause.WasPressedThisFrame())
            {
                // The key toggles the menu, so a second press closes it.
                pauseUI.gameObject.SetActive(!pauseUI.gameObject.activeSelf);
            }
        }
    }
}
