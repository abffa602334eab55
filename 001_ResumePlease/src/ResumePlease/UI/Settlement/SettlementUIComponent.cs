using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Settlement
{
    /// <summary>
    /// 面试界面里的下班结算：结算后显示当天的结算（考核日加上考核），下班按钮进入下班场景
    /// </summary>
    public class SettlementUIComponent : GameUIComponentBhv
    {
        [SerializeField] private GameObject day;
        [SerializeField] private GameObject assessment;
        [SerializeField] private Button afterworkButton;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // LevelManager.Instance is read when the settlement arrives, not at awake. The current
            // day's config decides whether the assessment shows.
            SingletonEntity<InterviewManager>.Instance.Subscribe<InterviewManager.SettlementModel>(_ =>
            {
                day.SetActive(true);
                assessment.SetActive(LevelManager.Instance.LevelConfig.assessment);
            });
            // The current day's afterwork scene is passed along when the Afterwork panel is
            // pushed.
            afterworkButton.onClick.AddListener(() => SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Afterwork, LevelManager.Instance.AfterworkScene));
        }
    }
}
