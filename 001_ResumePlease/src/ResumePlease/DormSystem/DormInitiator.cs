using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem
{
    /// <summary>
    /// 宿舍场景：准备宿舍的状态，打开宿舍的操作键，推出宿舍面板，第一次来时开始教程；场景卸载时离开宿舍
    /// </summary>
    public class DormInitiator : MonoBehaviour
    {
        private void Start()
        {
            GameInputController.Instance.PlayerInput.Dorm.Enable();
            // Setup runs before the panel is pushed, so the panel opens on mail and electricity
            // state that is already refreshed.
            SingletonEntity<DormContext>.Instance.Setup();
            SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Dorm);
            SingletonEntity<GameManager>.Instance.Publish(new Event_DormIn());
            var gameData = SingletonEntity<GameSaveManager>.Instance.GameData;
            if (!gameData.hasSetUpDorm && !gameData.skipTutorial)
            {
                // hasSetUpDorm is set only when the tutorial ends, so leaving partway replays it
                // on the next visit.
                new DormTutorialDay1 { tutorialEndAction = () => gameData.hasSetUpDorm = true }.TutorialStart();
            }
        }

        private void OnDestroy()
        {
            GameInputController.Instance.PlayerInput.Dorm.Disable();
            SingletonEntity<GameManager>.Instance.Publish(new Event_DormOut());
            // The singleton is dropped so the next entry starts with init false and a fresh
            // DormContext.
            SingletonEntity<DormContext>.DestroyInstance();
        }
    }
}
