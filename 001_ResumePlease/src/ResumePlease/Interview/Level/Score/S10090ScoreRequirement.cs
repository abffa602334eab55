/*
 * Scores when the current character's employee sheet entryDate is at most 2063, inclusive; the
 * document argument is not used.
 */
using ResumePlease.Interview.Document.Bhv;
using GardeRen;

namespace ResumePlease.Interview.Level.Score
{
    [ScoreRequirementAttribute(InterviewScoreItemEnum.S10090)]
    public class S10090ScoreRequirement : ScoreRequirement
    {
        public override bool CanScore(IDocumentBhv documentBhv)
        {
            if (_owner.information.employeeSheet.entryDate <= 2063)
            {
                return true;
            }
            return false;
        }
    }
}
