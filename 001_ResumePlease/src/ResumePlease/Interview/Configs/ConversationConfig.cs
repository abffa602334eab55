/*
 * Defines a scripted conversation as an enable-flagged config asset with an id and a list of
 * lines; each ConversationLine names its speaker, localized text and a time, and can flag QA or
 * electric inspection and a score item.
 */
using System;
using System.Collections.Generic;
using GardeRen;
using GardeRen.ConfigSo;
using BrabeLio;
using BrabeLio.Localization;
using ResumePlease.Main;
using UnityEngine;
namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class ConversationLine
    {
        /// <summary>
        /// A stored value per line; the lines sit in a list, and nothing here forces index to match
        /// list position.
        /// </summary>
        public int index;
        public CoversationSpeakerEnum speaker;
        public LocalizationLabel label;
        public float time = 1.5f;
        public bool qaInspect;
        public bool eletricInspect;
        public Level.InterviewScoreItemEnum scoreItem;
        public enum CoversationSpeakerEnum
        {
            Interviewer,
            Player
        }
    }
    [Serializable]
    public class ConversationConfig : BaseConfigSo
    {
        public string id;
        public List<ConversationLine> lines;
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
}
