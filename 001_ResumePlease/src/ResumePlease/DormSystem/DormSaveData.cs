/*
 * Declares the serializable save records for the dorm: whether power is on, two string lists of
 * commodities, an empty bill record, and the BI value recorded at the end of a day.
 */
using System;
using System.Collections.Generic;

namespace ResumePlease.DormSystem
{
    /// <summary>
    /// 存档中的宿舍状态
    /// </summary>
    [Serializable]
    public class DormStateSaveData
    {
        /// <summary>
        /// 有电；电费拖欠时停电
        /// </summary>
        public bool electricity = true;
    }

    /// <summary>
    /// 存档中的商品：待领取的和已拥有的
    /// </summary>
    [Serializable]
    public class DormCommoditySaveData
    {
        public List<string> readyGotList = new List<string>();
        public List<string> storage = new List<string>();
    }

    /// <summary>
    /// 存档中的一张账单
    /// </summary>
    [Serializable]
    public class DormBillSaveData
    {
    }

    /// <summary>
    /// 一天结束时的BI
    /// </summary>
    [Serializable]
    public class BIHistory
    {
        /// <summary>
        /// The day whose closing BI is stored in BI below.
        /// </summary>
        public int day;
        public float BI;
    }
}
