/*
 * Holds the player-wide data: a summary header for each save slot, plus settings and progress that
 * are not tied to a single slot. SoltHeadData carries the day, money, state and date used when
 * listing a slot, and derives whether that slot gets an autosave-style label.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Statistic;

namespace ResumePlease
{
    public class SoltHeadData
    {
        public int version;
        public string id;

        public DateTime date;
        public bool isAutoSave;
        public SoltType soltType;
        public int day;
        public SaveTimingState state;
        public int money;
        public float mentalValue;

        public bool ShowAutoSaveText
        {
            get
            {
                // True for an autosave, and also for KeyNode and BeforOTDeath slots even when
                // isAutoSave is false.
                return isAutoSave || soltType == SoltType.KeyNode || soltType == SoltType.BeforOTDeath;
            }
        }
    }
    public class PlayerData
    {
        public string version;

        public List<SoltHeadData> soltHeadDatas = new();

        // 最近访问的存档索引
        public int soltIndex;
        public bool isDormInviteNameSubmitted;
        public PlayerStatisticData statisticData = new PlayerStatisticData();
        public bool hasClearedGame;
        /// <summary>
        /// The outer key and inner key/value layout is used as stored; an empty dictionary means no
        /// custom bindings.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> inputKeyBindings = new(); // 自定义按键绑定事件
        /// <summary>
        /// Starts at 1, matching GameData.level's starting value.
        /// </summary>
        public int clearedMaxLevel = 1;
    }
}
