/*
 * Wraps a single ConversationSo reference so lists can hold conversation entries.
 */
using System;
using UnityEngine;
namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class ConversationLabelConfig
    {
        public ConversationSo so;
    }
}
