/*
 * Shows one of two message panels with a typewriter effect and reports the player's choice.
 * ShowNotification opens the confirm/cancel panel and stores both callbacks. A click blinks the
 * matching highlight, then hides the object and runs the stored callback.
 * ShowDecorationNotification opens the single-button panel, and its click only hides the object.
 * Both Show methods call InitIfNeeded before activating, so the cached typewriters are ready even
 * on first use.
 */
using DG.Tweening;
using ResumePlease.Utils;
using TMPro;
using ResumePlease;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen;


public class DormNotificationUI : GameUIComponentBhv
{
    [SerializeField] EventTrigger confirmButton;
    [SerializeField] EventTrigger decorationConfirmButton;
    [SerializeField] EventTrigger cancelButton;

    [SerializeField] Image confirmButtonSelected;
    [SerializeField] Image cancelButtonSelected;


    [SerializeField] TextMeshProUGUI notificationUIText;
    [SerializeField] TextMeshProUGUI decorationNotificationUIText;
    [SerializeField] GameObject notificationPanel;
    [SerializeField] GameObject decorationNotificationPanel;

    /// <summary>
    /// Each ShowNotification call replaces these callbacks, and a null one is skipped when its
    /// button is clicked.
    /// </summary>
    System.Action onConfirm;
    System.Action onCancel;

    /// <summary>
    /// Length of the blink on the selected image before the panel closes.
    /// </summary>
    [SerializeField] private float blinkDuration = 0.1f;

    TypewriterEffectUI _notificationTypewriter;
    TypewriterEffectUI _decorationNotificationTypewriter;

    protected override void Awake()
    {
        base.Awake();
        InitIfNeeded();

        // Entries are appended to the EventTrigger components, so these buttons respond only to
        // PointerClick events.
        var confirmEntry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
        confirmEntry.callback.AddListener((data) => { OnConfirmClicked(); });
        confirmButton.triggers.Add(confirmEntry);

        var cancelEntry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
        cancelEntry.callback.AddListener((data) => { OnCancelClicked(); });
        cancelButton.triggers.Add(cancelEntry);

        var decorationConfirmEntry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
        decorationConfirmEntry.callback.AddListener((data) => { OnDecorationConfirmClicked(); });
        decorationConfirmButton.triggers.Add(decorationConfirmEntry);
    }

    /// <summary>
    /// Can run many times: each lookup runs only while its cached field is null, but the font call
    /// repeats every time.
    /// </summary>
    void InitIfNeeded()
    {
        decorationNotificationUIText.SetLocalizationFont();

        if (_notificationTypewriter == null)
        {
            _notificationTypewriter = notificationUIText.GetComponent<TypewriterEffectUI>();
        }
        if (_decorationNotificationTypewriter == null)
        {
            _decorationNotificationTypewriter = decorationNotificationUIText.GetComponent<TypewriterEffectUI>();
        }
    }

    public void ShowDecorationNotification(string message)
    {
        InitIfNeeded();

        // The first activation runs Awake here, which adds the click entries.
        gameObject.SetActive(true);

        decorationNotificationPanel.SetActive(true);
        notificationPanel.SetActive(false);

        decorationNotificationUIText.text = message;
        _decorationNotificationTypewriter.PlayText(message);
    }

    public void ShowNotification(string message, System.Action onConfirm, System.Action onCancel)
    {
        InitIfNeeded();

        gameObject.SetActive(true);

        decorationNotificationPanel.SetActive(false);
        notificationPanel.SetActive(true);

        notificationUIText.SetLocalizationFont();
        notificationUIText.text = message;
        _notificationTypewriter.PlayText(message);
        this.onConfirm = onConfirm;
        this.onCancel = onCancel;
    }

    void OnConfirmClicked()
    {
        // Closing and the callback wait for the blink's OnComplete. The object is hidden first, so
        // a callback can open this notification again.
        UIAnimationAPI.DoBlinkOnce(confirmButtonSelected, 0, blinkDuration).OnComplete(() =>
        {
            gameObject.SetActive(false);
            onConfirm?.Invoke();
        });
    }

    void OnCancelClicked()
    {
        UIAnimationAPI.DoBlinkOnce(cancelButtonSelected, 0, blinkDuration).OnComplete(() =>
        {
            gameObject.SetActive(false);
            onCancel?.Invoke();
        });
    }

    /// <summary>
    /// No blink and no callback here; the click only hides the object.
    /// </summary>
    void OnDecorationConfirmClicked()
    {
        gameObject.SetActive(false);
    }
}
