using System.Linq;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.QA;

namespace ResumePlease.Interview.Level.QA
{
    /// <summary>
    /// 关卡里可以问的一个问题；面试者身上的同一问题记着他是否答错
    /// </summary>
    public class QARequirement
    {
        private readonly LevelQAItemConfig _config;
        private readonly bool _onlyInspect;
        private bool? _fault;
        private bool _asked;

        public QARequirement(LevelQAItemConfig config, bool onlyInspect)
        {
            _config = config;
            _onlyInspect = onlyInspect;
        }

        public InterviewQAItemEnum QAItemEnum => _config.qAItemEnum;

        public bool OnlyInspect => _onlyInspect;

        public bool Asked => _asked;

        /// <summary>
        /// 面试者身上的问题：答错
        /// </summary>
        public void SetFault(bool fault)
        {
            _fault = fault;
        }

        /// <summary>
        /// The applicant's own item answers for itself; the level's item answers for the applicant in front.
        /// </summary>
        public bool IsFault()
        {
            if (_fault.HasValue) return _fault.Value;
            var character = LevelManager.Instance.currentInterviewCharacter;
            return character != null && character.faultModel.qARequirements.Any(item => item.QAItemEnum == QAItemEnum && item.IsFault());
        }

        /// <summary>
        /// 已经问过了
        /// </summary>
        public void TaskInspect()
        {
            _asked = true;
        }

        /// <summary>
        /// 警示灯上显示的问题的文本ID
        /// </summary>
        public string GetFaultLabelId()
        {
            return "QA_" + QAItemEnum;
        }
    }
}
