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
        private bool? _fault;

        public QARequirement(LevelQAItemConfig config, bool onlyInspect)
        {
            _config = config;
        }

        public InterviewQAItemEnum QAItemEnum => _config.qAItemEnum;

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
        /// 问过了：问过的问题由质询控制器记着，这里没有要记的
        /// </summary>
        public void TaskInspect()
        {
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
