/*
 * Pairs an InspectPointType with a list of conversation references; the character config reuses it
 * for reject lines and trash-inspect overrides.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.QA;
using UnityEngine;
using UnityEngine.Serialization;
using GardeRen.ConfigSo;
using BrabeLio;


//因为选择检查某项所说的话题配置
namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class InspectConversationConfig
    {
        public InspectPointType pointType;
        public List<ConversationLabelConfig> conversationLabels;
    }
}
