/*
 * Scores by intern time on an InternCretDocumentBhv, with a threshold that depends on the current
 * applicant's category; any other document scores nothing.
 */
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Bhv;
using GardeRen;

namespace ResumePlease.Interview.Level.Score
{
    [ScoreRequirementAttribute(InterviewScoreItemEnum.S10020)]
    public class S10020ScoreRequirement : ScoreRequirement
    {
        public override bool CanScore(IDocumentBhv documentBhv)
        {
            if (documentBhv is InternCretDocumentBhv internCretBhv)
            {
                // Reads the category from LevelManager's current character, the same one _owner
                // returns. An Intern needs at least 36 and an Adult at least 3, so a value of 5
                // scores only for an Adult.
                switch (LevelManager.Instance.currentInterviewCharacter.information.applicantCategory)
                {
                    case InterviewCharacterConfig.ApplicantCategory.Intern:
                        if (internCretBhv.document.InternTimeValue >= 36)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    case InterviewCharacterConfig.ApplicantCategory.Adult:
                        if (internCretBhv.document.InternTimeValue >= 3)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    default:
                        // Any other category throws here rather than returning false.
                        throw new System.Exception("未知的ApplicantCategory类型");
                }
            }
            return false;
        }
    }
}
