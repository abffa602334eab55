/*
 * Scores when the current character's extroversion is strictly above 0.5, so exactly 0.5 does not
 * score; the document is ignored.
 */
using ResumePlease.Interview.Document.Bhv;
using GardeRen;

namespace ResumePlease.Interview.Level.Score
{
    [ScoreRequirementAttribute(InterviewScoreItemEnum.S10070)]
    public class S10070ScoreRequirement : ScoreRequirement
    {
        public override bool CanScore(IDocumentBhv documentBhv)
        {
            if (_owner.information.personality.extroversion > 0.5f)
            {
                return true;
            }
            return false;
        }
    }
}
