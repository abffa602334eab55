/*
 * Attribute that tags a requirement class with its RequirementEnum and, optionally, a
 * DocumentEnum; its Id is the enum's name.
 */
using ResumePlease.Interview.Document;
using GardeRen.AttributeType;

namespace ResumePlease.Interview.Level.Requirements
{
    /// <summary>
    /// 关卡限制的类型
    /// </summary>
    public class RequirementAttribute : BaseAttribute
    {
        /// <summary>
        /// 对应的限制类型
        /// </summary>
        public RequirementEnum type;

        /// <summary>
        /// 需要一个字段来确定当前限制实现类是和能显示哪个文档对应。
        /// </summary>
        /// <remarks>
        /// 实现类的类中去获取这个属性。
        /// </remarks>
        public DocumentEnum needShow = DocumentEnum.NONE;
        /// <summary>
        /// documentEnum defaults to NONE, so a tag that gives only the type leaves needShow at
        /// NONE.
        /// </summary>
        public RequirementAttribute(RequirementEnum type, DocumentEnum documentEnum = DocumentEnum.NONE)
        {
            this.type = type;
            needShow = documentEnum;
        }

        public override string Id()
        {
            return type.ToString();
        }
    }
}
