using System;
using System.Collections.Generic;

namespace ResumePlease.Interview.Task
{
    /// <summary>
    /// 存档中的部门任务进度
    /// </summary>
    [Serializable]
    public class InterviewDepartmentTaskProgressSaveData
    {
        /// <summary>
        /// 已结算过任务的邮件
        /// </summary>
        public List<string> finishedMailIds = new List<string>();
    }
}
