/*
 * Scores for every current character whose information is not marked temporary; the document
 * argument plays no part.
 */
using ResumePlease.Interview.Document.Bhv;
using GardeRen;

namespace ResumePlease.Interview.Level.Score
{
    [ScoreRequirementAttribute(InterviewScoreItemEnum.S10080)]
    public class S10080ScoreRequirement : ScoreRequirement
    {
        public override bool CanScore(IDocumentBhv documentBhv)
        {
            if (_owner.information.temporary)
            {
                return false;
            }
            return true;
        }
    }
}
