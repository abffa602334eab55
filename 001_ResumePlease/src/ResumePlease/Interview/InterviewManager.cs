using System;
using System.Collections.Generic;
using System.Linq;
using BrabeLio.Localization;
using DormSystem.DormGame.Map;
using GardeRen.Core.Singletons;
using ResumePlease.DormSystem;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Helpers;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.QA;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Statistic;
using UnityEngine;

namespace ResumePlease.Interview
{
    /// <summary>
    /// 一天的面试：设置关卡、叫面试者、质询、录用或拒绝、下班结算
    /// </summary>
    public class InterviewManager : SingletonEntity<InterviewManager>
    {
        /// <summary>
        /// 一天的结算
        /// </summary>
        [Serializable]
        public class SettlementModel
        {
            public int day;
            public int totalCount;
            public int accurateCount;
            public int faultCount;
            /// <summary>
            /// 正确率（0-100）
            /// </summary>
            public float accuracy;
            public SettlementRatingEnum rating;
            public int score;
            public int salary;
            public int scoreSalary;
            public int bonus;
            public int total;
            public float addBi;
            public float faultAddBi;
            public FormattableLocalizationLabel biLabel;

            public FormattableLocalizationLabel GetSettlementBILabel()
            {
                return biLabel;
            }
        }

        public LevelManager levelManager;
        /// <summary>
        /// Holds the player's current selection. It is cleared for every new applicant and after
        /// every inspection.
        /// </summary>
        public readonly ClickDetector clickDetector = new ClickDetector();
        public int currentDay;
        public SettlementModel settlementModel;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            Subscribe<UIEvent_OnClickNextCharacter>(OnClickNextCharacter);
        }

