/*
 * Describes a department task: its description, integer start and end values, whether it is
 * accepted automatically, the count and score it needs, and what it grants on completion or
 * failure. Completion carries salary, experience and a trigger; failure carries only salary and a
 * trigger.
 */
using System;
using ResumePlease.Main;
using UnityEngine;
using GardeRen.ConfigSo;
using BrabeLio;
using BrabeLio.Configs;
using BrabeLio.Localization;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class InterviewDepartmentTaskConfig
    {
        [Serializable]
        public class TaskContent
        {
            /// <summary>
            /// count and needScore are plain ints with no range checks; both default to 0.
            /// </summary>
            public int count;
            public int needScore;
        }

        [Serializable]
        public class TaskCompleteActivate
        {
            public int salary;
            public int exp;
            public UTriggerSo trigger;
        }

        [Serializable]
        public class TaskFailActivate
        {
            public int salary;
            public UTriggerSo trigger;
        }
        public FormattableLocalizationLabel taskDescription;
        /// <summary>
        /// 任务开始时间
        /// </summary>
        public int taskStartTime;
        /// <summary>
        /// 任务结束时间
        /// </summary>
        public int taskEndTime;
        
        /// <summary>
        /// 自动接受
        /// </summary>
        public bool autoAccept;
        
        public TaskCompleteActivate completeActivate;
        public TaskFailActivate failActivate;
        public TaskContent taskContent;
    }
}
