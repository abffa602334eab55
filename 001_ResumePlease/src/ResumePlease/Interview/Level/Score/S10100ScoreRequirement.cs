/*
 * Scores when the current character's employee sheet performance equals High; the document
 * argument plays no part.
 */
using ResumePlease.Interview.Document.Bhv;
using GardeRen;

namespace ResumePlease.Interview.Level.Score
{
    [ScoreRequirementAttribute(InterviewScoreItemEnum.S10100)]
    public class S10100ScoreRequirement : ScoreRequirement
    {
        public override bool CanScore(IDocumentBhv documentBhv)
        {
            if (_owner.information.employeeSheet.performance == Configs.EmployeeSheetPerformanceLevel.High)
            {
                return true;
            }
            return false;
        }
    }
}
