/*
 * Scores only for an InternCretDocumentBhv whose intern company has both the target company id and
 * the target department id. Both values are string comparisons and must match together.
 */
using ResumePlease.Interview.Document.Bhv;
using GardeRen;

namespace ResumePlease.Interview.Level.Score
{
    [ScoreRequirementAttribute(InterviewScoreItemEnum.S10060)]
    public class S10060ScoreRequirement : ScoreRequirement
    {
        private static readonly string TargetCompanyId = "PAC";
        
        private static readonly string TargetDepartmengId = "2";
        
        public override bool CanScore(IDocumentBhv documentBhv)
        {
            // Other document types return false here, whatever the character's data.
            if (documentBhv is InternCretDocumentBhv internCretBhv)
            {
                var internInformation = internCretBhv.document.InternInformation;
                if (internInformation.company.GetCompanyId() == TargetCompanyId && internInformation.company.GetDepartmentId() == TargetDepartmengId)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
    }
}
