using System;
using System.Collections.Generic;

namespace GardeRen.UTrigger
{
    /// <summary>
    /// 存档中的触发器状态：已完成的触发器ID
    /// </summary>
    [Serializable]
    public class UTriggerContextSaveData
    {
        /// <summary>
        /// Each ID is added at most once, because the manager skips IDs already listed.
        /// </summary>
        public List<string> completedIds = new List<string>();
    }
}
