namespace ResumePlease.DormSystem.UI
{
    /// <summary>
    /// 宿舍的电脑：首页、账单和商店、邮件、论坛
    /// </summary>
    public class DormScreenPanelUI : GameUIPanelBhv
    {
    }
}
