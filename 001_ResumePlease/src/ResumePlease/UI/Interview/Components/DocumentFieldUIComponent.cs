using TMPro;
using UnityEngine;
using ResumePlease.Interview;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Utils;

namespace ResumePlease.UI.Interview.Components
{
    /// <summary>
    /// 材料上的一个字段：显示字段的值，可以选中拿来质询
    /// </summary>
    [RequireComponent(typeof(InterviewFieldControllerUIComponent))]
    public class DocumentFieldUIComponent : GameUIComponentBhv, ICanSelectField
    {
        public DocumentFieldEnum fieldEnum;
        [SerializeField] private TextMeshProUGUI text;

        private InterviewFieldControllerUIComponent _controller;

        public IDocumentField Field { get; private set; }

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            _controller = GetComponent<InterviewFieldControllerUIComponent>();
            _controller.onSelectAction += () => GardeRen.Core.Singletons.SingletonEntity<InterviewManager>.Instance.clickDetector.Select(this);
        }

        public void Bind(IDocumentField field)
        {
            Field = field;
            gameObject.SetActive(field != null);
            if (field != null) text.text = field.Text;
        }

        public void Select()
        {
            _controller.Select();
        }

        public void DeSelect()
        {
            _controller.DeSelect();
        }
    }

    /// <summary>
    /// 当天的一条招聘要求：可以选中拿来质询
    /// </summary>
    [RequireComponent(typeof(InterviewFieldControllerUIComponent))]
    public class RequirementUIComponent : GameUIComponentBhv, ICanSelectField
    {
        [SerializeField] private TextMeshProUGUI text;

        private InterviewFieldControllerUIComponent _controller;

        public ResumePlease.Interview.Level.Requirements.BaseRequirement requirement;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            _controller = GetComponent<InterviewFieldControllerUIComponent>();
            _controller.onSelectAction += () => GardeRen.Core.Singletons.SingletonEntity<InterviewManager>.Instance.clickDetector.Select(this);
        }

        public void Bind(ResumePlease.Interview.Level.Requirements.BaseRequirement value)
        {
            requirement = value;
            text.SetLocalizationLabel(value.levelConfig.label);
        }

        public void Select()
        {
            _controller.Select();
        }

        public void DeSelect()
        {
            _controller.DeSelect();
        }
    }
}
