/*
 * Pairs a CTRLType with the KeyCode bound to it, as serializable data.
 */
using ResumePlease.DormSystem.Config;
using System;
using UnityEngine;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class CTRLConfig
    {
        public CTRLType type;

        public KeyCode keyCode; // 按键
    }
}
