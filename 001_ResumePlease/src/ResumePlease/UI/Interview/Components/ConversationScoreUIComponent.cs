using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.Interview.Components
{
    /// <summary>
    /// 带加分项的一句话：点一下拿到这一项的分数
    /// </summary>
    public class ConversationScoreUIComponent : GameUIComponentBhv
    {
        [SerializeField] private Button scoreButton;
        [SerializeField] private TextMeshProUGUI scoreText;

        private InterviewScoreItemEnum _scoreItem;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            scoreButton.onClick.AddListener(TakeScore);
        }

        public void Set(ConversationLine line)
        {
            // The click handler reads _scoreItem at click time, so calling Set again needs no new
            // listener.
            _scoreItem = line.scoreItem;
            Refresh();
        }

        private void TakeScore()
        {
            // Refresh afterwards so interactable follows CanScore again once the item is taken.
            LevelManager.Instance.scoreRequirementHandler.AddScore(_scoreItem);
            Refresh();
        }

        private void Refresh()
        {
            var handler = LevelManager.Instance.scoreRequirementHandler;
            scoreButton.interactable = handler.CanScore(_scoreItem);
            var requirement = handler.ScoreRequirementsUnsafe.Find(item => item.ScoreItemEnum == _scoreItem);
            // With no matching requirement the text is empty. Once scored it shows "+" and the
            // score, for example "+5". Otherwise it shows the item's label.
            scoreText.text = requirement == null ? "" : (handler.HasScored(_scoreItem) ? "+" + requirement.Score : requirement.GetLabel());
        }
    }
}
