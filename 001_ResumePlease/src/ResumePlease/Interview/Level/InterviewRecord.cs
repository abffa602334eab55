using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ResumePlease.Interview.Level
{
    /// <summary>
    /// 一位面试者的面试记录
    /// </summary>
    [Serializable]
    public class InterviewRecord
    {
        public enum ResultType
        {
            None,
            PerfectionHire,
            PerfectionTrash,
            FaultHire,
            FaultTrash,
            FaultTrashWithInspectPoint,
        }

        /// <summary>
        /// Not written to JSON, so after a load only characterId identifies the applicant and
        /// character stays null.
        /// </summary>
        [JsonIgnore]
        public CharacterEntity character;
        public string characterId;
        /// <summary>
        /// None counts as neither hired nor rejected: Trash is true only for the three Trash
        /// values.
        /// </summary>
        public ResultType resultType;
        public bool ot;
        public float costTime;
        public bool inspectComplete;
        public bool skip;
        public int score;
        public bool accurate;
        public List<InspectPointType> activatedPointTypes = new List<InspectPointType>();
        public List<InspectPointType> discoverdPointTypes = new List<InspectPointType>();

        /// <summary>
        /// 面试者被拒绝
        /// </summary>
        public bool Trash => resultType == ResultType.PerfectionTrash || resultType == ResultType.FaultTrash || resultType == ResultType.FaultTrashWithInspectPoint;
    }
}
