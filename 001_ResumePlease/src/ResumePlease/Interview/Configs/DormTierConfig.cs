/*
 * Wraps a single DormTierEnum level value as serializable data.
 */
using DormSystem.DormGame.Map;
using ResumePlease.DormSystem.Config.So;
using System;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class DormTierConfig
    {
        public DormTierEnum level;
    }
}
