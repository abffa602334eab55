using System;
using System.Collections.Generic;

namespace ResumePlease.Interview
{
    /// <summary>
    /// 存档中的面试系统状态
    /// </summary>
    [Serializable]
    public class InterviewStateSaveData
    {
    }

    /// <summary>
    /// 存档中的对话记录
    /// </summary>
    [Serializable]
    public class ConversationHistory
    {
    }
}