        /// <summary>
        /// The level manager is assigned before its Setup, because the handlers reach it through
        /// LevelManager.Instance while they set up.
        /// </summary>
        public void Setup(LevelConfig config)
        {
            currentDay = config.day;
            levelManager = CreateWithParent<LevelManager>(this);
            CreateWithParent<ConversationManager>(this);
            levelManager.Setup(config);
            // Created after levelManager.Setup, because Init registers points that reference the
            // level's requirement instances.
            CreateWithParent<InspectManager>(this).Init();
            SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Interview);
        }

        /// <summary>
        /// 上班：第一位面试者马上进来（面板接着会开始计时，而计时要求已经有面试者）
        /// </summary>
        public void ClockIn()
        {
            NextCharacter();
        }

        private void NextCharacter()
        {
            // Ends the previous applicant's interview before drawing the next one. It is null on
            // the first call of the day.
            levelManager.currentInterviewCharacter?.EndInterview();
            var character = levelManager.NextCharacter();
            // Clears both slots and the selection before Event_InterviewCharacterIn, so listeners
            // never see the previous applicant's point.
            InspectManager.Instance.Clear();
            clickDetector.Clear();
            levelManager.Publish(new Event_InterviewCharacterIn { character = character });
            character.InInterview();
            ConversationManager.Instance.PlayHello();
            // The clock that stayed stopped for the first applicant (tutorial) starts with the second.
            if (levelManager.LevelConfig.stopTimeInFistOne && levelManager.interviewRecordQueue.Count == 2)
            {
                levelManager.StartClock();
            }
        }

        private void OnClickNextCharacter(UIEvent_OnClickNextCharacter click)
        {
            // Once the day has ended, clicking Next does nothing.
            if (!levelManager.DayEnd)
            {
                NextCharacter();
            }
        }

        /// <summary>
        /// 用选中的字段、要求或回答质询
        /// </summary>
        public bool Inspect()
        {
            var basic = InspectManager.Instance.BasicInspectController;
            bool found;
            var answer = clickDetector.Answer;
            // A selected answer takes priority over fields and requirements. Success is judged by
            // the waiting slot now holding a different instance.
            if (answer != null)
            {
                var before = InspectManager.Instance.waittingTriggerModel;
                basic.TakeInspect(answer.QAItemEnum, levelManager.qARequirementHandler.GetQARequirement(answer.QAItemEnum));
                found = InspectManager.Instance.waittingTriggerModel != before;
            }
            else
            {
                found = basic.TakeInspect(clickDetector.Fields, clickDetector.Requirement);
            }
            // The selection is cleared whether or not a point was found.
            clickDetector.Clear();
            return found;
        }

        /// <summary>
        /// 问面试者一个问题；工作内容要拿着一份实习证明问
        /// </summary>
        public void AskQA(InterviewQAItemEnum item, IDocumentBhv document)
        {
            InspectManager.Instance.QAInspectController.TakeInspect(item, document);
        }

        /// <summary>
        /// 录用或拒绝当前面试者：记下结果，说完话后才能叫下一位
        /// </summary>
        public void Decide(bool hire)
        {
            var record = levelManager.currentInterviewRecord;
            // A second decision on the same applicant is ignored.
            if (record.inspectComplete) return;
            // Hiring a faulty applicant gives FaultHire, hiring a clean one PerfectionHire, and
            // rejecting a clean one PerfectionTrash.
            bool hasFault = InspectManager.Instance.HasFault(levelManager.currentInterviewCharacter);
            var active = InspectManager.Instance.currentActiveTriggerModel;
            if (hire)
            {
                record.resultType = hasFault ? InterviewRecord.ResultType.FaultHire : InterviewRecord.ResultType.PerfectionHire;
            }
            else if (!hasFault)
            {
                record.resultType = InterviewRecord.ResultType.PerfectionTrash;
            }
            else
            {
                // An active point is only ever one the inspection found real.
                record.resultType = active != null ? InterviewRecord.ResultType.FaultTrashWithInspectPoint : InterviewRecord.ResultType.FaultTrash;
            }
            // Runs after resultType is set, because the accuracy check reads the record.
            record.accurate = levelManager.CheckRecordIsAccurate(record);
            record.inspectComplete = true;
            levelManager.Publish(new Event_InterviewOperate { record = record });
            // Runs after the spoken line ends. Only then can a piecework day finish and the Next
            // button unlock.
            Action done = () =>
            {
                levelManager.TryFinishPieceworkDay();
                levelManager.Publish(new Event_UnlockNextButton());
            };
            if (hire) ConversationManager.Instance.PlayAccept(active != null, done);
            else ConversationManager.Instance.PlayReject(active?.pointType ?? InspectPointType.None, done);
        }

        /// <summary>
        /// 下班结算：记进存档（钱、BI、经验和等级、历史、统计、连续加班），考核日评级，自动存档，
        /// 再发布结算让界面显示结算画面
        /// </summary>
        public void Settlement()
        {
            // Built before the custom-mode branch, because the custom settlement panel shows it
            // too.
            settlementModel = CreateSettlementModel();
            var customModeType = levelManager.LevelConfig.customModeType;
            if (customModeType != UI.CustomModeType.NONE)
            {
                // 自定义模式不进存档：只记下该模式的最高分（正确人数），显示自定义结算
                var maxScore = SingletonEntity<GameSaveManager>.Instance.PlayerData.statisticData.customModeMaxScore;
                // A mode with no stored score starts from 0. The best count is kept, never
                // lowered.
                maxScore.TryGetValue(customModeType, out int best);
                maxScore[customModeType] = Math.Max(best, settlementModel.accurateCount);
                SingletonEntity<GameSaveManager>.Instance.SavePlayerData();
                ((UI.Settlement.CustomSettlementPanel)SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.CustomSettlementPanel)).ShowSettlement(settlementModel);
                return;
            }
            var setting = GameManager.Setting;
            var data = SingletonEntity<GameSaveManager>.Instance.GameData;
            data.money += settlementModel.total;
            // From the first day that adds BI on, BI stops at the day's limit.
            float bi = data.BI + settlementModel.addBi + settlementModel.faultAddBi;
            // Before startAddBIDay the sum is stored uncapped.
            data.BI = currentDay < setting.startAddBIDay || BIHelper.DayBIInLimit(currentDay, bi) ? bi : BIHelper.GetDayBILimitValue(currentDay);
            data.BIHistories.Add(new BIHistory { day = currentDay, BI = data.BI });
            // Each accurate interview gives one exp.
            data.exp += settlementModel.accurateCount;
            PlayerLevelConfig.LevelUpRequirement next;
            // Allows several level-ups in one settlement, with leftover exp kept. For example, 25
            // exp with 10 needed at each of levels 1 and 2 ends at level 3 with 5 exp. The loop
            // stops at a level that has no requirement.
            while ((next = setting.playerLevelConfig.levelUpRequirements.Find(item => item.level == data.level)) != null && data.exp >= next.requiredExp)
            {
                data.exp -= next.requiredExp;
                data.level++;
            }
            data.settlementHistories.Add(settlementModel);
            data.recordsHistories.AddRange(DayRecords);
            data.statistics.totalInterviewCount += settlementModel.totalCount;
            data.statistics.totalAccurateInterviewCount += settlementModel.accurateCount;
            data.statistics.totalFaultInterviewCount += settlementModel.faultCount;
            // A day without OT resets the streak to 0.
            data.consecutiveOTDays = levelManager.OT ? data.consecutiveOTDays + 1 : 0;
            data.state = SaveTimingState.Dorm;
            var statistic = SingletonEntity<GameStatisticManager>.Instance;
            statistic.SetDayStatistic(currentDay, settlementModel.totalCount, settlementModel.total);
            // A rating is recorded only on assessment days.
            var rating = levelManager.LevelConfig.assessment ? data.statistics.GetRating() : null;
            if (rating != null) statistic.SetRating(rating);
            SingletonEntity<GameManager>.Instance.RefreshBILevel();
            // The slot is saved before the settlement is published to the UI.
            SingletonEntity<GameSaveManager>.Instance.CoverCurrentSolt();
            Publish(settlementModel);
        }

        /// <summary>
        /// 当天问完的面试（跳过的不算）
        /// </summary>
        private List<InterviewRecord> DayRecords => levelManager.interviewRecordQueue.Where(item => item.inspectComplete && !item.skip).ToList();

        /// <summary>
        /// 由当天的记录算出结算：人数、正确率、评级、工资（基本、分数、奖励）和BI
        /// </summary>
        public SettlementModel CreateSettlementModel()
        {
            var setting = GameManager.Setting;
            var records = DayRecords;
            var model = new SettlementModel
            {
                day = currentDay,
                totalCount = records.Count,
                accurateCount = records.Count(item => item.accurate),
            };
            model.faultCount = model.totalCount - model.accurateCount;
            // Zero records gives 0 instead of dividing by zero. For example, 7 accurate out of 8
            // gives 87.5.
            model.accuracy = model.totalCount == 0 ? 0 : model.accurateCount * 100f / model.totalCount;
            // The rating list runs from the highest threshold down; the first one reached wins.
            var ratings = setting.settlementRatingModel.OrderByDescending(item => item.ratingRatingThresholds).ToList();
            // An accuracy below every threshold gets the lowest rating. An empty list leaves
            // rating null and the default enum value.
            var rating = ratings.FirstOrDefault(item => model.accuracy >= item.ratingRatingThresholds) ?? ratings.LastOrDefault();
            model.rating = rating?.rating ?? default;
            model.score = records.Sum(item => item.score);
            // Can go negative. For example, 7 accurate and 1 fault with bounds 10 and penalty 5
            // gives 65.
            model.salary = model.accurateCount * setting.bounds - model.faultCount * setting.penalty;
            // Takes the highest tier whose score does not exceed the day's score. With no such
            // tier it is 0.
            model.scoreSalary = setting.scoreConfig.scoreSalary.Where(item => item.score <= model.score).OrderByDescending(item => item.score).FirstOrDefault()?.salary ?? 0;
            model.bonus = (rating?.ratingAward ?? 0) + (SingletonEntity<GameManager>.Instance.GameMode == GameModeEnum.Easy ? setting.easyModeConfig.bonus : 0);
            model.total = model.salary + model.scoreSalary + model.bonus;
            // Base BI starts on startAddBIDay; OT adds to it on any day.
            model.addBi = (currentDay >= setting.startAddBIDay ? setting.addBI : 0) + (levelManager.OT ? setting.otAddBI : 0);
            model.faultAddBi = model.faultCount * setting.faultAddBI;
            float dayBi = model.addBi + model.faultAddBi;
            // Both range ends are inclusive. With no match or no labels, biLabel stays null.
            var conversation = setting.settlementConversation.Find(item => dayBi >= item.range.x && dayBi <= item.range.y);
            if (conversation != null && conversation.labels.Count > 0)
            {
                // Unity's int Range excludes the max, so every label can be picked.
                model.biLabel = conversation.labels[UnityEngine.Random.Range(0, conversation.labels.Count)];
            }
            return model;
        }

        public override void Destroy()
        {
            base.Destroy();
            // levelManager is null if Setup never ran.
            levelManager?.currentInterviewCharacter?.EndInterview();
        }
    }
}
