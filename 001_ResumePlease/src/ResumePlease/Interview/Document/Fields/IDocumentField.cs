namespace ResumePlease.Interview.Document.Fields
{
    /// <summary>
    /// 材料上的字段种类（错误模板里以数值fieldTypeValue引用）
    /// </summary>
    public enum DocumentFieldEnum
    {
        /// <summary>
        /// Fault templates refer to these by numeric value, so add new members at the end and don't
        /// reorder them.
        /// </summary>
        Name,
        BirthDate,
        School,
        Department,
        GradTime,
        IDExpiryDate,
        Company,
        InternTime,
        MentalBI,
        HeadImg,
        CurrentDate,
    }

    /// <summary>
    /// 材料上的一个字段；字段的具体类型决定它能和什么对质
    /// </summary>
    public interface IDocumentField
    {
        bool IsFault { get; }

        DocumentFieldEnum GetFieldEnum();

        /// <summary>
        /// 显示在材料上的文字
        /// </summary>
        string Text { get; }

        /// <summary>
        /// 换成一个和正确值不同的错误值
        /// </summary>
        void MakeFault();
    }
}
