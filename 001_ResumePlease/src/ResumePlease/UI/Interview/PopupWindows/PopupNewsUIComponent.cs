/*
 * Fills the daily news popup when it awakes. Both date fields show the interview manager's current
 * day. The two news fields take the labels of the first and second news entries in the level
 * config, and the requirement field takes the level's requirement label unless the level uses a
 * custom tutorial. Any text field left unassigned is skipped, and the arrow button closes the
 * popup by destroying it.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using ResumePlease.UI.SecondaryRight;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core;
using Image = UnityEngine.UI.Image;
using Singletons = GardeRen.Core.Singletons;

namespace ResumePlease.UI.Interview.PopupWindows
{
    public class PopupNewsUIComponent : GameUIComponentBhv
    {
        public TextMeshProUGUI date1;
        public TextMeshProUGUI date2;
        public TextMeshProUGUI news1;
        public TextMeshProUGUI news2;
        public TextMeshProUGUI req1;

        public Button arrowButton;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();

            if (date1 != null)
            {
                date1.text = ResumePlease.Interview.Helpers.DateTimeHelper.GetDateString(Singletons.SingletonEntity<InterviewManager>.Instance.currentDay);
            }

            if (date2 != null)
            {
                date2.text = ResumePlease.Interview.Helpers.DateTimeHelper.GetDateString(Singletons.SingletonEntity<InterviewManager>.Instance.currentDay);
            }

            // Cleared first, so a news field with no matching entry shows no leftover text.
            if (news1 != null)
            {
                news1.text = "";
            }

            if (news2 != null)
            {
                news2.text = "";
            }

            // Only indexes 0 and 1 fill a field; any further news entries are looped over but not
            // shown.
            for (int i = 0; i < LevelManager.Instance.LevelConfig.news.Count; i++)
            {
                var item = LevelManager.Instance.LevelConfig.news[i];
                if (i == 0 && news1 != null)
                {
                    news1.text = item.label.Value;
                }
                if (i == 1 && news2 != null)
                {
                    news2.text = item.label.Value;
                }
            }

            if (req1 != null && !LevelManager.Instance.LevelConfig.customTutorial)
            {
                req1.text = LevelManager.Instance.LevelConfig.reqLabel.Value;
            }
        }

        /// <summary>
        /// Destroys the whole popup object rather than hiding it, so it cannot be reopened without
        /// a new instance.
        /// </summary>
        public void OnArrowButtonClick()
        {
            Destroy(gameObject);
        }
    }
}
