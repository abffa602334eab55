using ResumePlease.Interview.Inspect;
using ResumePlease.Interview.InspectPoints;
using GardeRen.Core;

namespace ResumePlease.Interview
{
    /// <summary>
    /// 质询：两个质询控制器和质询点的两个槽位（激活中、等待激活）；质询事件在这里发布
    /// </summary>
    public class InspectManager : Entity
    {
        /// <summary>
        /// The entity that woke last becomes Instance. Destroy clears it only while it still points
        /// at this entity.
        /// </summary>
        public static InspectManager Instance { get; private set; }

        public BaseTriggerModel currentActiveTriggerModel { get; set; }

        public BaseTriggerModel waittingTriggerModel { get; set; }

        public BasicInspectController BasicInspectController { get; private set; }

        public QAInspectController QAInspectController { get; private set; }

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            Instance = this;
            BasicInspectController = AddComponent<BasicInspectController>();
            QAInspectController = AddComponent<QAInspectController>();
        }

        /// <summary>
        /// 关卡设置好以后注册质询点（注册器要引用关卡的要求实例）
        /// </summary>
        public void Init()
        {
            // Every controller's Setup runs before any controller's Init. Keep that order when
            // adding a controller.
            BasicInspectController.Setup();
            QAInspectController.Setup();
            BasicInspectController.Init();
            QAInspectController.Init();
        }

        /// <summary>
        /// 面试者身上有可以找到的质询点
        /// </summary>
        public bool HasFault(CharacterEntity character)
        {
            // Reports what the applicant really has, whatever the player found. The QA check is
            // not given the character.
            return BasicInspectController.GetWarningLabelId(character) != InspectPointType.None
                   || !string.IsNullOrEmpty(QAInspectController.GetWarningLabelId());
        }

        /// <summary>
        /// 换面试者时清空两个槽位
        /// </summary>
        public void Clear()
        {
            currentActiveTriggerModel = null;
            waittingTriggerModel = null;
        }

        public override void Destroy()
        {
            base.Destroy();
            // The guard stops a destroyed older instance from clearing a newer one.
            if (Instance == this) Instance = null;
        }
    }
}
