using System.Collections.Generic;
using System.Linq;
using Basic;
using ResumePlease;
using ResumePlease.DormSystem;
using ResumePlease.Interview.Configs;
using ResumePlease.Table;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using BrabeLio.Localization;
using BrabeLio.Extensions;

/// <summary>
/// 邮件正文和回复选项：点邮件列表里的一封邮件时打开；回复过的邮件不再有选项
/// </summary>
public class MailDetailUI : MonoBehaviour
{
    [SerializeField] private GameObject detail;
    [SerializeField] private TMP_Text titleTextUI;
    [SerializeField] private TMP_Text contentTextUI;
    [SerializeField] private Transform optionsParent;
    [SerializeField] private MailOptionUI optionPrefab;

    private void Awake()
    {
        EventManager.Instance.StartListening("MailButtonClicked", OnMailButtonClicked);
    }

    private void OnDestroy()
    {
        EventManager.Instance.StopListening("MailButtonClicked", OnMailButtonClicked);
    }

    private void OnMailButtonClicked(Dictionary<string, object> message)
    {
        // The message must carry the mail under "MailConfig", or the cast throws.
        var mail = (MailConfig)message["MailConfig"];
        var saveData = SingletonEntity<GameSaveManager>.Instance.GameData.mailModels.Find(item => item.mailConfigID == mail.id);
        // Opening marks the mail read, even if it was already replied to.
        saveData.isread = true;
        detail.SetActive(true);
        titleTextUI.text = mail.title.Value;
        contentTextUI.text = mail.content.Value;
        // Old options are cleared before the replied check, so a replied mail shows none.
        optionsParent.DestroyChildren();
        if (saveData.isReply) return;

        // A task mail is answered by accepting or rejecting it; a plain mail by one of its replies.
        var replies = mail.mailType == InterviewDepartmentMailConfig.MailType.Task
            ? new[] { mail.acceptTaskLocalization, mail.rejectTaskLocalization }
            : mail.hasReply ? new[] { mail.reply1Localization, mail.reply2Localization } : new FormattableLocalizationLabel[0];
        for (int i = 0; i < replies.Length; i++)
        {
            // A per-iteration copy. Capturing i itself would hand every listener the final value.
            int replyIndex = i;
            var option = Instantiate(optionPrefab, optionsParent);
            // Gives the i-th reply event, or an empty list when fewer events than replies are
            // configured.
            option.MailOptionSetup(new MailOption { optionText = replies[i].Value, optionOnClickEvent = mail.replyEvents.Skip(i).Take(1).ToList() });
            option.GetComponent<Button>().onClick.AddListener(() =>
            {
                SingletonEntity<DormMailContext>.Instance.Reply(mail, replyIndex);
                // Options are removed after replying, so the mail cannot be answered twice from
                // this view.
                optionsParent.DestroyChildren();
            });
        }
    }
}
