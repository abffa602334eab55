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

    /// <summary>
    /// 停电或来电（在DormContext上发布）
    /// </summary>
    public class Event_Dorm_ElectricityChange
    {
        public bool electricity;
    }

    /// <summary>
    /// BI变化（在DormContext上发布）
    /// </summary>
    public class Event_Dorm_BIChange
    {
    }

    /// <summary>
    /// 宿舍电脑的页面
    /// </summary>
    public enum DormScreenState
    {
        Bill,
        Shop,
        Mail,
        Forum,
    }
}
