/*
 * Base class for score items. The constructor reads the class's ScoreRequirementAttribute to set
 * the item enum, Config supplies the points and the label, and a Scored flag records whether the
 * item was awarded for the current applicant.
 */
using System.Reflection;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Bhv;
using GardeRen;

namespace ResumePlease.Interview.Level.Score
{
    public abstract class ScoreRequirement
    {
        protected InterviewScoreItemEnum _itemEnum;

        public InterviewScoreItemEnum ScoreItemEnum => _itemEnum;

        private bool _scored;
        
        public bool Scored => _scored;
        
        public int Score => Config == null ? 0 : Config.score;
        // 当前角色
        protected CharacterEntity _owner => LevelManager.Instance.currentInterviewCharacter;

        public LevelScoreItemConfig Config { get; set; }

        protected ScoreRequirement()
        {
            // 尝试通过自定义属性获取ID
            var attribute = GetType().GetCustomAttribute<ScoreRequirementAttribute>();
            if (attribute != null)
            {
                _itemEnum = attribute.ScoreItemEnum;
            }
        }

        public virtual bool CanScore(IDocumentBhv documentBhv)
        {
            // Subclasses that override this method do not consult _scored; ScoreRequirementHandler
            // checks Scored separately.
            return !_scored;
        }

        public void Reset()
        {
            SetScored(false);
        }

        public string GetLabel()
        {
            // Score fills the {0} placeholder of the label text.
            return string.Format(Config.label.Value, Score);
        }

        public void SetScored(bool scored)
        {
            _scored = scored;
        }
    }
}
