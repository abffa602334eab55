/*
 * Shows a node-graph dialog driven by the shared DialogSystemManager. StartDialog attaches this
 * controller to the manager's label, selector and completion callbacks, and the manager then
 * pushes each line and each option list to it. Each line is typed out one character at a time next
 * to its speaker's name and is added to a history buffer. A left click or Space either finishes
 * the typing or asks the manager for the next node. Options fill the buttons, and a choice is sent
 * back by index. Completion removes the handlers; destruction also ends a dialog still bound here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using BrabeLio;
using BrabeLio.DialogSystem;


namespace ResumePlease.UI
{
    public class DialogUIController : GameUIComponentBhv
    {
        public List<Button> optionButtons;
        public Button showHistoryButton;
        public Button hideHistoryButton;
        public GameObject dialogHistoryPanel;
        public GameObject optionButtonPanel;
        public TextMeshProUGUI talkCharacterText;
        public TextMeshProUGUI dialogHistoryText;
        public GameObject nextButton;
        public TextMeshProUGUI talkTextTmp;

        /// <summary>
        /// History of the current dialog, with one line per spoken label and one per chosen option;
        /// StartDialog replaces it, so history does not carry over from one dialog to the next.
        /// </summary>
        private StringBuilder _sb;
        
        /// <summary>
        /// -1 means no one has spoken yet, and currentTalkCharacterConfig then returns null instead
        /// of indexing characters.
        /// </summary>
        private int currentTalkCharacterIndex = -1;
        private List<XDDialogSystemCharacterConfig> characters;
        
        public XDDialogSystemCharacterConfig currentTalkCharacterConfig =>
            currentTalkCharacterIndex == -1 ? null : characters[currentTalkCharacterIndex];


        private List<DialogSystemSelectorOption> _currentOptions;
        private int _selectedOptionIndex = -1;
        
        /// <summary>
        /// Set while a label's line is on screen and cleared when advancing. A click with no line
        /// pending, such as while options are shown, therefore cannot skip a node.
        /// </summary>
        private bool _inLabelNode;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // Both buttons refresh the history text, so the panel shows the latest lines whenever
            // it is toggled.
            showHistoryButton?.onClick.AddListener(() =>
            {
                dialogHistoryPanel.SetActive(true);
                RefreshDialogHistoryText();
            });
            hideHistoryButton?.onClick.AddListener(() =>
            {
                dialogHistoryPanel.SetActive(false);
                RefreshDialogHistoryText();
            });
            
            
            // Clicks on this component's own object come in through an added EventTrigger and are
            // passed to OnPointerClick.
            var eventTrigger = gameObject.AddComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerClick;
            entry.callback.AddListener((eventData) => { OnPointerClick((PointerEventData)eventData); });
            eventTrigger.triggers.Add(entry);
        }

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
        }

        public override void OnCmpDisable()
        {
            base.OnCmpDisable();
        }
        
        /// <summary>
        /// start为false时只接上别处已经开始的对话
        /// </summary>
        public void StartDialog(DialogSystemNodeGraph graph, Action onComplete = null, bool start = true)
        {
            onDialogComplete = onComplete;

            var manager = SingletonEntity<DialogSystemManager>.Instance;
            manager.playLabelCallback += PlayLabel;
            manager.playSelectorCallback += PlaySelector;
            manager.dialogCompleteCallback += Complete;
            
            // The state is reset on each call, so a second dialog starts with no speaker, empty
            // text and a fresh history.
            characters = graph.characters;
            _sb = new StringBuilder();
            talkText = "";
            currentTalkCharacterIndex = -1;
            // The manager starts last, after the handlers and characters are set, so a label
            // played straight away already reaches PlayLabel.
            if (start) SingletonEntity<DialogSystemManager>.Instance.StartDialog(graph, true);
        }
        
        private Action onDialogComplete;

        /// <summary>
        /// Detaches before invoking onDialogComplete, so a callback that starts another dialog
        /// attaches fresh handlers that are not removed right afterwards.
        /// </summary>
        private void Complete()
        {
            var manager = SingletonEntity<DialogSystemManager>.Instance;
            manager.playLabelCallback -= PlayLabel;
            manager.playSelectorCallback -= PlaySelector;
            manager.dialogCompleteCallback -= Complete;
            onDialogComplete?.Invoke();
        }

        /// <summary>
        /// The manager outlives the screen: a dialog this controller still plays ends with it, and its handlers come off,
        /// or every later dialog would find one running.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            var manager = SingletonEntity<DialogSystemManager>.Instance;
            // Checks whether Complete is still in the manager's completion invocation list, which
            // means the running dialog was started or joined here. Only then is it force-ended; a
            // dialog owned elsewhere keeps running.
            if (manager.dialogCompleteCallback != null && Array.IndexOf(manager.dialogCompleteCallback.GetInvocationList(), (Action)Complete) >= 0)
            {
                manager.ForceEndDialog();
            }
            manager.playLabelCallback -= PlayLabel;
            manager.playSelectorCallback -= PlaySelector;
            manager.dialogCompleteCallback -= Complete;
        }

        private void RefreshDialogHistoryText()
        {
            if (dialogHistoryText)
            {
                dialogHistoryText.text = _sb.ToString();
            }
        }

        private void PlayLabel(int characterIndex, BrabeLio.Localization.FormattableLocalizationLabel label, object[] objParams)
        {
            // Rejects an index outside the graph's character list, such as 3 when there are three
            // characters, and puts the label text in the error.
            if (characterIndex < 0 || characterIndex >= characters.Count)
            {
                throw new Exception($"找不到对话角色索引: {characterIndex}, 对话:{label.Value}");
            }

            _inLabelNode = true;
            // The formatted line is kept in talkText so TryNextLabel can show it in full when
            // typing is skipped; the history gets "Name:line" followed by a newline.
            talkText = label.ValueFormat(objParams);
            currentTalkCharacterIndex = characterIndex;
            talkCharacterText.text = characters[characterIndex].Name;
            _sb.Append(characters[characterIndex].Name).Append(":").Append(label.ValueFormat(objParams)).Append("\n");
            // The next button stays hidden until typing finishes or is skipped.
            nextButton.SetActive(false);
            StartCoroutine(TypewriterEffect(talkText));
        }
        
        private int _selectorIndex;

        private void PlaySelector(List<DialogSystemSelectorOption> list)
        {
            _selectorIndex++;
            
            _currentOptions = list;
            // Shown first: the option texts are found only under an active panel.
            optionButtonPanel.SetActive(true);
            // Buttons beyond the number of options are hidden; with four buttons and two options,
            // buttons 0 and 1 show and buttons 2 and 3 hide. Old listeners are cleared so a reused
            // button selects only its newest option.
            for (int i = 0; i < optionButtons.Count; i++)
            {
                if (i < list.Count)
                {
                    optionButtons[i].gameObject.SetActive(true);
                    optionButtons[i].GetComponentInChildren<TextMeshProUGUI>().SetLocalizationLabel(list[i].label);
                    // Copied on each pass because the for-loop variable is shared, so capturing i
                    // directly would give every lambda its final value.
                    int index = i;
                    optionButtons[i].onClick.RemoveAllListeners();
                    optionButtons[i].onClick.AddListener(() => SelectOption(index));
                }
                else
                {
                    optionButtons[i].gameObject.SetActive(false);
                }
            }
        }

        private string talkText;
        private bool isTyping;

        /// <summary>
        /// At 30 characters per second the delay is about 0.033 s, so a 60-character line takes
        /// about two seconds, with a sound played for each character.
        /// </summary>
        private IEnumerator TypewriterEffect(string fullText)
        {
            talkTextTmp.text = "";
            float speed = 30f; // 设置打印速度
            float delay = 1f / speed; // 打印速度的反比例延迟

            isTyping = true;
            
            for (int i = 0; i < fullText.Length; i++)
            {
                talkTextTmp.text += fullText[i];
                SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Interaction4);
                yield return new WaitForSeconds(delay); // 延迟等待
            }

            // isTyping is cleared, and the next button shows, only after the whole line has been
            // typed.
            isTyping = false;
            
            nextButton.SetActive(true);
        }

        /// <summary>
        /// Writes the choice to history with a localized prefix before telling the manager, then
        /// hides all option buttons and their panel.
        /// </summary>
        private void SelectOption(int index)
        {
            if (index < 0 || index >= _currentOptions.Count)
            {
                throw new Exception($"找不到选项索引: {index}");
            }
            Debug.Log("选择了选项: " + index);
            var option = _currentOptions[index];
            _sb.Append(GardeRen.Localization.GameLocalizationManager.GetTranslation("UI", "UI_DemoAssessment_Dialog_01"))
                .Append(option.label.Value).Append("\n");
            _selectedOptionIndex = index;
            SingletonEntity<DialogSystemManager>.Instance.SelectOptionByListIndex(index);
            foreach (var button in optionButtons)
            {
                button.gameObject.SetActive(false); // 隐藏按钮
            }
            optionButtonPanel.SetActive(false);
        }

        /// <summary>
        /// While typing, the first press stops the coroutine and shows the whole line. A press
        /// after that moves to the next node, but only once per label because _inLabelNode is
        /// cleared.
        /// </summary>
        public void TryNextLabel()
        {
            if (isTyping)
            {
                StopAllCoroutines();
                talkTextTmp.text = talkText;
                nextButton.SetActive(true);
                isTyping = false;
            }
            else
            {
                if (_inLabelNode)
                {
                    _inLabelNode = false;
                    SingletonEntity<DialogSystemManager>.Instance.NextNode();
                }
            }
        }

        private void Update()
        {
            if (InputCompat.GetKeyDown(UnityEngine.InputSystem.Key.Space)) // 模拟下一句
            {
                TryNextLabel();
            }
        }
        
        /// <summary>
        /// Only the left button advances; right and middle clicks are ignored.
        /// </summary>
        private void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                TryNextLabel();
            }
        }
    }
}
