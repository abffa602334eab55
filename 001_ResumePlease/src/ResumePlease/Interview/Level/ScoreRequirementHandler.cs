/*
 * Manages the level's bonus score items. Handle scans the loaded assemblies for ScoreRequirement
 * classes tagged with ScoreRequirementAttribute and creates one instance per configured item, or a
 * DefaultScoreRequirement when no class is tagged. It then subscribes CharacterIn to reset them
 * for each applicant. Callers query CanScore and call AddScore, which marks the item scored, adds
 * its points to the current InterviewRecord's score and to the day total, and raises onAddScore.
 * The per-applicant score lives on LevelManager.currentInterviewRecord, so it follows whichever
 * record NextCharacter made current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Level.Score;
using GardeRen;
using GardeRen.AttributeType;
using GardeRen.Core;

namespace ResumePlease.Interview.Level
{
    /// <summary>
    /// 加分项处理
    /// </summary>
    public class ScoreRequirementHandler : Entity
    {
        private List<ScoreRequirement> _scoreRequirements = new List<ScoreRequirement>();
        /// <summary>
        /// Sum of every score awarded through AddScore during this level, not the sum of the
        /// configured items; only AddScore changes it.
        /// </summary>
        private int _dayTotalScore;

        public int CurrentCharacterScore => _currentCharacterScore;
        
        /// <summary>
        /// Backed by the current record rather than by a field, so each new record from
        /// NextCharacter carries its own score.
        /// </summary>
        private int _currentCharacterScore
        {
            get => LevelManager.Instance.currentInterviewRecord.score;
            set => LevelManager.Instance.currentInterviewRecord.score = value;
        }

        /// <summary>
        /// Exposes the live list itself, not a copy.
        /// </summary>
        public List<ScoreRequirement> ScoreRequirementsUnsafe => _scoreRequirements;

        public event Action<InterviewScoreItemEnum> onAddScore;
        /// <summary>
        /// Starts true. Handle clears it when the level configures no score items, which makes
        /// HasScored and CanScore return false.
        /// </summary>
        private bool _enabled = true;

        public bool Enable => _enabled;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
        }

        /// <summary>
        /// 获取关卡满分
        /// </summary>
        public int GetDayTotalScore()
        {
            return _dayTotalScore;
        }
        
        /// <summary>
        /// 是否已经拿过该分数
        /// </summary>
        public bool HasScored(InterviewScoreItemEnum scoreItem)
        {
            if (!_enabled)
            {
                return false;
            }
            
            var requirement = _scoreRequirements.Find(x => x.ScoreItemEnum == scoreItem);
            if (requirement == null)
            {
                return false;
            }
            
            return requirement.Scored;
        }

        /// <summary>
        /// 是否可以拿分
        /// </summary>
        /// <param name="scoreItem">加分项</param>
        /// <param name="documentBhv">当前解析的DocumentBhv，用来判定</param>
        /// <param name="checkScored">检查是否已经拿过，因为有些加分可能是以角色为单位，比如学校前三，那么拿过分数的话就不用检查了</param>
        public bool CanScore(InterviewScoreItemEnum scoreItem, IDocumentBhv documentBhv = null, bool checkScored = true)
        {
            if (!_enabled)
            {
                return false;
            }
            
            if (_scoreRequirements == null || _scoreRequirements.Count == 0)
            {
                return false;
            }

            // The lookup takes the first requirement that has this item enum.
            var requirement = _scoreRequirements.Find(x => x.ScoreItemEnum == scoreItem);
            if (requirement == null)
            {
                return false;
            }
            
            // With checkScored false, only the requirement's own CanScore decides.
            // DefaultScoreRequirement still refuses once scored, while overrides such as
            // S10070ScoreRequirement can score again.
            if (checkScored && requirement.Scored) // 拿过分数的话，就不能再拿了
            {
                return false;
            }
            
            if (!requirement.CanScore(documentBhv))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 拿加分项
        /// </summary>
        /// <param name="documentBhv">当前解析的DocumentBhv，用来判定</param>
        /// <param name="checkScored">检查是否已经拿过，因为有些加分可能是以角色为单位，比如学校前三，那么拿过分数的话就不用检查了</param>
        public void AddScore(InterviewScoreItemEnum scoreItem, IDocumentBhv documentBhv = null, bool checkScored = true)
        {
            // All eligibility goes through CanScore, so a disabled handler, an unknown item or a
            // refusal leaves the scores unchanged and raises no event.
            if (!CanScore(scoreItem, documentBhv, checkScored))
            {
                return;
            }
            
            var requirement = _scoreRequirements.Find(x => x.ScoreItemEnum == scoreItem);
            if (requirement == null)
            {
                return;
            }
            // For example, an item worth 5 on an applicant at 10 sets the record's score to 15 and
            // adds 5 to the day total.
            requirement.SetScored(true);
            _currentCharacterScore += requirement.Score;
            _dayTotalScore += requirement.Score;
            onAddScore?.Invoke(scoreItem);
            
            Log.Debug($"得分: {scoreItem} +{requirement.Score}, 当前总分: {_currentCharacterScore}");
        }
        
        private void CharacterIn(Event_InterviewCharacterIn @in)
        {
            // Runs on each Event_InterviewCharacterIn, clearing the score on the current record
            // and every item's Scored flag.
            _currentCharacterScore = 0;
            _scoreRequirements.ForEach(item => item.Reset());
        }

        public void Handle(List<LevelScoreItemConfig> scoreItemConfigs)
        {
            // A null or empty list disables scoring and skips both the scan and the subscription.
            if (scoreItemConfigs == null || scoreItemConfigs.Count == 0)
            {
                _enabled = false;
                return;
            }

            // 扫描其他分数需求
            // 1. 遍历所有的程序集
            // 2. 遍历程序集中的所有类型
            // 3. 遍历类型中的所有属性
            // 4. 判断属性是否实现了ScoreRequirementAttribute特性
            Dictionary<InterviewScoreItemEnum, Type> scoreAttributes = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly => assembly.GetTypes())
                .Where(type => type.IsClass && !type.IsAbstract && typeof(ScoreRequirement).IsAssignableFrom(type) && type.GetCustomAttribute<ScoreRequirementAttribute>() != null)
                .ToDictionary(type => type.GetCustomAttribute<ScoreRequirementAttribute>().ScoreItemEnum, type => type);

            
            // Creates one requirement per config entry, in config order; an item listed twice gets
            // two instances, and lookups find the first.
            foreach (var config in scoreItemConfigs)
            {
                if (scoreAttributes.TryGetValue(config.scoreItemEnum, out Type scoreType))
                {
                    ScoreRequirement requirement = (ScoreRequirement) Activator.CreateInstance(scoreType);
                    requirement.Config = config;
                    _scoreRequirements.Add(requirement);
                }
                else
                {
                    var defaultScoreRequirement = new DefaultScoreRequirement(config.scoreItemEnum);
                    defaultScoreRequirement.Config = config;
                    _scoreRequirements.Add(defaultScoreRequirement);
                }
            }

            _enabled = _scoreRequirements.Count > 0;
            if (_enabled)
            {
                // The subscription goes through LevelManager.Instance, not through the parent this
                // handler was created with.
                LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(CharacterIn);
            }
        }

        public void ForeachItem(Action<ScoreRequirement> action)
        {
            if (_scoreRequirements == null || _scoreRequirements.Count == 0)
            {
                return;
            }

            foreach (var requirement in _scoreRequirements)
            {
                // The null-conditional call turns a null action into a no-op.
                action?.Invoke(requirement);
            }
        }
    }
}
