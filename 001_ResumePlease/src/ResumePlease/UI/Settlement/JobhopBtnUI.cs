/*
 * Button component that attaches its click handler in the awake hook. Pressing the button sends
 * the game to the job-hop final ending.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core;
using GardeRen.UI;
using static ResumePlease.Interview.InterviewManager;

namespace ResumePlease.UI.Settlement
{
    public class JobhopBtnUI : GameUIComponentBhv
    {
        [SerializeField] private Button jobhopBtn;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            //跳槽按钮
            jobhopBtn.onClick.AddListener(OnJobhopBtnClick);
        }

        private void OnJobhopBtnClick()
        {
            GameManager.Instance.ToFinalEnd_JobHop();
        }
    }
}
