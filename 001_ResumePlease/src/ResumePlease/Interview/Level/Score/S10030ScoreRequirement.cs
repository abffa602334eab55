/*
 * Scores when the current character's department id is exactly one of the two listed strings,
 * compared case-sensitively; the document is ignored.
 */
using System.Linq;
using ResumePlease.Interview.Document.Bhv;
using GardeRen;

namespace ResumePlease.Interview.Level.Score
{
    [ScoreRequirementAttribute(InterviewScoreItemEnum.S10030)]
    public class S10030ScoreRequirement : ScoreRequirement
    {
        private static readonly string[] DepartmentIds = new string[] {"SCS", "SIT"};
        
        public override bool CanScore(IDocumentBhv documentBhv)
        {
            return DepartmentIds.Contains(_owner.information.department.id);
        }
    }
}
