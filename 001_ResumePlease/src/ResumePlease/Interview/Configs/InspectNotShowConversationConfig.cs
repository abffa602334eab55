/*
 * Pairs a DocumentEnum with conversation references; the character config keeps a list of these in
 * inspectnotshows.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Document;
namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class InspectNotShowConversationConfig
    {
        public DocumentEnum documentEnum;
        public List<ConversationLabelConfig> conversationLabels;   
    }
}
