using System;

namespace ResumePlease.Interview.Task
{
    /// <summary>
    /// 存档中的部门任务进度
    /// </summary>
    [Serializable]
    public class InterviewDepartmentTaskProgressSaveData
    {
    }
}
