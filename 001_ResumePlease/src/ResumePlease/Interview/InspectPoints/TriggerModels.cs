using System;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level.Requirements;
using ResumePlease.Interview.QA;
using GardeRen.AttributeType;

namespace ResumePlease.Interview.InspectPoints
{
    /// <summary>
    /// 质询点的触发方式
    /// </summary>
    public abstract class BaseTriggerModel
    {
        public InspectPointType pointType;

        /// <summary>
        /// 激活前需要面试者先出示的材料（NONE表示不需要）
        /// </summary>
        public DocumentEnum needShowDocument = DocumentEnum.NONE;

        /// <summary>
        /// Defaults to the runtime type name, so each subclass reports its own name unless it
        /// overrides this.
        /// </summary>
        public virtual string Trigger => GetType().Name;

        /// <summary>
        /// Returns true only when some document must be shown first; the document is output either
        /// way.
        /// </summary>
        public bool TryGetNeedCheckNotshowDocuement(out DocumentEnum document)
        {
            document = needShowDocument;
            return needShowDocument != DocumentEnum.NONE;
        }
    }

    /// <summary>
    /// 两份材料上同一种字段对不上
    /// </summary>
    public class TwoFieldTriggerModel : BaseTriggerModel
    {
        public Type fieldType;
    }

    /// <summary>
    /// 字段违反了某条招聘要求
    /// </summary>
    public class FieldAndRequirementTriggerModel : BaseTriggerModel
    {
        public Type fieldType;
        public BaseRequirement requirement;
    }

    /// <summary>
    /// 面试者违反了某条招聘要求（不需要字段）
    /// </summary>
    public class RequirementTriggerModel : BaseTriggerModel
    {
        public BaseRequirement requirement;
    }

    /// <summary>
    /// 某种字段本身就有问题，和任何字段或它违反的要求一起都能指出
    /// </summary>
    public class GlobalFieldTriggerModel : BaseTriggerModel
    {
        public Type fieldType;
        public BaseRequirement requirement;

        public virtual bool IsFieldTrigger(IDocumentField field)
        {
            // The type must match exactly, so a subclass of fieldType does not count. The field
            // must also be flagged as a fault.
            return field != null && field.GetType() == fieldType && field.IsFault;
        }
    }

    /// <summary>
    /// 自定义规则的质询点
    /// </summary>
    public abstract class CustomFieldTriggerModel : BaseTriggerModel
    {
        /// <summary>
        /// Check tests the player's selection; CheckCharacter tests the applicant directly, as
        /// HasFault does.
        /// </summary>
        public abstract bool Check(IDocumentField[] fields, BaseRequirement requirement);

        public abstract bool CheckCharacter(CharacterEntity character);
    }

    /// <summary>
    /// 问题答错了
    /// </summary>
    public class QATriggerModel : BaseTriggerModel
    {
        public InterviewQAItemEnum qAItemEnum;
    }

    /// <summary>
    /// 质询点注册器：为当前关卡生成一组质询点
    /// </summary>
    public abstract class InspectPointRegistrar
    {
        public abstract System.Collections.Generic.IEnumerable<BaseTriggerModel> GenerateTriggerModel();
    }

    /// <summary>
    /// Registrars are looked up by this id, for example "Document" or "QA".
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class InspectPointRegistrarAttribute : BaseAttribute
    {
        public readonly string id;

        public InspectPointRegistrarAttribute(string id)
        {
            this.id = id;
        }

        public override string Id()
        {
            return id;
        }
    }
}
