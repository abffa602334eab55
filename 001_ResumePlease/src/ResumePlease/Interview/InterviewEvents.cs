using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;

namespace ResumePlease.Interview
{
    /// <summary>
    /// 对面试者做出了决定（录用或拒绝）
    /// </summary>
    public class Event_InterviewOperate
    {
        /// <summary>
        /// When this is published, the record already has resultType, accurate and inspectComplete
        /// set.
        /// </summary>
        public InterviewRecord record;
    }

    /// <summary>
    /// 下一位面试者进来了
    /// </summary>
    public class Event_InterviewCharacterIn
    {
        /// <summary>
        /// Published after the inspect slots and selection are cleared, and before InInterview and
        /// the greeting.
        /// </summary>
        public CharacterEntity character;
    }

    public class Event_InterviewPuzzleComplete
    {
    }

    /// <summary>
    /// 可以叫下一位面试者了
    /// </summary>
    public class Event_UnlockNextButton
    {
    }

    /// <summary>
    /// 对话中的一句
    /// </summary>
    public class Event_PlayConversationLine
    {
        public ConversationLine line;
    }

    /// <summary>
    /// 玩家点了“下一位”
    /// </summary>
    public class UIEvent_OnClickNextCharacter
    {
    }

    /// <summary>
    /// 打开或关闭右侧面板
    /// </summary>
    public class UIEvent_SecondaryRightPanelSetState
    {
        public bool toShow;
    }

    /// <summary>
    /// 质询无效时的提示
    /// </summary>
    public class UIEvent_InterviewShowThanksWarningTip
    {
        /// <summary>
        /// FaultSelect is the only tip type.
        /// </summary>
        public enum ThanksWarningType
        {
            FaultSelect,
        }

        public readonly ThanksWarningType type;

        public UIEvent_InterviewShowThanksWarningTip(ThanksWarningType type)
        {
            this.type = type;
        }
    }

    /// <summary>
    /// Base of the point lifecycle events. Each one carries the point type it concerns.
    /// </summary>
    public abstract class InspectPointEvent
    {
        public readonly InspectPointType pointType;

        protected InspectPointEvent(InspectPointType pointType)
        {
            this.pointType = pointType;
        }
    }

    /// <summary>
    /// 发现了一个质询点（进入等待激活）
    /// </summary>
    public class Event_TriggerInspectPoint : InspectPointEvent
    {
        public Event_TriggerInspectPoint(InspectPointType pointType) : base(pointType) { }
    }

    /// <summary>
    /// 等待激活的质询点被新发现的替换了
    /// </summary>
    public class Event_ChangeWaitingInspectPoint : InspectPointEvent
    {
        public Event_ChangeWaitingInspectPoint(InspectPointType pointType) : base(pointType) { }
    }

    public class Event_ActivateInspectPoint : InspectPointEvent
    {
        public Event_ActivateInspectPoint(InspectPointType pointType) : base(pointType) { }
    }

    public class Event_DeActivateInspectPoint : InspectPointEvent
    {
        public Event_DeActivateInspectPoint(InspectPointType pointType) : base(pointType) { }
    }

    public class Event_DestoryInspectPoint : InspectPointEvent
    {
        public Event_DestoryInspectPoint(InspectPointType pointType) : base(pointType) { }
    }
}
