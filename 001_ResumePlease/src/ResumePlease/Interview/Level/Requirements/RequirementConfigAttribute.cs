/*
 * Attribute keyed by a RequirementEnum value; Id returns that value's name, matching
 * RequirementAttribute.Id for the same enum value.
 */
using ResumePlease.Interview.Document;
using GardeRen.AttributeType;

namespace ResumePlease.Interview.Level.Requirements
{
    public class RequirementConfigAttribute : BaseAttribute
    {
        /// <summary>
        /// 对应的限制类型
        /// </summary>
        public RequirementEnum type;
        public RequirementConfigAttribute(RequirementEnum type)
        {
            this.type = type;
        }

        public override string Id()
        {
            return type.ToString();
        }
    }
}
