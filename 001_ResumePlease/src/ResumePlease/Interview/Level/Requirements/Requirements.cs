using System;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Fields;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable]
    [RequirementConfig(RequirementEnum.AgeLimit)]
    public class AgeLimitRequirementConfig : BaseRequirementConfig
    {
        /// <summary>
        /// Default limit. It is inclusive: an applicant exactly maxAge years old passes.
        /// </summary>
        public int maxAge = 30;
    }

    /// <summary>
    /// 在面试当天不超过规定年龄
    /// </summary>
    [Requirement(RequirementEnum.AgeLimit, DocumentEnum.IDCard)]
    public class AgeLimitRequirement : BaseRequirement<AgeLimitRequirementConfig>
    {
        private static int Age(DateTime birthDate, DateTime today)
        {
            // Year difference, minus one if this year's birthday is still ahead. Example: born in
            // June and checked in May thirty years later gives 30 - 1 = 29.
            int age = today.Year - birthDate.Year;
            return birthDate.AddYears(age) > today ? age - 1 : age;
        }

        public override bool GetCheckResult(CharacterEntity character)
        {
            return Age(character.information.birthDate, LevelManager.Instance.CurrentDate) <= Config.maxAge;
        }

        public override void MakeFault(CharacterEntity character)
        {
            // Sets the age to 2 to 5 years over the limit, because an int Range leaves out 6. With
            // maxAge 30 the age is 32 to 35, so the check always fails.
            character.information.birthDate = LevelManager.Instance.CurrentDate.AddYears(-Config.maxAge - UnityEngine.Random.Range(2, 6));
            // The papers were made from the old date: every one of them shows the applicant's real one.
            foreach (var document in character.Documents)
            {
                // Documents with no birth date field are skipped.
                document.GetField<BirthDateField>()?.SetRightValue(character.information.birthDate);
            }
        }
    }

    /// <summary>
    /// 至少出示了一份实习证明（没出示的要追问才会拿出来）
    /// </summary>
    [Requirement(RequirementEnum.InternshipRequired, DocumentEnum.InternCret)]
    public class InternshipRequiredRequirement : BaseRequirement
    {
        public override bool GetCheckResult(CharacterEntity character)
        {
            // A certificate counts only if the applicant has it (without false) and shows it
            // (notShow false). An empty list fails.
            return character.GetDocuments(DocumentEnum.InternCret).Exists(item => !item.without && !item.notShow);
        }

        public override void MakeFault(CharacterEntity character)
        {
            // This removes the papers (without) instead of hiding them (notShow) as the mental
            // report fault does.
            character.GetDocuments(DocumentEnum.InternCret).ForEach(item => item.without = true);
        }
    }

    /// <summary>
    /// 出示了心理健康报告（没出示的要追问才会拿出来）
    /// </summary>
    [Requirement(RequirementEnum.MentalCertRequired, DocumentEnum.MentalCert)]
    public class MentalCertRequiredRequirement : BaseRequirement
    {
        public override bool GetCheckResult(CharacterEntity character)
        {
            return character.GetDocuments(DocumentEnum.MentalCert).Exists(item => !item.without && !item.notShow);
        }

        public override void MakeFault(CharacterEntity character)
        {
            // Hides the report but keeps it, so the check fails only while notShow stays set.
            character.GetDocuments(DocumentEnum.MentalCert).ForEach(item => item.notShow = true);
        }
    }

    /// <summary>
    /// 身份证件在面试当天还有效
    /// </summary>
    [Requirement(RequirementEnum.ValidID, DocumentEnum.IDCard)]
    public class ValidIDRequirement : BaseRequirement
    {
        public override bool GetCheckResult(CharacterEntity character)
        {
            var field = character.GetDocument(DocumentEnum.IDCard)?.GetField<IDExpiryDateField>();
            // No ID card or no expiry field passes. A card that expires on the interview date
            // itself is still valid (>=).
            return field == null || field.Value >= LevelManager.Instance.CurrentDate;
        }

        public override void MakeFault(CharacterEntity character)
        {
            var field = character.GetDocument(DocumentEnum.IDCard)?.GetField<IDExpiryDateField>();
            // Expiry is 10 to 399 days before the current date, because an int Range leaves out
            // 400. With no card or field nothing changes and the check still passes.
            field?.SetFaultValue(LevelManager.Instance.CurrentDate.AddDays(-UnityEngine.Random.Range(10, 400)));
        }
    }
}
