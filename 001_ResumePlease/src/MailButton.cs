/*
 * Mail list button. MailPanelSetup stores the mail config and picks the icon from mailHeadSprites
 * by the mail's head type, and a click raises MailButtonClicked carrying that config.
 */
using System.Collections.Generic;
using Basic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public enum MailHeadType
{
    Image,
    Text,
    Custom
}
[System.Serializable]
public class MailButton : SerializedMonoBehaviour
{
    [SerializeField]
    private Image iconImage; // Icon显示图片
    
    private MailConfig mailConfig; // 邮件配置文件
    
    /// <summary>
    /// Needs a sprite for every head type used by mail configs; a missing key makes the lookup in
    /// MailPanelSetup throw KeyNotFoundException.
    /// </summary>
    [SerializeField]
    public Dictionary<MailHeadType, Sprite> mailHeadSprites;

    void Start()
    {
      
    }
    
    void Update()
    {
     
    }

    /// <summary>
    /// 不同type的mail的sprite
    /// </summary>
    /// <param name="mailSoInput"></param>
    public void MailPanelSetup(MailConfig mailSoInput)
    {
        mailConfig = mailSoInput;
        iconImage.sprite = mailHeadSprites[mailConfig.mailHeadType];
    }

    /// <summary>
    /// 打开邮件界面
    /// </summary>
    public void OnMailButtonClick()
    {
        // 传MailConfig
        var message = new Dictionary<string, object> { { "MailConfig", mailConfig } };

        EventManager.Instance.TriggerEvent("MailButtonClicked", message);
    }
    
}
