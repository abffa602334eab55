using ResumePlease.Interview;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.Interview.Components
{
    /// <summary>
    /// 质询点：发现的点等着出示（点一下激活，面试者回应），激活中的点显示在旁边
    /// </summary>
    public class InspectPointUIComponent : GameUIComponentBhv
    {
        [SerializeField] private Button waitingButton;
        [SerializeField] private TextMeshProUGUI waitingText;
        [SerializeField] private TextMeshProUGUI activeText;

        private InspectManager _bound;
        private InspectPointType _waiting;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // Activates whichever point is in _waiting at the moment of the click.
            waitingButton.onClick.AddListener(() => InspectManager.Instance.BasicInspectController.ActivateTriggerPoint(_waiting));
        }

        public override void OnCmpUpdate()
        {
            base.OnCmpUpdate();
            // Subscribes once for each InspectManager instance. When the instance changes or first
            // appears, the new one is subscribed. While there is none, the frame is skipped.
            if (_bound == InspectManager.Instance || InspectManager.Instance == null) return;
            _bound = InspectManager.Instance;
            _bound.Subscribe<Event_TriggerInspectPoint>(e => SetWaiting(e.pointType));
            _bound.Subscribe<Event_ChangeWaitingInspectPoint>(e => SetWaiting(e.pointType));
            _bound.Subscribe<Event_ActivateInspectPoint>(_ => Refresh());
            _bound.Subscribe<Event_DeActivateInspectPoint>(_ => Refresh());
            _bound.Subscribe<Event_DestoryInspectPoint>(_ => Refresh());
            ResumePlease.Interview.Level.LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(_ => Refresh());
            Refresh();
        }

        /// <summary>
        /// 触发事件先于槽位赋值发布，所以这里按事件里的点显示
        /// </summary>
        private void SetWaiting(InspectPointType pointType)
        {
            // Refresh runs first, and its slot-based values are then replaced with the point from
            // the event.
            Refresh();
            _waiting = pointType;
            waitingButton.gameObject.SetActive(true);
            waitingText.SetLocalization("InspectPoint", pointType.ToString());
        }

        /// <summary>
        /// 按两个槽位的现状显示
        /// </summary>
        private void Refresh()
        {
            // A null slot hides its view. _waiting keeps its last value until a new point arrives.
            var waiting = InspectManager.Instance.waittingTriggerModel;
            var active = InspectManager.Instance.currentActiveTriggerModel;
            waitingButton.gameObject.SetActive(waiting != null);
            if (waiting != null)
            {
                _waiting = waiting.pointType;
                waitingText.SetLocalization("InspectPoint", waiting.pointType.ToString());
            }
            activeText.gameObject.SetActive(active != null);
            if (active != null) activeText.SetLocalization("InspectPoint", active.pointType.ToString());
        }
    }
}
