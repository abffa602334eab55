using System;
using System.Collections.Generic;
using UnityEngine;
using GardeRen.ConfigSo;

namespace GardeRen.UTrigger
{
    /// <summary>
    /// 触发器配置：全部条件完成时触发，执行全部奖励项；ID即资源名
    /// </summary>
    [Serializable]
    public class UTriggerConfig : BaseConfigSo
    {
        /// <summary>
        /// This ID is the key in the save's completed list and among the running triggers.
        /// </summary>
        public string Id;

        /// <summary>
        /// SerializeReference keeps each entry's concrete subclass, which the abstract element
        /// types need.
        /// </summary>
        [SerializeReference]
        public List<UTriggerCondition> conditions = new List<UTriggerCondition>();

        [SerializeReference]
        public List<UTriggerItem> items = new List<UTriggerItem>();

        public string GetID()
        {
            return Id;
        }

        public bool IsEnable()
        {
            return true;
        }
    }
}
