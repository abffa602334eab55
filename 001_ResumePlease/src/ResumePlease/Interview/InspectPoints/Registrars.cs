using System.Collections.Generic;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.Requirements;
using ResumePlease.Interview.QA;

namespace ResumePlease.Interview.InspectPoints
{
    /// <summary>
    /// 两份材料对不上的质询点
    /// </summary>
    [InspectPointRegistrar("Document")]
    public class DocumentInspectPointRegistrar : InspectPointRegistrar
    {
        /// <summary>
        /// Gives one point per field type that is compared across two documents. The field type
        /// picks which fields must disagree.
        /// </summary>
        public override IEnumerable<BaseTriggerModel> GenerateTriggerModel()
        {
            yield return new TwoFieldTriggerModel { pointType = InspectPointType.NameMismatch, fieldType = typeof(NameField) };
            yield return new TwoFieldTriggerModel { pointType = InspectPointType.BirthDateMismatch, fieldType = typeof(BirthDateField) };
            yield return new TwoFieldTriggerModel { pointType = InspectPointType.SchoolMismatch, fieldType = typeof(SchoolField) };
            yield return new TwoFieldTriggerModel { pointType = InspectPointType.GradTimeMismatch, fieldType = typeof(GradTimeField) };
            yield return new TwoFieldTriggerModel { pointType = InspectPointType.InternTimeMismatch, fieldType = typeof(InternTimeField) };
        }
    }

    /// <summary>
    /// 违反关卡招聘要求的质询点（只在关卡有该要求时出现）
    /// </summary>
    [InspectPointRegistrar("Requirement")]
    public class RequirementInspectPointRegistrar : InspectPointRegistrar
    {
        /// <summary>
        /// Reads the level through LevelManager.Instance, so it must be enumerated after the level
        /// is set up. Each point appears only when the level has that requirement.
        /// </summary>
        public override IEnumerable<BaseTriggerModel> GenerateTriggerModel()
        {
            var level = LevelManager.Instance;
            var ageLimit = level.GetRequirement<AgeLimitRequirement>();
            if (ageLimit != null)
            {
                yield return new FieldAndRequirementTriggerModel { pointType = InspectPointType.TooOld, fieldType = typeof(BirthDateField), requirement = ageLimit };
            }
            var internship = level.GetRequirement<InternshipRequiredRequirement>();
            if (internship != null)
            {
                // This point can only activate after the applicant has shown an internship
                // certificate.
                yield return new RequirementTriggerModel { pointType = InspectPointType.NoInternship, requirement = internship, needShowDocument = DocumentEnum.InternCret };
            }
            var mentalCert = level.GetRequirement<MentalCertRequiredRequirement>();
            if (mentalCert != null)
            {
                yield return new RequirementTriggerModel { pointType = InspectPointType.NoMentalCert, requirement = mentalCert, needShowDocument = DocumentEnum.MentalCert };
            }
            var validID = level.GetRequirement<ValidIDRequirement>();
            if (validID != null)
            {
                // A global field point, so an expired ID date can be pointed out together with any
                // field.
                yield return new GlobalFieldTriggerModel { pointType = InspectPointType.ExpiredID, fieldType = typeof(IDExpiryDateField), requirement = validID };
            }
        }
    }

    /// <summary>
    /// 心理评估超标
    /// </summary>
    [InspectPointRegistrar("Mental")]
    public class MentalInspectPointRegistrar : InspectPointRegistrar
    {
        private class MentalTriggerModel : CustomFieldTriggerModel
        {
            /// <summary>
            /// Matches only one selected MentalBI field with no requirement. The value must be
            /// strictly above the level's standard: with a standard of 60, 61 triggers and 60 does
            /// not.
            /// </summary>
            public override bool Check(IDocumentField[] fields, BaseRequirement requirement)
            {
                return fields.Length == 1 && requirement == null && fields[0] is MentalBIField field && field.Value > LevelManager.Instance.mentalStandardValue;
            }

            public override bool CheckCharacter(CharacterEntity character)
            {
                // A missing certificate, or one marked without, never counts as unstable here.
                var document = character.GetDocument(DocumentEnum.MentalCert);
                return document != null && !document.without && document.GetField<MentalBIField>().Value > LevelManager.Instance.mentalStandardValue;
            }
        }

        public override IEnumerable<BaseTriggerModel> GenerateTriggerModel()
        {
            yield return new MentalTriggerModel { pointType = InspectPointType.MentalUnstable };
        }
    }

    /// <summary>
    /// 问题答错的质询点
    /// </summary>
    [InspectPointRegistrar("QA")]
    public class QAInspectPointRegistrar : InspectPointRegistrar
    {
        /// <summary>
        /// Gives one point per QA item, raised when the applicant's answer to that item is wrong.
        /// </summary>
        public override IEnumerable<BaseTriggerModel> GenerateTriggerModel()
        {
            yield return new QATriggerModel { pointType = InspectPointType.QAWorkContent, qAItemEnum = InterviewQAItemEnum.WorkContent };
            yield return new QATriggerModel { pointType = InspectPointType.QAHistoryFeedback, qAItemEnum = InterviewQAItemEnum.HistoryFeedback };
            yield return new QATriggerModel { pointType = InspectPointType.QATestScore, qAItemEnum = InterviewQAItemEnum.TestScore };
            yield return new QATriggerModel { pointType = InspectPointType.QASkillQuestion, qAItemEnum = InterviewQAItemEnum.SkillQuestion };
        }
    }
}
