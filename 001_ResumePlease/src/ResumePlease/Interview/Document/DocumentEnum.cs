namespace ResumePlease.Interview.Document
{
    /// <summary>
    /// 面试材料
    /// </summary>
    public enum DocumentEnum
    {
        NONE,
        CV,
        GradCert,
        InternCret,
        IDCard,
        PermanentID,
        MentalCert,
        EmployeeSheet,
        PersonalityCert,
    }
}
