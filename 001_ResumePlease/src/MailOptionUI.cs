using Basic;
using ResumePlease.Table;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;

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
        optionTextUI.text = optionText;
    }

    /// <summary>
    /// mailOption must be set by MailOptionSetup before a click, since its event list is read here.
    /// </summary>
    public void OnMailOptionClick()
    {
        foreach (var optionClickEvent in mailOption.optionOnClickEvent)
        {
        }
        
        // Every click shows the same "mail sent" notification under the NotificationText key.
        EventManager.Instance.TriggerEvent("OnNotify", new System.Collections.Generic.Dictionary<string, object>
        {
            { "NotificationText", "邮件已发出" }
        });
    }
}
