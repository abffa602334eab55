namespace ResumePlease.DormSystem
{
    /// <summary>
    /// 进入宿舍（在GameManager上发布）
    /// </summary>
    public class Event_DormIn
    {
    }

    /// <summary>
    /// 离开宿舍（在GameManager上发布）
    /// </summary>
    public class Event_DormOut
    {
    }

    /// <summary>
    /// 邮件事件被触发（在DormMailContext上发布），触发的事件ID记在GameData.mailActiveEventIds
    /// </summary>
    public class Event_Dorm_MaillEventTrigger
    {
    }
}
