using System;
using System.Linq;
using ResumePlease.Interview.Configs;

namespace ResumePlease
{
    /// <summary>
    /// 一个存档累计的面试统计
    /// </summary>
    [Serializable]
    public class Statistics
    {
        public enum RatingLevel
        {
            A,
            B,
            C,
            D,
        }

        public int totalInterviewCount;
        public int totalAccurateInterviewCount;
        public int totalFaultInterviewCount;

        /// <summary>
        /// 正确率（0-100）
        /// </summary>
        public float Accuracy => totalInterviewCount == 0 ? 0 : totalAccurateInterviewCount * 100f / totalInterviewCount;

        /// <summary>
        /// The first rating, highest threshold first, whose threshold the accuracy reaches; else the lowest.
        /// </summary>
        public GameConfig.DemoAssessmentConfig.RatingConfig GetRating()
        {
            var ratings = GameManager.Setting.demoAssessmentConfig.ratingConfig.OrderByDescending(item => item.ratingRatingThresholds).ToList();
            return ratings.FirstOrDefault(item => Accuracy >= item.ratingRatingThresholds) ?? ratings.LastOrDefault();
        }
    }
}
