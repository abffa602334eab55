using System;
using System.Collections;
using System.Collections.Generic;
using ResumePlease.UI.CGPanel;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using BrabeLio.DialogSystem;
using BrabeLio.Localization;

/// <summary>
/// Drives one dialog graph for an ending screen: types out each label, shows up to two choice
/// buttons, and after the graph completes waits for one more click before revealing the final
/// object.
/// </summary>
public class EndingDialogController : MonoBehaviour,IPointerClickHandler
{
         [Header("UI")] public TextMeshProUGUI talkingText;
     public TypewriterEffectUI typewriter;
     public GameObject onCompleteObject;
     public Image cgSpriteRenderer;
     [Header("CG Fade")]
     public float cgFadeDuration = 1.0f;
     public bool useUnscaledTime = true;
 
     [Header("Dialog")] public DialogSystemNodeGraph dialogGraph;
     public bool BE;
     public GameObject nonESObject;
     public GameObject esClickNextObject;
    [Header("Selector Buttons")]
    public GameObject selectorRoot;              // Optional: parent panel for selector UI
    public Button optionButton1;                 // First selector button
    public Button optionButton2;                 // Second selector button
    public TextMeshProUGUI optionButton1Text;    // Text of first option
    public TextMeshProUGUI optionButton2Text;    // Text of second option
    public Button toEndInterviewBtn;

    private bool _inLabelNode;
    private bool _dialogCompleted;
    private bool _waitingPostCompleteClick;
    
    private Coroutine _playLabelCo;
    private float _talkingTextAlpha = 1f;
    private Coroutine _showESClickNextCo;
    private CGHelper _cgHelper;

    // Selector
    private bool _inSelectorNode;
    private List<DialogSystemSelectorOption> _currentOptions;

    void Awake()
    {
        if (typewriter == null && talkingText != null)
        {
            typewriter = talkingText.GetComponent<TypewriterEffectUI>();
        }

        // Kept once, so a label stopped while it hides the text does not leave 0 as the alpha to
        // restore.
        if (talkingText != null)
        {
            _talkingTextAlpha = talkingText.alpha;
        }

        // Bind selector buttons once
        if (optionButton1 != null)
        {
            // Clearing first means a second Awake-time binding never stacks, so one click calls
            // SelectOption exactly once.
            optionButton1.onClick.RemoveAllListeners();
            optionButton1.onClick.AddListener(() => SelectOption(0));
        }

        if (optionButton2 != null)
        {
            optionButton2.onClick.RemoveAllListeners();
            optionButton2.onClick.AddListener(() => SelectOption(1));
        }

        if (toEndInterviewBtn != null)
        {
            toEndInterviewBtn.onClick.RemoveAllListeners();
            toEndInterviewBtn.onClick.AddListener(() => ToEndInterview());
        }

        EnsureCGHelper();
    }

