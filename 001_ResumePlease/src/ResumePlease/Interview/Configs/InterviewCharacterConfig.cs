/*
 * Defines an interview applicant as an enable-flagged config asset with an id: its category,
 * special and temporary flags, a polymorphic special config, generation settings and a tree of
 * conversation settings. InterviewCharacterConversationsConfig groups the lines for each
 * situation: greetings, inspection of shown and unshown documents, QA items, electric checks,
 * endless QA with correct and fault variants, referrals, and accept and reject outcomes. Most
 * leaves are lists of ConversationLabelConfig, each wrapping one ConversationSo, so the config
 * holds references to conversations rather than text.
 */
using ResumePlease.DormSystem.Config.So;
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.QA;
using ResumePlease.Main;
using ResumePlease.Interview.Character;
using UnityEngine;
using ResumePlease.Interview.WorkContent;
using ResumePlease.Interview.Helpers;
using UnityEngine.Serialization;
using GardeRen.ConfigSo;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class InterviewCharacterConversationsConfig
    {
        public List<InspectConversationConfig> inspects;
        public List<InspectNotShowConversationConfig> inspectnotshows;
        public List<QAConversationConfig> qaConversationConfigs;
        public List<EletricConversationConfig> eletricConversations;
        public List<EndlessQAConversationConfig> endlessQAConversationConfigs;
        /// <summary>
        /// 是否根据学校配置显示QA对话
        /// </summary>
        public bool useSchoolConfig = false;
        public List<ConversationLabelConfig> helloConversation;
        public AcceptConversationConfig accepts;
        public RejectConversationConfig rejects;
        public List<ConversationLabelConfig> referralConversations;

    }

    /// <summary>
    /// 确认录用的配置
    /// </summary>
    [Serializable]
    public class AcceptConversationConfig
    {
        //默认说的话
        public List<ConversationLabelConfig> defaultLabels;

        //检查过之后的话,有可能是基于文件，有可能是基于工段
        public List<ConversationLabelConfig> inspectLabels;
    }

    [Serializable]
    public class RejectConversationConfig
    {
        /// <summary>
        /// 默认的话
        /// </summary>
        public List<ConversationLabelConfig> defaultLabels;

        /// <summary>
        /// 其它的话
        /// </summary>
        public List<InspectConversationConfig> conversationConfigs;
    }

    /// <summary>
    /// index defaults to 1, so entries left at the default all share the same order value.
    /// </summary>
    [Serializable]
    public class EletricConversationConfig
    {
        public List<ConversationLabelConfig> conversationConfigs;
        //检测次序
        public int index = 1;
    }
    /// <summary>
    /// Lines for one QA item, plus per-inspect-point lists held in overrideTrashInspectConfig.
    /// </summary>
    [Serializable]
    public class QAConversationConfig
    {
        public QA.InterviewQAItemEnum interviewQAItemEnum;
        public List<ConversationLabelConfig> conversationLabels;
        public List<InspectConversationConfig> overrideTrashInspectConfig;
    }

    /// <summary>
    /// Holds both variants for one QA item; no time range is stored here, so the in-range test that
    /// picks between them is not part of this data.
    /// </summary>
    [Serializable]
    public class EndlessQAConversationConfig
    {
        /// <summary>
        /// 如果不在时间范围内,就会是 faultConversationLabels
        /// </summary>
        public QA.InterviewQAItemEnum interviewQAItemEnum;
        public List<ConversationLabelConfig> faultConversationLabels;
        public List<InspectConversationConfig> overrideTrashInspectConfig;
        //如果在时间范围内, 就会有correctConversationLabels
        public List<ConversationLabelConfig> correctConversationLabels;
    }

    [Serializable]
    public class InterviewCharacterConfig : BaseConfigSo
    {

        /// <summary>
        /// Applicant category; applicantCategory below defaults to Intern.
        /// </summary>
        public enum ApplicantCategory
        {
            /// <summary>
            /// 实习生
            /// </summary>
            Intern, 
            /// <summary>
            /// 成年人
            /// </summary>
            Adult,
        }

        public string id;
        public bool special;
        public ApplicantCategory applicantCategory=ApplicantCategory.Intern;
        public bool temporary;

        /// <summary>
        /// SerializeReference stores the runtime subclass of BaseSpeicalCharacterConfig with its
        /// own fields, so different special characters can carry different config types; the field
        /// can also be null.
        /// </summary>
        [SerializeField,SerializeReference]
        public BaseSpeicalCharacterConfig specialConfig;

        public InterviewCharacterConversationsConfig conversationsConfig;
        

        public CharacterGenerateConfig generate;

        /// <summary>
        /// GetID and IsEnable return id and enable, the same id and on/off pair that the other
        /// BaseConfigSo configs here expose.
        /// </summary>
        public string GetID()
        {
            return id;
        }

        public bool IsEnable()
        {
            return enable;
        }

        /// <summary>
        /// Declared after the methods that read it; defaults to true, so a new character stays
        /// enabled until this is set false.
        /// </summary>
        public bool enable = true;
    }
}
