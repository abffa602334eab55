using System.Collections.Generic;
using System.Linq;
using ResumePlease.Interview;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.QA;
using ResumePlease.UI.Interview.Components;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen.UI;

namespace ResumePlease.UI.Interview
{
    /// <summary>
    /// 面试界面：面试者的材料和头像、当天的要求、提问、质询、录用、拒绝和下一位
    /// </summary>
    public class InterviewUIPanel : GameUIPanelBhv
    {
        [SerializeField] private Transform documentRoot;
        [SerializeField] private Transform requirementRoot;
        [SerializeField] private RequirementUIComponent requirementPrefab;
        [SerializeField] private Transform qaButtonRoot;
        [SerializeField] private Button qaButtonPrefab;
        [SerializeField] private CharacterHeadImgUIComponent headImg;
        [SerializeField] private Button inspectButton;
        [SerializeField] private Button hireButton;
        [SerializeField] private Button rejectButton;
        [SerializeField] private Button nextButton;
        [SerializeField] private TextMeshProUGUI warningTip;
        [SerializeField] private GameObject warningLight;
        [SerializeField] private Button rightPanelButton;
        [SerializeField] private GameObject ecg;

        private LevelManager _boundLevel;
        private readonly List<GameObject> _created = new List<GameObject>();

        public override void OnStart()
        {
            base.OnStart();
            inspectButton.onClick.AddListener(() => SingletonEntity<InterviewManager>.Instance.Inspect());
            hireButton.onClick.AddListener(() => SingletonEntity<InterviewManager>.Instance.Decide(true));
            rejectButton.onClick.AddListener(() => SingletonEntity<InterviewManager>.Instance.Decide(false));
            nextButton.onClick.AddListener(() => SingletonEntity<InterviewManager>.Instance.Publish(new UIEvent_OnClickNextCharacter()));
            // 左侧（上班/下班）显示时不开右侧，开右侧会把左侧收起
            var secondaryPanel = GetComponentInChildren<SecondaryPanel.SecondaryPanelUI>(true);
            // The secondary panel is looked up once at start, including inactive children, so it
            // must already exist under this panel.
            rightPanelButton.onClick.AddListener(() =>
            {
                if (!secondaryPanel.IsLeftPanelShowing()) SingletonEntity<InterviewManager>.Instance.Publish(new UIEvent_SecondaryRightPanelSetState { toShow = true });
            });
        }

        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);
            // This rebinds only when the LevelManager instance has changed. Re-entering on the
            // same day keeps the requirement rows and QA buttons already built.
            if (_boundLevel != LevelManager.Instance) Bind(LevelManager.Instance);
        }

        /// <summary>
        /// 绑定到当天：要求、问题按钮、头像和事件
        /// </summary>
        private void Bind(LevelManager level)
        {
            _boundLevel = level;
            // Removes the previous day's requirement rows and QA buttons before new ones are
            // built.
            _created.ForEach(Destroy);
            _created.Clear();
            foreach (var requirement in level.requirements)
            {
                var item = CreateComponent(requirementPrefab, requirementRoot);
                item.Bind(requirement);
                _created.Add(item.gameObject);
            }
            if (level.LevelConfig.enableQAButton)
            {
                foreach (var qa in level.LevelConfig.qaConfigs)
                {
                    var button = Instantiate(qaButtonPrefab, qaButtonRoot);
                    // Each button is named after its item, and its label uses key QA_<item> in the
                    // Interview group.
                    button.name = qa.qAItemEnum.ToString();
                    button.GetComponentInChildren<TextMeshProUGUI>().SetLocalization("Interview", "QA_" + qa.qAItemEnum);
                    // Copied into a local so each button's handler asks its own item.
                    var item = qa.qAItemEnum;
                    button.onClick.AddListener(() => AskQA(item));
                    _created.Add(button.gameObject);
                }
            }
            level.currentInterviewCharacterHeadImg.BindBhv(headImg);
            ecg.SetActive(level.LevelConfig.enableElectricButton);
            level.Subscribe<Event_InterviewCharacterIn>(_ => SetDeciding(true));
            level.Subscribe<Event_InterviewOperate>(_ => SetDeciding(false));
            level.Subscribe<Event_UnlockNextButton>(_ => nextButton.interactable = true);
            InspectManager.Instance.Subscribe<UIEvent_InterviewShowThanksWarningTip>(_ => warningTip.SetLocalization("Interview", "Inspect_FaultSelect"));
            InspectManager.Instance.Subscribe<Event_TriggerInspectPoint>(_ => warningTip.text = "");
            // After binding, the decision buttons are locked until a character comes in. Next
            // stays locked until Event_UnlockNextButton.
            SetDeciding(false);
            nextButton.interactable = false;
            warningTip.text = "";
        }

        private void SetDeciding(bool deciding)
        {
            inspectButton.interactable = deciding;
            hireButton.interactable = deciding;
            rejectButton.interactable = deciding;
            // Starting a decision relocks Next. Ending one leaves Next as it was.
            if (deciding) nextButton.interactable = false;
            // Every state change clears the warning tip. The red light needs deciding, warnings
            // enabled and a fault on the current character.
            warningTip.text = "";
            // 红灯：面试者身上有可质询的问题（关卡关闭提示时不亮）
            warningLight.SetActive(deciding && !LevelManager.Instance.LevelConfig.disableWarning
                && InspectManager.Instance.HasFault(LevelManager.Instance.currentInterviewCharacter));
        }

        /// <summary>
        /// 问工作内容时拿着选中字段所在的材料（没选时拿第一份实习证明）
        /// </summary>
        private void AskQA(InterviewQAItemEnum item)
        {
            var manager = SingletonEntity<InterviewManager>.Instance;
            var qa = InspectManager.Instance.QAInspectController;
            // Items the QA controller refuses are ignored before any document is looked up.
            if (!qa.CanTakeInspect(item)) return;
            // Only the first selected document field counts.
            var selected = manager.clickDetector.Selected.OfType<DocumentFieldUIComponent>().FirstOrDefault();
            var document = selected?.GetComponentInParent<ResumePlease.Interview.Document.Bhv.IDocumentBhv>()
                           ?? LevelManager.Instance.currentInterviewCharacter.GetDocuments(DocumentEnum.InternCret).Find(doc => doc.documentBhv != null)?.documentBhv;
            // The document is null when no field is selected and no InternCret document has a
            // behaviour.
            manager.AskQA(item, document);
        }

        /// <summary>
        /// 在材料区生成一份材料
        /// </summary>
        public BaseComponent<UIPanelEnum> CreateDocument(GameObject prefab)
        {
            // The result is not added to _created, so Bind does not remove it.
            return CreateComponent(prefab, documentRoot);
        }
    }
}
