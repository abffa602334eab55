/*
 * Sends the player's typed name, Steam ID and current language to a remote forum endpoint, then
 * shows a result panel for 1.5 seconds. A click runs the checks in OnInviteButtonClicked, shows
 * the loading panel and starts SubmitPlayerName, which posts JSON and passes the reply to one of
 * three Show methods. The success and already-submitted paths also store a submitted flag and
 * close the object.
 */
using DG.Tweening;
using ResumePlease;
using ResumePlease.BootStrap;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using GardeRen;
using GardeRen.Core.Singletons;
using GardeRen.Localization;
using GardeRen.UI;
using BrabeLio;

public class DormInviteForumUI : GameUIComponentBhv
{
    private const string apiUrl = "https://forum-api.example/submit-player";

    [SerializeField] Button inviteButton;
    [SerializeField] TMP_InputField inviteInputField;

    [SerializeField] GameObject loadingPanel;
    [SerializeField] GameObject alreadySubmittedPanel;
    [SerializeField] GameObject submissionSuccessPanel;
    [SerializeField] GameObject submissionErrorPanel;

    [SerializeField] Button backButton;

    public override void OnCmpAwake()
    {
        base.OnCmpAwake();
        inviteButton.onClick.AddListener(OnInviteButtonClicked);
        backButton.onClick.AddListener(Close);
    }

    void OnInviteButtonClicked()
    {
        var playerName = inviteInputField.text;
        // Either the PlayerPrefs key or the save-data flag blocks another submission.
        // ShowAlreadySubmitted writes both, while ShowSubmissionSuccess writes only the save-data
        // flag.
        if (PlayerPrefs.HasKey("isDormInviteNameSubmitted") ||
            GameSaveManager.Instance.PlayerData.isDormInviteNameSubmitted)
        {
            ShowAlreadySubmitted(); return;
        }
        if (string.IsNullOrEmpty(playerName))
        {
            Debug.LogWarning("Invite code is empty."); return;
        }

        // If Steam is not initialised, this throws out of the click handler before the loading
        // panel is shown.
        if (!SteamManager.Initialized) { throw new System.Exception("SteamManager is not initialized."); }
        // The language is sent as the enum's integer value, so the server receives that number
        // rather than a name.
        var data = new SubmitPlayerRequest()
        {
            steamId = Steamworks.SteamUser.GetSteamID().ToString(),
            name = inviteInputField.text,
            language = (int)GameLocalizationManager.Instance.CurrentLanguage,
        };

        loadingPanel.SetActive(true);

        StartCoroutine(SubmitPlayerName(data));
    }

    IEnumerator SubmitPlayerName(SubmitPlayerRequest reqData)
    {
        if (!SteamManager.Initialized) { throw new System.Exception("SteamManager is not initialized."); }
        // An empty field ends the coroutine here without changing any panel.
        if (string.IsNullOrEmpty(inviteInputField.text)) { yield break; }

        var json = JsonUtility.ToJson(reqData);
        using UnityWebRequest req = new(apiUrl, "POST");
        byte[] body = System.Text.Encoding.UTF8.GetBytes(json);
        req.uploadHandler = new UploadHandlerRaw(body);
        req.downloadHandler = new DownloadHandlerBuffer();
        req.SetRequestHeader("Content-Type", "application/json");
        // The timeout is in seconds, and a request that times out takes the non-Success branch
        // below.
        req.timeout = 10;

        yield return req.SendWebRequest();
        // On any non-Success result the error panel is shown and no flag is saved, so the player
        // can submit again.
        if (req.result != UnityWebRequest.Result.Success)
        {
            Debug.LogError("Submit failed: " + req.error);
            ShowSubmissionError(req.error);
            yield break;
        }

        var res = JsonUtility.FromJson<SubmitPlayerResponse>(req.downloadHandler.text);
        // If ok is true and existed is also true, the server already had this player, and the
        // result is handled like a local duplicate.
        if (res.ok)
        {
            if (res.existed) { ShowAlreadySubmitted(); }
            else { ShowSubmissionSuccess(); }
        }
        else
        {
            ShowSubmissionError(res.message);
        }
    }

    /// <summary>
    /// The error panel hides itself after 1.5 seconds but the form stays open, so the invite button
    /// can be pressed again.
    /// </summary>
    void ShowSubmissionError(string message)
    {
        Debug.LogError("Submission error: " + message);

        loadingPanel.SetActive(false);
        submissionErrorPanel.SetActive(true);

        DOTween.Sequence().AppendInterval(1.5f).AppendCallback(() =>
        {
            submissionErrorPanel.SetActive(false);
        });
    }

    void ShowSubmissionSuccess()
    {
        loadingPanel.SetActive(false);
        submissionSuccessPanel.SetActive(true);

        // The flag is saved before the delay starts, so it is kept even if the object is closed
        // during the 1.5 seconds.
        GameSaveManager.Instance.PlayerData.isDormInviteNameSubmitted = true;
        GameSaveManager.Instance.SavePlayerData();

        DOTween.Sequence().AppendInterval(1.5f).AppendCallback(() =>
        {
            submissionSuccessPanel.SetActive(false);
            Close();
        });
    }

    void ShowAlreadySubmitted()
    {
        loadingPanel.SetActive(false);
        alreadySubmittedPanel.SetActive(true);

        GameSaveManager.Instance.PlayerData.isDormInviteNameSubmitted = true;
        PlayerPrefs.SetInt("isDormInviteNameSubmitted", 1);
        GameSaveManager.Instance.SavePlayerData();

        DOTween.Sequence().AppendInterval(1.5f).AppendCallback(() =>
        {
            alreadySubmittedPanel.SetActive(false);
            Close();
        });
    }

    /// <summary>
    /// Only deactivates the object; the listeners and the typed text remain for next time.
    /// </summary>
    void Close()
    {
        gameObject.SetActive(false);
    }
}
