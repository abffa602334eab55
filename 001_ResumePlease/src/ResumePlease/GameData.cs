/*
 * Serializable state for one save slot, covering the day counter, currency, mode flags, and
 * per-system save blocks and histories. Small helper methods append and query records keyed by a
 * config id and one or more day numbers. Most of these helpers read currentDay when called, so
 * whatever day it holds at that moment is the day that gets stamped or matched. RecordList wraps a
 * private list that Newtonsoft.Json still writes out, because the field is marked JsonProperty.
 * DelayPayItem and MailRecord resolve their config ids against lists held by the GameConfigManager
 * singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ResumePlease.DormSystem;
using ResumePlease.Interview;
using ResumePlease.Interview.Department;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Task;
using ResumePlease.UI;
using ResumePlease.Utils;
using UnityEngine;
using UnityEngine.Assertions;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using GardeRen.UTrigger;
using GardeRen.Utils;

namespace ResumePlease
{
    [Serializable]
    public class GameData
    {
        public string id;
        public string version;

        /// <summary>
        /// This default is set when the object is constructed; during deserialization Json.NET
        /// replaces it with the stored value if the saved data contains one.
        /// </summary>
        public DateTime createTime = DateTime.Now;

        public int versionCode;
        /// <summary>
        /// The day starts at 1. AddDecorationToDorm, AddForumItem and the current-day paid-item
        /// counters all read this field, not a parameter.
        /// </summary>
        public int currentDay = 1;

        //选择的游戏模式
        public GameModeEnum gameMode;

        //是否跳过新手教程
        public bool skipTutorial;
        //是否保留现有资源和数值
        public bool keepLevel;

        public int dormDay = 0;

        public int level = 1;

        public int money;
        public int exp;

        public SaveTimingState state;

        public float BI;

        //实际记录的加班天数
        public int consecutiveOTDays = 0;

        //是否在宿舍系统中执行过初度示意
        public bool hasSetUpDorm;

        //记录该数据存档类别
        public SoltType soltType;

        public ConversationHistory conversationHistory = new ConversationHistory();
        public List<BIHistory> BIHistories = new List<BIHistory>();
        public List<InterviewManager.SettlementModel> settlementHistories = new List<InterviewManager.SettlementModel>();
        public List<InterviewRecord> recordsHistories = new List<InterviewRecord>();

        public Statistics statistics = new Statistics();

        //需要保存的面试系统的相关数据
        public InterviewStateSaveData interviewStateSaveData = new InterviewStateSaveData();

        //需要保存的宿舍系统的相关数据
        public DormStateSaveData dormStateSaveData = new DormStateSaveData();

        public DormCommoditySaveData commoditySaveData = new DormCommoditySaveData();
        public List<DormBillSaveData> billSaveDatas = new List<DormBillSaveData>();

        public List<PaidItemRecord> paidItemsDailyList = new List<PaidItemRecord>();

        /// <summary>
        /// The record is appended without checking for duplicates, so paying the same bill twice on
        /// one day adds two entries, and both are counted below.
        /// </summary>
        public void AddPaidItem(string idInput, int originalDay, int currentDayInput)
        {
            paidItemsDailyList.Add(new PaidItemRecord
            {
                itemToPayConfigID = idInput,
                itemOriginalDay = originalDay,
                itemPaidDay = currentDayInput
            });
        }
        /// <summary>
        /// All three keys must match. For example, with currentDay 5, the record (bill, original 3,
        /// paid 5) counts for originalDay 3, but (bill, 3, 4) does not.
        /// </summary>
        public int GetCurrentDayPaidItemCount(string idInput, int originalDay)
        {
            return paidItemsDailyList.Count(record => record.itemToPayConfigID == idInput && record.itemOriginalDay == originalDay && record.itemPaidDay == currentDay);
        }
        /// <summary>
        /// Ignores the original day, so payments made today for any original day of this bill are
        /// all counted.
        /// </summary>
        public int GetCurrentDayPaidItemCount(string idInput)
        {
            return paidItemsDailyList.Count(record => record.itemToPayConfigID == idInput && record.itemPaidDay == currentDay);
        }
        /// <summary>
        /// Counts every payment of this id on any day; it returns 0 when the id was never paid.
        /// </summary>
        public int GetTotalPaidItemCount(string idInput)
        {
            return paidItemsDailyList.Count(record => record.itemToPayConfigID == idInput);
        }

        //可延期缴费物
        public List<DelayPayItem> delayPayItems = new List<DelayPayItem>();

        /// <summary>
        /// The entry is appended without a duplicate check; HasDelayPayItem can test for an
        /// identical entry first.
        /// </summary>
        public void AddDelayPayItem(string item, int originalDay, int latestDelayDay)
        {
            delayPayItems.Add(new DelayPayItem
            {
                itemToPayConfigID = item,
                originalDay = originalDay,
                latestDelayDay = latestDelayDay
            });
        }
        /// <summary>
        /// DelayPayItem does not override Equals, so List.Remove matches by reference. The argument
        /// must be an instance taken from delayPayItems, and only its first occurrence is removed.
        /// </summary>
        public void RemoveDelayPayItem(DelayPayItem item)
        {
            delayPayItems.Remove(item);
        }
        /// <summary>
        /// Matches only when id, original day and latest delay day are all equal.
        /// </summary>
        public bool HasDelayPayItem(string item, int originalDay, int latestDay)
        {
            return delayPayItems.Any(delayItem => delayItem.itemToPayConfigID == item && delayItem.originalDay == originalDay && delayItem.latestDelayDay == latestDay);
        }

        public List<MailSaveData> mailModels = new List<MailSaveData>();
        public List<string> mailActiveEventIds = new List<string>();

        //本天添加到宿舍布景中的道具
        public RecordList<DecorationRecord> decorationAddToDormDailyList = new RecordList<DecorationRecord>();

        /// <summary>
        /// The decoration is stamped with the current value of currentDay.
        /// </summary>
        public void AddDecorationToDorm(string idInput)
        {
            decorationAddToDormDailyList.AddRecord(idInput, currentDay);
        }

        //论坛发帖记录
        public RecordList<ForumRecord> forumItemsDailyList = new RecordList<ForumRecord>();
        public void AddForumItem(string idInput)
        {
            forumItemsDailyList.AddRecord(idInput, currentDay);
        }

        public InterviewDepartmentMailSaveData departmentMailSaveData = new InterviewDepartmentMailSaveData();
        public InterviewDepartmentTaskProgressSaveData departmentTaskProgressSaveData = new InterviewDepartmentTaskProgressSaveData();

        public List<WikiSaveData> wikiSaveDatas = new List<WikiSaveData>();

        public List<int> unlockCTRLs = new List<int>();
        public List<int> unlockDormBGMs = new List<int>();
        public List<int> unlockInterviewBGMs = new List<int>();
        public UTriggerContextSaveData uTriggerSaveData = new UTriggerContextSaveData();
    }
    /// <summary>
    /// T needs settable configID and recordDay through IRecord, plus a parameterless constructor so
    /// AddRecord and GetOrAddRecordByID can build new entries. Records stay in insertion order, and
    /// duplicate id/day pairs are allowed.
    /// </summary>
    [Serializable]
    public class RecordList<T> where T : IRecord, new()
    {
        /// <summary>
        /// JsonProperty makes Newtonsoft.Json serialize this private field; without the attribute
        /// the records would not be saved.
        /// </summary>
        [JsonProperty]
        private List<T> records = new List<T>();

        public void AddRecord(string id, int day)
        {
            records.Add(new T { configID = id, recordDay = day });
        }
        public bool HasRecord(string id, int day)
        {
            return records.Any(record => record.configID == id && record.recordDay == day);
        }
        public bool HasRecord(string id)
        {
            return records.Any(record => record.configID == id);
        }
        /// <summary>
        /// FindAll returns a new list, so adding to or removing from the result does not change the
        /// stored records.
        /// </summary>
        public List<T> GetRecordsByDay(int day)
        {
            return records.FindAll(record => record.recordDay == day);
        }
        /// <summary>
        /// The bound is inclusive. It also returns entries created by GetOrAddRecordByID, whose day
        /// is -1 and therefore never greater than any day of 0 or more.
        /// </summary>
        public List<T> GetRecordUptoDay(int day)
        {
            return records.FindAll(record => record.recordDay <= day);
        }
        /// <summary>
        /// List.Find returns the first match, or default(T) when no record has this id.
        /// </summary>
        public T GetRecordByID(string id)
        {
            return records.Find(record => record.configID == id);
        }
        /// <summary>
        /// Returns the first record with this id. If none exists, it creates and stores one with
        /// recordDay -1, so GetRecordsByDay and HasRecord(id, day) will not find it for any real
        /// day until its recordDay is set.
        /// </summary>
        public T GetOrAddRecordByID(string id)
        {
            T record = records.Find(r => r.configID == id);
            if (record == null)
            {
                record = new T
                {
                    configID = id,
                    //表示record被获取的时候还不在record中,用来触发二次跳转menu
                    recordDay = -1
                };
                records.Add(record);
            }
            return record;
        }
        public void RemoveRecord(T record)
        {
            records.Remove(record);
        }
    }
    [Serializable]
    public class ForumRecord : IRecord
    {
        public string configID { get; set; }
        public int recordDay { get; set; }
        /// <summary>
        /// Starts at -1, a value outside any list index.
        /// </summary>
        public int playerReplyIndex { get; set; } = -1;
        public List<VoteRecord> voteRecords = new List<VoteRecord>();

        /// <summary>
        /// Keeps at most one vote per index: a later call for the same index overwrites the stored
        /// upVote instead of adding a second entry.
        /// </summary>
        public void SetVoteRecord(int index, bool upVote)
        {
            var record = voteRecords.Find(item => item.index == index);
            if (record == null)
            {
                record = new VoteRecord();
                voteRecords.Add(record);
            }
            record.index = index;
            record.upVote = upVote;
        }

        /// <summary>
        /// When no vote exists for the index, found is false and upVote is set to false only
        /// because an out parameter must be assigned.
        /// </summary>
        public void GetVoteRecord(int index, out bool found, out bool upVote)
        {
            var record = voteRecords.Find(item => item.index == index);
            if (record != null)
            {
                found = true;
                upVote = record.upVote;
            }
            else
            {
                found = false;
                upVote = false; //无效值 但是返回值需要
            }
        }

        [Serializable]
        public class VoteRecord
        {
            public bool upVote;
            public int index;
        }
    }

    [Serializable]
    public class DelayPayItem
    {
        public int originalDay;
        public int latestDelayDay;
        public string itemToPayConfigID;

        /// <summary>
        /// Searches the configured bill list by id; List.Find returns null when nothing matches.
        /// </summary>
        public ItemToPayConfig GetItemToPayConfig()
        {
            return SingletonEntity<GameConfigManager>.Instance.billList.Find(item => item.id == itemToPayConfigID);
        }
    }

    [Serializable]
    public class PaidItemRecord
    {
        public int itemOriginalDay;
        public int itemPaidDay;
        public string itemToPayConfigID;
    }


    //宿舍装修记录
    [Serializable]
    public class DecorationRecord : IRecord
    {
        public string configID { get; set; }
        public int recordDay { get; set; }
    }
    [Serializable]
    public class MailSaveData
    {
        public string mailConfigID;
        public bool archived;
        public bool isread;

        public bool isReply;
        public int replyIndex;
        public Dictionary<string, string> paramDict = new Dictionary<string, string>();
    }
    [Serializable]
    public class WikiSaveData
    {
        public string wikiConfigID;
        public bool unlocked;
    }
    [Serializable]
    public class MailRecord
    {
        public string mailID;
        public bool archived;
        public int itemReceivedDay;
        public bool isread;

        public bool isReply; // 是否被答复过
        public int replyIndex; // 答复类型

        public MailConfig GetMailConfig()
        {
            // Searches the configured mail list by mailID; List.Find returns null when nothing
            // matches.
            return SingletonEntity<GameConfigManager>.Instance.mailList.Find(item => item.id == mailID);
        }
    }


}
