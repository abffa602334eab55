/*
 * Shows one forum topic's title, content and comment thread, and records the player's vote on it.
 * ForumDetailSetup keeps the topic for Vote. Vote looks up today's visit record, which
 * ForumTopicItem.OnClickItem creates before the detail opens.
 */
using ResumePlease.Table;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using ResumePlease;
using GardeRen.Core.Singletons;

public class ForumDetailUI : MonoBehaviour
{
    [SerializeField]
    private TMP_Text titleTextUI;
    
    [SerializeField]
    private TMP_Text contentTextUI;
    
    [SerializeField]
    private GameObject originalCommentPrefab;
    
    [SerializeField]
    private GameObject repliesPrefab;
    
    [SerializeField] 
    private Transform commentsParent;

    private ForumItemConfig forumItemConfig;

    void Start()
    {
       
    }


    void Update()
    {
        
    }

    public void ForumDetailSetup(ForumItemConfig forumItemConfigInput)
    {
        forumItemConfig = forumItemConfigInput;
        titleTextUI.SetLocalizationLabel(forumItemConfig.title);
        contentTextUI.SetLocalizationLabel(forumItemConfig.content);

        // Destroy is deferred to the end of the frame, so indexing by childCount still reaches
        // every old child. New comments are appended after them.
        for (int i = 0; i < commentsParent.childCount; i++)
        {
            Destroy(commentsParent.GetChild(i).gameObject);
        }

        // Comments sit flat under one parent: each original comment is followed directly by its
        // replies, then comes the next group.
        foreach (var forumCommentGroup in forumItemConfig.comments)
        {
            var originalCommentPrefabInGame = Instantiate(originalCommentPrefab, commentsParent);
            originalCommentPrefabInGame.GetComponent<ForumCommentUIItem>().ForumCommentUIItemSetup(forumCommentGroup.originalComment);
            foreach (var forumComment in forumCommentGroup.replies)
            {
                var repliesPrefabInGame = Instantiate(repliesPrefab, commentsParent);
                repliesPrefabInGame.GetComponent<ForumCommentUIItem>().ForumCommentUIItemSetup(forumComment);
            }
        }
       
    }

    /// <summary>
    /// 给这个话题投票（赞或踩），记在今天看这个话题的记录里
    /// </summary>
    public void Vote(bool upVote)
    {
        var gameData = SingletonEntity<GameSaveManager>.Instance.GameData;
        // Relies on a record for this topic on currentDay, and the vote is stored on that record.
        gameData.forumItemsDailyList.GetRecordsByDay(gameData.currentDay).Find(item => item.configID == forumItemConfig.id).SetVoteRecord(0, upVote);
    }
}
