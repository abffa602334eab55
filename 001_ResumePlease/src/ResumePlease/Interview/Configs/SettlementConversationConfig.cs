/*
 * Pairs a Vector2 range with a list of localized labels for settlement conversations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BrabeLio.Localization;

namespace ResumePlease.Interview.Configs
{
  
        [Serializable]
    public class SettlementConversationConfig
    {
        public Vector2 range;
        public List<FormattableLocalizationLabel>  labels;
    }
}
