using System;
using System.Collections.Generic;
using GardeRen.ConfigSo;
using BrabeLio.Localization;

namespace ResumePlease.Table
{
    /// <summary>
    /// 论坛的一个话题，出现在第day天
    /// </summary>
    [Serializable]
    public class ForumItemConfig : BaseConfigSo
    {
        public string id;
        /// <summary>
        /// Topics are enabled unless the config turns them off. IsEnable returns this flag as it
        /// is.
        /// </summary>
        public bool enable = true;
        public int day;
        public LocalizationLabel title;
        public LocalizationLabel content;
        /// <summary>
        /// Starts as an empty list, so a topic with no comments has no groups.
        /// </summary>
        public List<ForumCommentGroup> comments = new List<ForumCommentGroup>();

        public string GetID()
        {
            return id;
        }

        public bool IsEnable()
        {
            return enable;
        }
    }

    /// <summary>
    /// 一条评论和它的回复
    /// </summary>
    [Serializable]
    public class ForumCommentGroup
    {
        public ForumComment originalComment;
        /// <summary>
        /// These replies belong to originalComment. The list is empty when the comment has none.
        /// </summary>
        public List<ForumComment> replies = new List<ForumComment>();
    }

    [Serializable]
    public class ForumComment
    {
        public LocalizationLabel name;
        public LocalizationLabel content;
    }

    /// <summary>
    /// 邮件的一个回复选项：文字和选中后触发的邮件事件
    /// </summary>
    public class MailOption
    {
        public string optionText;
        /// <summary>
        /// Starts empty rather than null, so an option may carry no events.
        /// </summary>
        public List<string> optionOnClickEvent = new List<string>();
    }
}
