using System;
using GardeRen.ConfigSo;

/// <summary>
/// 宿舍电脑上的一封邮件
/// </summary>
[Serializable]
public class MailConfig : BaseConfigSo
{
    public string id;
    public MailHeadType mailHeadType;
    public bool enable = true;

    public string GetID()
    {
        return id;
    }

    public bool IsEnable()
    {
        return enable;
    }
}
