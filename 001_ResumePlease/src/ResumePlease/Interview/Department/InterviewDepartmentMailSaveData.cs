using System;

namespace ResumePlease.Interview.Department
{
    /// <summary>
    /// 存档中的部门邮件
    /// </summary>
    [Serializable]
    public class InterviewDepartmentMailSaveData
    {
    }
}
