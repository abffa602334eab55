/*
 * One reply option in the mail view. Setup shows the option text. A click fires each of the
 * option's mail events through DormMailContext in list order, then raises OnNotify with a fixed
 * notification text.
 */
using Basic;
using ResumePlease.Table;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using ResumePlease.DormSystem;
using GardeRen.Core.Singletons;

public class MailOptionUI : MonoBehaviour
{
    [SerializeField]
    private TMP_Text optionTextUI;
    
    private string optionText;
    
    private MailOption mailOption;
    
    void Start()
    {
    
    }

    void Update()
    {
    
    }

    public void MailOptionSetup(MailOption mailOptionInput)
    {
        mailOption = mailOptionInput;
        optionText = mailOption.optionText;
        optionTextUI.text = optionText;
    }

    /// <summary>
    /// mailOption must be set by MailOptionSetup before a click; each of its mail events is fired.
    /// </summary>
    public void OnMailOptionClick()
    {
        foreach (var optionClickEvent in mailOption.optionOnClickEvent)
        {
            SingletonEntity<DormMailContext>.Instance.TriggerMailEvent(optionClickEvent);
        }
        
        // The notice is sent after all option events, even when the option has none.
        EventManager.Instance.TriggerEvent("OnNotify", new System.Collections.Generic.Dictionary<string, object>
        {
            { "NotificationText", "邮件已发出" }
        });
    }
}