    private void ToEndInterview()
    {
        SingletonEntity<ResumePlease.GameManager>.Instance.ToEndInterview();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps each enable to exactly one handler per
    /// event, because StartDialog runs on every enable.
    /// </summary>
    void OnEnable()
    {
        // Subscribe to dialog events
        SingletonEntity<DialogSystemManager>.Instance.playLabelCallback += OnPlayLabel;
        SingletonEntity<DialogSystemManager>.Instance.playSelectorCallback += OnPlaySelector;
        SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback += OnComplete;
        SingletonEntity<DialogSystemManager>.Instance.enterNodeCallback += NodeEntered;

        StartDialog();
    }

    void OnDisable()
    {
        // HasInstance is checked so that disabling during shutdown does not touch a manager that
        // is already gone.
        if (SingletonEntity<DialogSystemManager>.HasInstance())
        {
            SingletonEntity<DialogSystemManager>.Instance.enterNodeCallback -= NodeEntered;
            SingletonEntity<DialogSystemManager>.Instance.playLabelCallback -= OnPlayLabel;
            SingletonEntity<DialogSystemManager>.Instance.playSelectorCallback -= OnPlaySelector;
            SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback -= OnComplete;
        }

        if (_playLabelCo != null)
        {
            StopCoroutine(_playLabelCo);
            _playLabelCo = null;
        }

        if (_showESClickNextCo != null)
        {
            StopCoroutine(_showESClickNextCo);
            _showESClickNextCo = null;
        }
        
        // Stopping the helper keeps a fade from running on after disable and leaving the CG half
        // transparent on the next enable.
        _cgHelper?.Stop();

        if (typewriter != null)
        {
            typewriter.StopTyping();
        }
    }

    private void StartDialog()
    {
        // Calling this while already enabled leaves state alone, so it is harmless from OnEnable.
        gameObject.SetActive(true);
        if (talkingText != null)
        {
            talkingText.text = ""; // Clear before starting
        }

        if (onCompleteObject != null)
        {
            onCompleteObject.SetActive(false);
        }

        if (nonESObject != null)
        {
            nonESObject.SetActive(false);
        }

        if (esClickNextObject != null)
        {
            esClickNextObject.SetActive(false);
        }

        // Hide selector buttons at start
        if (selectorRoot != null)
        {
            selectorRoot.SetActive(false);
        }

        if (optionButton1 != null)
        {
            optionButton1.gameObject.SetActive(false);
        }

        if (optionButton2 != null)
        {
            optionButton2.gameObject.SetActive(false);
        }

        // Stop any previous typing that might be running
        if (typewriter != null)
        {
            typewriter.StopTyping();
        }

        if (cgSpriteRenderer != null)
        {
            EnsureCGHelper();
            // A previous run may have faded the CG out, so it is made opaque again before the
            // graph restarts.
            _cgHelper.ResetAlphaToOpaque();
        }

        _inLabelNode = false;
        _dialogCompleted = false;
        _waitingPostCompleteClick = false;
        _inSelectorNode = false;
        _currentOptions = null;
        // Every flag is reset before StartDialog, because the manager may call OnPlayLabel
        // straight away and that call must not be undone.
        SingletonEntity<DialogSystemManager>.Instance.StartDialog(dialogGraph, true);
    }

    void Update()
    {
        if (InputCompat.GetKeyDown(UnityEngine.InputSystem.Key.Space))
        {
            TryNextLabel();
        }
    }

    // UI/click: move the label to next node if possible.
    public void OnPointerClick(PointerEventData eventData)
    {
        TryNextLabel();
    }

    /// Called by UI/input to attempt moving the label to next node.
    public void TryNextLabel()
    {
        // While a selector is active, clicking anywhere else should do nothing.
        if (_inSelectorNode)
        {
            return;
        }

        // If dialog completed, advance only after first click
        if (_dialogCompleted)
        {
            // Only the first click after completion has an effect, so the fade or reveal starts
            // once and repeated clicks do nothing.
            if (_waitingPostCompleteClick)
            {
                _waitingPostCompleteClick = false;
                if (BE)
                {
                    // Old behavior: directly show non-ES object
                    nonESObject.SetActive(true);
                }
                else
                {
                    // New behavior: fade CG, then show esClickNextObject
                    _showESClickNextCo = StartCoroutine(ShowESClickNextObject());
                }
            }
            return;
        }

        if (!_inLabelNode)
        {
            // not currently on a label node — nothing to do
            return;
        }

        // A label still waiting for its layout frame has not started typing, so the click does not
        // skip it.
        if (_playLabelCo != null && talkingText != null)
        {
            return;
        }

        // If typing is in progress, show full text instead of advancing immediately
        if (typewriter != null && typewriter.IsTyping)
        {
            typewriter.ShowFullText(); // reveal text fully
            return;
        }

        // Typing finished -> mark that user intends to move to next node.
        _inLabelNode = false;
        SingletonEntity<DialogSystemManager>.Instance.NextNode();
    }

    private void NodeEntered(DialogSystemNode node)
    {
        if (node is SwitchCGSpriteActionNode actionNode && cgSpriteRenderer != null)
        {
            EnsureCGHelper();
            _cgHelper.SwitchSprite(actionNode.cgSprite, null);
        }
    }

    private void OnPlayLabel(int talkingIndex, FormattableLocalizationLabel label, object[] args = null)
    {
        // Entering a new label: selector is no longer active
        _inLabelNode = true;
        _inSelectorNode = false;
        // HideSelectorButtons also clears _currentOptions, so a late click on a stale option
        // button does nothing.
        HideSelectorButtons();

        // Start typewriter effect for this label
        if (_playLabelCo != null)
        {
            StopCoroutine(_playLabelCo);
            _playLabelCo = null;
        }

        _playLabelCo = StartCoroutine(PlayLabelTypewriter(label));
    }

    private void OnPlaySelector(List<DialogSystemSelectorOption> options)
    {
        // Selector node: stop consuming clicks for label skip
        _inLabelNode = false;
        _inSelectorNode = true;

        _currentOptions = options;

        // Make sure no pending typing coroutine will hijack controls.
        if (typewriter != null && typewriter.IsTyping)
        {
            typewriter.ShowFullText();
        }

        // Show two selector buttons below the dialog text.
        ShowSelectorButtons(options);
    }

    /// <summary>
    /// Only two buttons exist, so options past index 1 are never shown. With a null or empty list
    /// the panel is shown with no buttons.
    /// </summary>
    private void ShowSelectorButtons(List<DialogSystemSelectorOption> options)
    {
        if (selectorRoot != null)
        {
            selectorRoot.SetActive(true);
        }

        // First, hide both buttons
        if (optionButton1 != null)
        {
            optionButton1.gameObject.SetActive(false);
        }

        if (optionButton2 != null)
        {
            optionButton2.gameObject.SetActive(false);
        }

        if (options == null)
        {
            return;
        }

        // Option 1
        if (options.Count > 0 && optionButton1 != null)
        {
            optionButton1.gameObject.SetActive(true);
            if (optionButton1Text != null)
            {
                optionButton1Text.SetLocalizationFont();
                optionButton1Text.SetLocalizationLabel(options[0].label);
            }
        }

        // Option 2
        if (options.Count > 1 && optionButton2 != null)
        {
            optionButton2.gameObject.SetActive(true);
            if (optionButton2Text != null)
            {
                optionButton2Text.SetLocalizationFont();
                optionButton2Text.SetLocalizationLabel(options[1].label);
            }
        }
    }

    private void HideSelectorButtons()
    {
        if (selectorRoot != null)
        {
            selectorRoot.SetActive(false);
        }

        if (optionButton1 != null)
        {
            optionButton1.gameObject.SetActive(false);
        }

        if (optionButton2 != null)
        {
            optionButton2.gameObject.SetActive(false);
        }

        _inSelectorNode = false;
        _currentOptions = null;
    }

    private void SelectOption(int buttonIndex)
    {
        if (_currentOptions == null)
        {
            return;
        }

        if (buttonIndex < 0 || buttonIndex >= _currentOptions.Count)
        {
            return;
        }

        // Map UI button (0..n-1) to the real option index.
        int actualOptionIndex = _currentOptions[buttonIndex].index;

        // Hide selector UI before jumping to next node.
        HideSelectorButtons();

        // Inform dialog manager which option was chosen.
        SingletonEntity<DialogSystemManager>.Instance.SelectOption(actualOptionIndex);
    }

    private IEnumerator PlayLabelTypewriter(FormattableLocalizationLabel label)
    {
        if (talkingText == null)
        {
            yield break;
        }

        // Stop previous effect
        if (typewriter != null)
        {
            typewriter.StopTyping();
        }

        // Pre-set full text so LocalizationLabel can measure correctly
        talkingText.alpha = 0f;
        talkingText.SetLocalizationFont();
        talkingText.SetLocalizationLabel(label);

        // Wait one frame for TMP to update its layout (optional but safer with wrap + rich text)
        yield return null;

        string fullText = talkingText.text;

        // Cleanly reset to blank text and restore alpha
        talkingText.text = "";
        talkingText.alpha = _talkingTextAlpha;

        // Now use your own TypewriterEffectUI logic to reveal everything inside talkingText
        if (typewriter != null)
        {
            typewriter.PlayText(fullText, null);
        }
        else
        {
            // Fallback if no typewriter component
            talkingText.text = fullText;
        }

        // This is cleared only on normal completion. A stopped run is cleared by whoever stopped
        // it.
        _playLabelCo = null;
    }

    private void OnComplete()
    {
        _inLabelNode = false;
        _inSelectorNode = false;
        _dialogCompleted = true;

        HideSelectorButtons();
        if (typewriter != null && typewriter.IsTyping)
        {
            typewriter.ShowFullText();
        }

        if (onCompleteObject != null)
        {
            onCompleteObject.SetActive(true);
        }

        // Do NOT advance yet: wait for one more click, then show nonESObject/esClickNextObject
        _waitingPostCompleteClick = true;
    }
    
       // Fade out CG, then show esClickNextObject
    private IEnumerator ShowESClickNextObject()
    {
        // If there is no CG image, just show it immediately.
        if (cgSpriteRenderer == null)
        {
            esClickNextObject.SetActive(true);
            _showESClickNextCo = null;
            yield break;
        }

        EnsureCGHelper();
        bool completed = false;
        // The callback sets a local flag, and the coroutine polls it every frame. If the fade
        // never reports completion, esClickNextObject is never shown.
        _cgHelper.FadeOut(() => completed = true);

        // Wait for fade to complete
        while (!completed)
        {
            yield return null;
        }

        esClickNextObject.SetActive(true);
        _showESClickNextCo = null;
    }

    /// <summary>
    /// Created lazily and only when a CG image exists, so every caller must check cgSpriteRenderer
    /// before using _cgHelper.
    /// </summary>
    private void EnsureCGHelper()
    {
        if (cgSpriteRenderer == null)
        {
            return;
        }

        if (_cgHelper == null)
        {
            _cgHelper = new CGHelper(this, cgSpriteRenderer) { fadeDuration = cgFadeDuration };
        }
    }

}
