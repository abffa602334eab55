/*
 * Shows one conversation line as a bubble of localized text and plays a tip sound. When the
 * GameObject has a field controller, the bubble starts unselectable. Set enables selection only
 * for lines marked for QA inspection, and at that point records the inspector's current QA item. A
 * click then hands this bubble to the interview manager's click detector as the selected field.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.QA;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core;
using BrabeLio.Localization;
using Singletons = GardeRen.Core.Singletons;

namespace ResumePlease.UI.Interview.Components
{
    public class ConversationBubbleUIComponent : GameUIComponentBhv, ICanSelectField
    {
        public TextMeshProUGUI text;

        private InterviewFieldControllerUIComponent _fieldController;

        /// <summary>
        /// Stays at its default unless Set receives a line marked qaInspect and a field controller
        /// exists.
        /// </summary>
        private InterviewQAItemEnum _qAItemEnum;

        public InterviewQAItemEnum QAItemEnum => _qAItemEnum;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();

            _fieldController = GetComponent<InterviewFieldControllerUIComponent>();
            if (_fieldController != null)
            {
                _fieldController.onSelectAction += DoSelect;
                _fieldController.SetEnabled(false);
            }
        }

        private void DoSelect()
        {
            // The click detector receives this bubble as an ICanSelectField and is expected to
            // call back Select or DeSelect on it.
            Singletons.SingletonEntity<InterviewManager>.Instance.clickDetector.Select(this);
            GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Interaction3);
        }

        public void Set(ConversationLine line)
        {
            // Ordinary lines leave the controller disabled, as set in OnCmpAwake, so only
            // inspection lines can be clicked.
            if (line.qaInspect && _fieldController != null)
            {
                _fieldController.SetEnabled(true);
                _qAItemEnum = InspectManager.Instance.QAInspectController.CurrentQAItemEnum;
            }

            text.SetLocalizationLabel(line.label);

            GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Tip6);
        }

        public void DeSelect()
        {
            _fieldController?.DeSelect();
        }

        public void Select()
        {
            _fieldController?.Select();
        }
    }
}
