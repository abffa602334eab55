/*
 * Fallback used for score items that have no tagged class; it sets the item enum explicitly and
 * keeps the base CanScore.
 */
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Bhv;
using GardeRen;

namespace ResumePlease.Interview.Level.Score
{
    public class DefaultScoreRequirement : ScoreRequirement
    {
        public DefaultScoreRequirement(InterviewScoreItemEnum scoreItemEnum)
        {
            _itemEnum = scoreItemEnum;
        }
    }
}
