using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrabeLio.Localization;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using TMPro;
using UnityEngine;
using GardeRen.Core.Singletons;
using Feedback = ResumePlease.Interview.Configs.GameConfig.DemoAssessmentConfig.FeedbackInterivewCharacterConfig;

namespace ResumePlease.UI.Assessment.Step1
{
    /// <summary>
    /// 考核的评语：试用期统计的评级，和判断对、判断错的面试者各自的反馈（没有时为一个空格）
    /// </summary>
    public class DemoAssessmentStep1FeedbackComponentUI : GameUIComponentBhv
    {
        [SerializeField] private TextMeshProUGUI ratingText;
        public readonly StringBuilder successTextBuilder = new StringBuilder();
        public readonly StringBuilder faultTextBuilder = new StringBuilder();

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
            var data = SingletonEntity<GameSaveManager>.Instance.GameData;
            var config = GameManager.Setting.demoAssessmentConfig;
            // GetRating may return null. In that case the rating text is set to null.
            ratingText.text = data.statistics.GetRating()?.ratingLevel.ToString();
            // Records are split by accurate. Correctly judged applicants feed the success text and
            // the rest feed the fault text.
            Build(successTextBuilder, config.successTextHeadLabel, config.feedbackInterivewCharacterConfigSuccess, data.recordsHistories.Where(item => item.accurate));
            Build(faultTextBuilder, config.faultTextHeadLabel, config.feedbackInterivewCharacterConfigFault, data.recordsHistories.Where(item => !item.accurate));
        }

        private static void Build(StringBuilder builder, FormattableLocalizationLabel head, List<Feedback> feedbacks, IEnumerable<InterviewRecord> records)
        {
            builder.Clear();
            // A feedback line is kept when any record in this group has its character's ID. Lines
            // follow the order of the feedback list, not the order of the records.
            var lines = feedbacks.Where(item => records.Any(record => record.characterId == item.character.config.GetID())).Select(item => item.label1.Value).ToList();
            // With no matching lines the head is left out and the builder holds a single space
            // instead of staying empty.
            if (lines.Count > 0) builder.Append(head.Value).Append('\n').Append(string.Join("\n", lines));
            else builder.Append(' ');
        }
    }
}
