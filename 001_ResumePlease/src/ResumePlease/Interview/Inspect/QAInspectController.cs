/*
 * Runs QA-style inspections for the current interview character. Init collects the QA items this
 * level enables, from its QA configs plus the inspect-only items, skipping any already listed.
 * Each character entrance clears the per-character set of used items. TakeInspect checks the item,
 * calls TaskInspect on its requirement, picks conversation labels, plays them, notifies listeners
 * and then marks the item used for that character. Labels come from the character's QA or
 * endless-QA conversation configs depending on whether the level has a custom mode, and the
 * work-content item can fall back to the company department's conversations. Setup must run for
 * the entrance reset to be subscribed.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.QA;
using ResumePlease.Interview.QA;
using GardeRen;
using GardeRen.Core;

namespace ResumePlease.Interview.Inspect
{
    /// <summary>
    /// QA专属质询控制器
    /// </summary>
    public class QAInspectController : Component
    {
        /// <summary>
        /// Raised after the QA conversation starts and before the item is marked used.
        /// </summary>
        public event Action<InterviewQAItemEnum> onTakeInspect;

        public List<QARequirement> QARequirement => _qaRequirement;
        /// <summary>
        /// Fetched from LevelManager's requirement handler on every access rather than stored here.
        /// </summary>
        private List<QARequirement> _qaRequirement => 
            LevelManager.Instance.qARequirementHandler.GetAllQARequirements();
        
        /// <summary>
        /// Only grows, through Init; CharacterIn does not reset it.
        /// </summary>
        private List<InterviewQAItemEnum> _levelEnabledQAItems = new();
        /// <summary>
        /// Items already asked of the current character; cleared on each character entrance.
        /// </summary>
        private List<InterviewQAItemEnum> _skippedQAItems = new();

        /// <summary>
        /// The document passed to the last TakeInspect; the WorkContent path reads its company and
        /// department configs.
        /// </summary>
        private IDocumentBhv _currentQAInternCretDocument = null;
        private InterviewQAItemEnum _currentQAItemEnum;
        public InterviewQAItemEnum CurrentQAItemEnum => _currentQAItemEnum;


        public override void Setup(params object[] initData)
        {
            base.Setup(initData);
            // Without this subscription, the used items and the stored document would carry over
            // to the next character.
            LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(CharacterIn);
        }
        
        /// <summary>
        /// QA有什么内容：对于一个关卡生成唯一QA内容
        /// 质询QA
        /// </summary>
        public void Init()
        {
            LevelManager.Instance.LevelConfig.qaConfigs.ForEach(item => {
                _levelEnabledQAItems.Add(item.qAItemEnum);
            });
            
            LevelManager.Instance.LevelConfig.qaItemsOnlyTakeInspect.ForEach(item => {
                if (_levelEnabledQAItems.Contains(item))
                {
                    //已经是要QA的项，跳过
                    return;
                }
                _levelEnabledQAItems.Add(item);
            });
        }

        /// <summary>
        /// 进入该角色时重置已禁用的QA项目
        /// </summary>
        private void CharacterIn(Event_InterviewCharacterIn @in)
        {
            _skippedQAItems.Clear();
            _currentQAInternCretDocument = null;
        }
       

        public void TakeInspect(InterviewQAItemEnum interviewQAItemEnum, IDocumentBhv documentBhv)
        {
            // Both checks throw instead of returning, so callers are expected to check
            // CanTakeInspect first.
            if (!_levelEnabledQAItems.Contains(interviewQAItemEnum))
                throw new Exception("质询了一次未启用的QA问题: " + interviewQAItemEnum.ToString());
            if (_skippedQAItems.Contains(interviewQAItemEnum))
                throw new Exception("质询了一次已禁用的QA问题: " + interviewQAItemEnum.ToString());

            _currentQAItemEnum = interviewQAItemEnum;
            _currentQAInternCretDocument = documentBhv;
            var character = LevelManager.Instance.currentInterviewCharacter;
            // The handler must hold a requirement for every enabled item, since it is used right
            // away.
            var qaRequirement = _qaRequirement.Find(item => item.QAItemEnum == interviewQAItemEnum);
            qaRequirement.TaskInspect();
            var labels = GetQAConversationLabels(interviewQAItemEnum);
            if (labels == null || labels.Count == 0)
                throw new Exception("拿不到QA对话或者QA对话为空: " + interviewQAItemEnum.ToString());

            ConversationManager.Instance.PlayQA(labels);
            onTakeInspect?.Invoke(interviewQAItemEnum);
            // The item is marked used only after labels were found and playback started; an
            // exception above leaves it askable.
            _skippedQAItems.Add(interviewQAItemEnum);
        }

        private List<ConversationLabelConfig> GetQAConversationLabels(InterviewQAItemEnum interviewQAItemEnum)
        {
            var character = LevelManager.Instance.currentInterviewCharacter;
            List<ConversationLabelConfig> labels = null;
            switch (interviewQAItemEnum)
            {
                case InterviewQAItemEnum.WorkContent:
                {
                    // WorkContent needs the document from TakeInspect to be an
                    // InternCretDocumentBhv, since its company and department configs supply the
                    // fallback labels.
                    var internCretDocumentBhv = _currentQAInternCretDocument as InternCretDocumentBhv;
                    var doc = internCretDocumentBhv.document;
                    var compConfig = doc.CompanyConfig;
                    var depConfig = doc.DepartmentConfig;
                    // In custom mode, an endless-QA config picks fault or correct labels from the
                    // character's own fault-model requirement. Without such a config, the company
                    // department's conversations are used instead.
                    if (LevelManager.Instance.LevelConfig.customModeType != UI.CustomModeType.NONE)
                    {
                        var playerRequirement = LevelManager.Instance.currentInterviewCharacter.faultModel
                            .qARequirements.Find(item => item.QAItemEnum == interviewQAItemEnum);
                        if (playerRequirement == null)
                            throw new Exception("qa requirement fault : " + interviewQAItemEnum.ToString());

                        var conversationConfig = character.Config.conversationsConfig.endlessQAConversationConfigs
                            .Find(item => item.interviewQAItemEnum == interviewQAItemEnum);
                        if (conversationConfig != null)
                        {
                            if (playerRequirement.IsFault())
                                return conversationConfig.faultConversationLabels;

                            return conversationConfig.correctConversationLabels;
                        }

                        labels = GetQALabelsFromCompanyConfig(interviewQAItemEnum, compConfig, depConfig);
                    }
                    else
                    {
                        // Outside custom mode, a character config supplies one label list whatever
                        // the fault state.
                        var conversationConfig = character.Config.conversationsConfig.qaConversationConfigs
                            .Find(item => item.interviewQAItemEnum == interviewQAItemEnum);
                        if (conversationConfig != null)
                        {
                            labels = conversationConfig.conversationLabels;
                        }
                        else
                            labels = GetQALabelsFromCompanyConfig(interviewQAItemEnum, compConfig, depConfig);
                    }

                    break;
                }
                // These three items share a path that throws when the character has no matching
                // config, instead of falling back to company data.
                case InterviewQAItemEnum.HistoryFeedback:
                case InterviewQAItemEnum.TestScore:
                case InterviewQAItemEnum.SkillQuestion:
                    labels = GetQAConversationLables(interviewQAItemEnum, character);
                    break;
                // Any item without a case here throws, so a newly enabled QA item needs its own
                // case.
                default:
                    throw new Exception("未知的QA问题: " + interviewQAItemEnum.ToString());
            }

            return labels;
        }

        private List<ConversationLabelConfig> GetQALabelsFromCompanyConfig(InterviewQAItemEnum interviewQAItemEnum, CompanyConfig companyConfig, CompanyDepartmentConfig departmentConfig)
        {
            // Finds the department in the company by id. The fault or correct list is chosen from
            // the level handler's requirement, not from the character's fault model used in the
            // endless-config branch.
            var workContentConversations = companyConfig.departments.Find(item => item.id == departmentConfig.id)
                .workContentConversations;
            var qaRequirement = _qaRequirement.Find(item => item.QAItemEnum == interviewQAItemEnum);
            if (!qaRequirement.IsFault())
            {
                return workContentConversations.correctWorkContentConversations;
            }
            else
            {
                return workContentConversations.faultWorkContentConversations;
            }
        }
        
        private List<ConversationLabelConfig> GetQAConversationLables(InterviewQAItemEnum interviewQAItemEnum, CharacterEntity characterEntity)
        {
            // In custom mode, both the character's fault-model requirement and an endless-QA
            // config are required, or this throws.
            if (LevelManager.Instance.LevelConfig.customModeType != UI.CustomModeType.NONE)
            {
                var playerRequirement = LevelManager.Instance.currentInterviewCharacter.faultModel
                    .qARequirements.Find(item => item.QAItemEnum == interviewQAItemEnum);
                if (playerRequirement == null)
                    throw new Exception("qa requirement fault : " + interviewQAItemEnum.ToString());
                var conversationConfig = characterEntity.Config.conversationsConfig.endlessQAConversationConfigs
                    .Find(item => item.interviewQAItemEnum == interviewQAItemEnum);
                if (conversationConfig == null)
                    throw new Exception("角色未配置无尽模式QA对话: " + interviewQAItemEnum.ToString());
                if (playerRequirement.IsFault())
                    return conversationConfig.faultConversationLabels;

                return conversationConfig.correctConversationLabels;
            }
            else
            {
                var conversationConfig = characterEntity.Config.conversationsConfig.qaConversationConfigs
                    .Find(item => item.interviewQAItemEnum == interviewQAItemEnum);
                if (conversationConfig == null)
                    throw new Exception("角色未配置QA对话: " + interviewQAItemEnum.ToString());
                
                return conversationConfig.conversationLabels;
            }

        }
        
        /// <summary>
        /// 当前角色是否可以进行QA
        /// </summary>
        /// <param name="interviewQAItemEnum"></param>
        /// <returns></returns>
        public bool CanTakeInspect(InterviewQAItemEnum interviewQAItemEnum)
        {
            // Applies the same two checks that make TakeInspect throw.
            return _levelEnabledQAItems.Contains(interviewQAItemEnum)
                && !_skippedQAItems.Contains(interviewQAItemEnum);
        }

        /// <summary>
        /// 获取当前角色故障QA（存在即显示红灯）的对应感谢理由的标签Id
        /// </summary>
        public string GetWarningLabelId()
        {
            // Returns the label of the first faulty requirement in the handler's order. If no
            // requirement is faulty, it returns an empty string.
            foreach (var item in _qaRequirement)
            {
                if (item.IsFault()) return item.GetFaultLabelId();
            }
            return string.Empty;
        }
    }
}
