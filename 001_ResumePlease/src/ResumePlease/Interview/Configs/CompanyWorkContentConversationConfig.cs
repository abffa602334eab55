/*
 * Groups two lists of conversation references, one for correct and one for faulty work content;
 * both start empty rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class CompanyWorkContentConversationConfig
    {
        public List<ConversationLabelConfig> correctWorkContentConversations = new List<ConversationLabelConfig>();

        public List<ConversationLabelConfig> faultWorkContentConversations = new List<ConversationLabelConfig>(); 
            }
}
