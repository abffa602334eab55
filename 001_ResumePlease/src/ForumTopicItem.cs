/*
 * One row in the forum topic list. Setup stores the index, topic and click callback, sets the
 * title, and shows the inform marker only when the topic has no record for currentDay. A click
 * creates that record if it is missing, then invokes the callback. This order lets the detail
 * opened by the callback find today's record.
 */
using System;
using System.Collections.Generic;
using ResumePlease;
using ResumePlease.Table;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

public class ForumTopicItem : MonoBehaviour
{
    [SerializeField]
    private TMP_Text titleTextUI;
    
    [SerializeField]
    private GameObject informGameObject;

    [SerializeField] 
    private Button button;
    
    private Action<int, ForumItemConfig> onClickCallBack;
    
    private List<String> tags = new List<string>();

    private ForumItemConfig forumItemConfig;

    private int index;
    void Awake()
    {
        // The listener is added once in Awake, so calling Setup again on the same item adds no
        // extra listeners.
        button.onClick.AddListener(OnClickItem);
    }

    void Start()
    {
       
    }
    

    void Update()
    {

    }

    public void ForumTopicItemSetup(int indexInput, ForumItemConfig forumItemConfigInput, Action<int, ForumItemConfig>  callBack)
    {
        index = indexInput;
        forumItemConfig = forumItemConfigInput;
        titleTextUI.SetLocalizationLabel(forumItemConfig.title);
        tags.Clear();
        onClickCallBack = callBack;
        if (SingletonEntity<GameSaveManager>.Instance.GameData.forumItemsDailyList.HasRecord(forumItemConfig.id, SingletonEntity<GameSaveManager>.Instance.GameData.currentDay))
        {
            informGameObject.SetActive(false);
        }
        else
        {
            informGameObject.SetActive(true);
        }
    }

    public void OnClickItem()
    {
        if (!SingletonEntity<GameSaveManager>.Instance.GameData.forumItemsDailyList.HasRecord(forumItemConfig.id, SingletonEntity<GameSaveManager>.Instance.GameData.currentDay))
        {
            // The marker is not changed here; it reflects the new record the next time Setup runs.
            SingletonEntity<GameSaveManager>.Instance.GameData.forumItemsDailyList.AddRecord(forumItemConfig.id, SingletonEntity<GameSaveManager>.Instance.GameData.currentDay);
        }
        var message = new Dictionary<string, object> { { "ForumItemConfig", forumItemConfig } };
        // Passes the index and topic given at setup. Nothing happens if no callback was set.
        onClickCallBack?.Invoke(index, forumItemConfig);
    }
}
