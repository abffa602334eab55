/*
 * Drives the secondary panels around the working day: a left panel with the clock-in/off-duty
 * button and an overtime button, and a right panel. SetPanelState ties the panels to the level
 * clock, pausing it while either panel is shown and restarting it when both are hidden. The first
 * press of the end button clocks in and hides the panels; later presses run the settlement. Once
 * the day has ended, the conversation is finished and no character is present, clicking for the
 * next character reopens both panels and offers overtime at most once.
 */
using System.Collections;
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using ResumePlease.UI.SecondaryRight;
using UnityEngine;
using GardeRen.Core;
using BrabeLio.Localization;
using Singletons = GardeRen.Core.Singletons;

namespace ResumePlease.UI.Interview.SecondaryPanel
{
    public class SecondaryPanelUI : GameUIComponentBhv
    {
        [SerializeField] Animator _leftAnimator;
        [SerializeField] SecondaryRightPanelUI _secondaryRightPanelUI;

        [SerializeField] LeftButtonUI _endToggleButton;
        public LeftButtonUI continueWorkBtn;
        
        public LocalizationLabel clockInLabel;
        public LocalizationLabel overtimeLabel;
        public LocalizationLabel offDutyLabel;

        [SerializeField] GameObject _panelMask;

        /// <summary>
        /// The office clock's time of day
        /// </summary>
        [SerializeField] TMPro.TextMeshProUGUI _clockText;

        /// <summary>
        /// After the first end-button press the button switches from clocking in to settlement.
        /// </summary>
        bool _firstClockInDone = false;
        /// <summary>
        /// Set by the overtime button, so overtime can be offered only once per instance.
        /// </summary>
        bool _didOvertime = false;
        /// <summary>
        /// Stops the end-of-day panels from reopening on repeated next-character clicks; the
        /// overtime button resets it so they can reopen after overtime.
        /// </summary>
        bool _endUIShown = false;
        /// <summary>
        /// True between a character entering and the next button being unlocked; the end-of-day
        /// panels stay closed during that time.
        /// </summary>
        bool _isCharacterIn = false;


        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            Subscribe();
        }

        void Subscribe()
        {
            Singletons.SingletonEntity<InterviewManager>.Instance.Subscribe<UIEvent_OnClickNextCharacter>(OnClickNextCharacter);

            // The right-panel state event is subscribed to only when a right panel is assigned.
            if (_secondaryRightPanelUI)
            {
                Singletons.SingletonEntity<InterviewManager>.Instance.Subscribe<UIEvent_SecondaryRightPanelSetState>(OnSecondaryRightPanelSetState);
            }

            LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(CharacterIn);
            LevelManager.Instance.Subscribe<Event_UnlockNextButton>(CharacterOut);
        }


        void UnSubscribe()
        {
            Singletons.SingletonEntity<InterviewManager>.Instance.UnSubscribe<UIEvent_OnClickNextCharacter>(OnClickNextCharacter);

            if (_secondaryRightPanelUI)
            {
                Singletons.SingletonEntity<InterviewManager>.Instance.UnSubscribe<UIEvent_SecondaryRightPanelSetState>(OnSecondaryRightPanelSetState);
            }
            LevelManager.Instance.UnSubscribe<Event_InterviewCharacterIn>(CharacterIn);
            LevelManager.Instance.UnSubscribe<Event_UnlockNextButton>(CharacterOut);
        }

        protected override void Start()
        {
            base.Start();

            _panelMask.gameObject.SetActive(true);
            // In a custom mode the right panel object is deactivated, although SetPanelState still
            // calls it.
            if (LevelManager.Instance.LevelConfig.customModeType != CustomModeType.NONE) _secondaryRightPanelUI.gameObject.SetActive(false);

            if (_endToggleButton != null)
            {
                _endToggleButton.SetButtonTMP(clockInLabel);
                // At start only the clock-in button is usable; the overtime button becomes
                // interactable only at the end of the day, in OnClickNextCharacter.
                _endToggleButton.Interactable = true;
                _endToggleButton.RefreshInteractableGameObject();
                _endToggleButton.onPerformAction += EndToggleButtonPerform;
            }
            if (continueWorkBtn != null)
            {
                continueWorkBtn.SetButtonTMP(overtimeLabel);
                continueWorkBtn.Interactable = false;
                continueWorkBtn.RefreshInteractableGameObject();
                continueWorkBtn.onPerformAction += ContinueWorkPerform;
            }
        }

        void DisableLeftButtonsInput()
        {
            if (_endToggleButton != null)
            {
                _endToggleButton.Interactable = false;
            }
            if (continueWorkBtn != null)
            {
                continueWorkBtn.Interactable = false;
            }
        }

