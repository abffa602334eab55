/*
 * Fills one forum comment row, setting its name and content labels from a ForumComment through
 * SetLocalizationLabel.
 */
using ResumePlease.Table;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;

public class ForumCommentUIItem : MonoBehaviour
{
    [SerializeField]
    private TMP_Text forumCommentNameUI;
    
    [SerializeField]
    private TMP_Text forumCommentContentUI;

    void Start()
    {
       
    }


    void Update()
    {
        
    }
    
    public void ForumCommentUIItemSetup(ForumComment comment)
    {
        forumCommentNameUI.SetLocalizationLabel(comment.name);
        forumCommentContentUI.SetLocalizationLabel(comment.content);
    }
}
