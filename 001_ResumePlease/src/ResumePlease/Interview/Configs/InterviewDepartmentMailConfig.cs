/*
 * Defines a department mail as an enable-flagged config asset with an id: sender, title and
 * content labels, the day it first appears, an optional trigger, reply texts and a task section.
 * The mail type picks the branch: ShowReply is true only for TextOnly mails with hasReply set, and
 * ShowTask only for Task mails.
 */
using System;
using GardeRen.ConfigSo;
using BrabeLio;
using BrabeLio.Localization;
using UnityEngine;
using BrabeLio.Configs;
namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class InterviewDepartmentMailConfig: BaseConfigSo
    {
        public enum MailCondition
        {
            None,
            CompleteTask
        }

        /// <summary>
        /// TextOnly and Task are the only mail types; ShowReply and ShowTask test against them.
        /// </summary>
        public enum MailType
        {
            TextOnly,
            Task
        }

        public string id;
        public FormattableLocalizationLabel senderName;
        public Sprite senderAvatar;
        public MailType mailType;

        public FormattableLocalizationLabel title;
        public FormattableLocalizationLabel content;
        public MailCondition condition;

        public UTriggerSo utrigger;
        public bool enable = true;
        /// <summary>
        /// 从第几天开始出现
        /// </summary>
        public int appearDay = 1;

        /// <summary>
        /// 是否有回复按钮
        /// </summary>
        public bool hasReply;

        /// <summary>
        /// 接受任务文案
        /// </summary>
        public FormattableLocalizationLabel acceptTaskLocalization;

        /// <summary>
        /// 拒绝任务文案
        /// </summary>
        public FormattableLocalizationLabel rejectTaskLocalization;

        /// <summary>
        /// 回复1的文案
        /// </summary>
        public FormattableLocalizationLabel reply1Localization;

        /// <summary>
        /// 回复2的文案
        /// </summary>
        public FormattableLocalizationLabel reply2Localization;

        public InterviewDepartmentTaskConfig taskConfig;

        /// <summary>
        /// Both tests must hold, so a Task mail returns false even when hasReply is true.
        /// </summary>
        private bool ShowReply()
        {
            return mailType == MailType.TextOnly && hasReply;
        }

        /// <summary>
        /// True exactly when mailType is Task; hasReply plays no part.
        /// </summary>
        private bool ShowTask()
        {
            return mailType == MailType.Task;
        }

        public string GetID()
        {
            return id;
        }

        public bool IsEnable()
        {
            return enable;
        }
    }
}