        /// <summary>
        /// Starts overtime. Flags are set, both buttons are locked and the panels are hidden, which
        /// restarts the clock through SetPanelState.
        /// </summary>
        void ContinueWorkPerform()
        {
            _endUIShown = false;
            _didOvertime = true;

            if (_panelMask != null)
            {
                _panelMask.SetActive(false);
            }

            DisableLeftButtonsInput();
            LevelManager.Instance.ContinueWork();
            SetPanelState(false, false);
        }

        void EndToggleButtonPerform()
        {
            if (!_firstClockInDone)
            {
                if (_panelMask != null)
                {
                    _panelMask.SetActive(false);
                }

                // Buttons are locked at once, so a second press cannot clock in twice before the
                // panels have finished hiding.
                DisableLeftButtonsInput();

                _firstClockInDone = true;

                Singletons.SingletonEntity<InterviewManager>.Instance.ClockIn();
                SetPanelState(false, false);
                // The label changes to off-duty only after two seconds of scaled time, while the
                // panel is hiding.
                StartCoroutine(Co_AfterClockInSwitch());
            }
            else
            {
                DisableLeftButtonsInput();

                Singletons.SingletonEntity<InterviewManager>.Instance.Settlement();
            }
        }

        IEnumerator Co_AfterClockInSwitch()
        {
            yield return new WaitForSeconds(2f);
            _endToggleButton.SetButtonTMP(offDutyLabel);
        }

        /// <summary>
        /// The event's payload is not read. The right panel is set to the News state, the left
        /// panel is hidden, and the right panel's visibility is toggled. For example, when the
        /// right panel is showing, rightShow becomes false, both panels are hidden and the clock
        /// restarts.
        /// </summary>
        void OnSecondaryRightPanelSetState(UIEvent_SecondaryRightPanelSetState state)
        {
            if (!_secondaryRightPanelUI)
                return;

            _secondaryRightPanelUI.SetState(SecondaryRightPanelUI.SecondaryRightPanelState.News);
            SetPanelState(false, !_secondaryRightPanelUI.IsShowing);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Showing both panels on enable also pauses the level clock until the player clocks
            // in.
            SetPanelState(true, true);
        }

        public void CharacterIn(Event_InterviewCharacterIn eventInstance)
        {
            _isCharacterIn = true;
        }

        public void CharacterOut(Event_UnlockNextButton eventInstance)
        {
            _isCharacterIn = false;
        }

        void OnClickNextCharacter(UIEvent_OnClickNextCharacter character)
        {
            // Nothing happens before the day has ended, so the end button stays locked from
            // clock-in until then.
            if (!LevelManager.Instance.DayEnd)
                return;
            _endToggleButton.Interactable = true;
            _endToggleButton.RefreshInteractableGameObject();
            if (!_endUIShown && ConversationManager.Instance.conversationFinish && !_isCharacterIn)
            {
                // Overtime is offered only if it has not been done yet, the level enables it and
                // the game mode is not Piecework.
                continueWorkBtn.Interactable = !_didOvertime && LevelManager.Instance.LevelConfig.enableOvertime && Singletons.SingletonEntity<GameManager>.Instance.GameMode != GameModeEnum.Piecework;
                continueWorkBtn.RefreshInteractableGameObject();
                _endUIShown = true;

                SetPanelState(true, true);

                if (_panelMask != null)
                {
                    _panelMask.SetActive(true);
                }
            }
        }

        public override void OnCmpUpdate()
        {
            base.OnCmpUpdate();
            // Refreshed every frame as two-digit hours and minutes, for example 09:05.
            _clockText.text = LevelManager.Instance.GetCurrentTime().ToString(@"hh\:mm");
        }

        /// <summary>
        /// Both the sound and the clock follow the combined state: either panel shown plays the
        /// show sound and pauses the clock, and both hidden plays the hide sound and starts it. The
        /// left panel is animated through the "Left in" bool, and the right panel is enabled or
        /// disabled directly.
        /// </summary>
        public void SetPanelState(bool leftShow, bool rightShow)
        {
            if (leftShow || rightShow)
            {
                GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.SecondaryShow);
                LevelManager.Instance.PauseClock();
            }
            else
            {
                GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.SecondaryHide);
                LevelManager.Instance.StartClock();
            }

            if (_leftAnimator != null)
            {
                _leftAnimator.SetBool("Left in", leftShow);
            }


            _secondaryRightPanelUI.SetEnable(rightShow);
        }

        internal bool IsLeftPanelShowing()
        {
            // Reads back the animator bool that SetPanelState writes, so it reports the last
            // requested state even while the animation is still playing.
            return _leftAnimator.GetBool("Left in");
        }

        internal bool IsRightPanelShowing()
        {
            return _secondaryRightPanelUI.IsShowing;
        }
    }
}
