using TMPro;
using UnityEngine;
using ResumePlease.Interview;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Utils;

namespace ResumePlease.UI.Interview.Components
{
    /// <summary>
    /// 可以选中拿来质询的文字：点选交给面试的选择器
    /// </summary>
    [RequireComponent(typeof(InterviewFieldControllerUIComponent))]
    public abstract class SelectableTextUIComponent : GameUIComponentBhv, ICanSelectField
    {
        [SerializeField] protected TextMeshProUGUI text;

        private InterviewFieldControllerUIComponent _controller;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // RequireComponent puts the controller on the same object, so this lookup finds it.
            _controller = GetComponent<InterviewFieldControllerUIComponent>();
            // Each selectable text reports itself to the interview's click detector when its
            // controller is selected.
            _controller.onSelectAction += () => GardeRen.Core.Singletons.SingletonEntity<InterviewManager>.Instance.clickDetector.Select(this);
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
    /// 材料上的一个字段：显示字段的值，可以选中拿来质询
    /// </summary>
    public class DocumentFieldUIComponent : SelectableTextUIComponent
    {
        public DocumentFieldEnum fieldEnum;

        public IDocumentField Field { get; private set; }

        public override void OnCmpAwake()
        {
            // The base Awake runs first. It sets _controller and adds the detector handler, so the
            // cursor handler below runs after it on each select.
            base.OnCmpAwake();
            // Picking a field asked about or scored switches the cursor to that mode; any other field back to the basic one.
            GetComponent<InterviewFieldControllerUIComponent>().onSelectAction += () => CursorManager.Instance.SetInspectState(
                GetComponent<QADocumentFieldBhv>() != null ? InspectState.QA
                : GetComponent<ScoreDocumentFieldBhv>() != null ? InspectState.Score : InspectState.Basic);
        }

        public void Bind(IDocumentField field)
        {
            Field = field;
            // A null field hides the object and leaves the old text in place.
            gameObject.SetActive(field != null);
            if (field != null) text.text = field.Text;
        }
    }

    /// <summary>
    /// 当天的一条招聘要求：可以选中拿来质询
    /// </summary>
    public class RequirementUIComponent : SelectableTextUIComponent
    {
        public ResumePlease.Interview.Level.Requirements.BaseRequirement requirement;

        public void Bind(ResumePlease.Interview.Level.Requirements.BaseRequirement value)
        {
            requirement = value;
            // value needs SetConfig to have run, or levelConfig is null here.
            text.SetLocalizationLabel(value.levelConfig.label);
        }
    }
}
