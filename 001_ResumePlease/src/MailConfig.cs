using System;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;

/// <summary>
/// 宿舍电脑上的一封部门邮件，带列表图标和每个回复触发的邮件事件
/// </summary>
[Serializable]
public class MailConfig : InterviewDepartmentMailConfig
{
    /// <summary>
    /// replyEvents below follow the reply order: accept or reply1 first.
    /// </summary>
    public MailHeadType mailHeadType;

    /// <summary>
    /// 第i个回复触发的邮件事件ID（记进GameData.mailActiveEventIds）
    /// </summary>
    public List<string> replyEvents = new List<string>();
}
