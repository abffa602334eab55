/*
 * Scores when the current character's school ID appears among the GameManager.Setting.AETop3s
 * entries, compared through GetID; the document argument is ignored.
 */
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Bhv;
using GardeRen;

namespace ResumePlease.Interview.Level.Score
{
    /// <summary>
    /// 优先录取ae大学3强学生
    /// </summary>
    [ScoreRequirementAttribute(InterviewScoreItemEnum.S10010)]
    public class S10010ScoreRequirement : ScoreRequirement
    {
        public override bool CanScore(IDocumentBhv documentBhv)
        {
            return GameManager.Setting.AETop3s.Find(item => item.config.GetID() == _owner.information.school.GetID()) != null;
        }
    }
}
