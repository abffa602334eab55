/*
 * Runs one interview day. SetupLevelConfig loads a LevelConfig into the fault counters, the office
 * timer and the three requirement handlers. NextCharacter then produces each applicant and queues
 * an InterviewRecord for it. Update adds frame time to the current record and, outside piecework
 * mode and unlimited-time levels, advances officeTimer and plays warning sounds near the end. The
 * day ends when the timer runs out, when TryFinishPieceworkDay sees the piecework target met, or
 * when OnInterviewOperate counts enough inaccurate decisions; ContinueWork can then extend it once
 * as overtime. Setup must run before NextCharacter, Update and DayEnd, because it creates the
 * timer and the head-image field they use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ResumePlease.Interview.Character.Template;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Helpers;
using ResumePlease.Interview.Level.QA;
using ResumePlease.Interview.Level.Requirements;
using ResumePlease.Interview.Level.Score;
using ResumePlease.Interview.QA;
using ResumePlease.UI;
using UnityEngine;
using GardeRen;
using GardeRen.AttributeType;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.Utils;
using BrabeLio;

namespace ResumePlease.Interview.Level
{
    public class LevelManager : Entity
    {
        /// <summary>
        /// Resolves through the InterviewManager singleton's levelManager field, so it only works
        /// once that manager exists and has assigned the field. The score requirements and
        /// ScoreRequirementHandler reach the current character and record through it.
        /// </summary>
        public static LevelManager Instance => SingletonEntity<InterviewManager>.Instance.levelManager;
        public AfterworkScene AfterworkScene;
        
        /// <summary>
        /// Set by ContinueWork and copied into each new InterviewRecord by NextCharacter; once it
        /// is true, ContinueWork refuses a second extension.
        /// </summary>
        private bool _ot = false;
        
        private LevelConfig _levelConfig;
        public LevelConfig LevelConfig => _levelConfig;
        private CharacterGenerateManager _characterGenerateManager;

        #region Requirements

        public RequirementHandler requirementHandle;
        public QARequirementHandler qARequirementHandler;
        public ScoreRequirementHandler scoreRequirementHandler;

        #endregion

        public CharacterEntity currentInterviewCharacter;
        /// <summary>
        /// Both fields start at config.faultMargin each time a level is set up.
        /// </summary>
        public int faultMargin;
        public int faultMarginMax;
        /// <summary>
        /// Counts inaccurate decisions for this level; only OnInterviewOperate raises it, and only
        /// while limitFaultCount is on.
        /// </summary>
        private int _faultCount = 0;
        public int FaultCount => _faultCount;
        /// <summary>
        /// Latches once the limit has ended the day, so later inaccurate decisions are not counted
        /// and do not end the day again.
        /// </summary>
        private bool _faultCountLimitReached = false;
        
        /// <summary>
        /// currentExportModel receives the model of each freshly generated applicant. When
        /// currentImportModel is set, it is used for the next applicant instead of generating one,
        /// and it is cleared after use.
        /// </summary>
        public ExportCharacterModel currentExportModel;
        public ExportCharacterModel currentImportModel;
        /// <summary>
        /// Holds one record per applicant produced by NextCharacter; StartClock and
        /// TryFinishPieceworkDay read its count.
        /// </summary>
        public Queue<InterviewRecord> interviewRecordQueue = new Queue<InterviewRecord>();
        /// <summary>
        /// Replaced by NextCharacter. Update accumulates costTime on it, and
        /// ScoreRequirementHandler keeps the applicant's score on it.
        /// </summary>
        public InterviewRecord currentInterviewRecord = new InterviewRecord();
        public int mentalStandardValue = 500;

        /// <summary>
        /// Only piecework mode uses this value; in that mode SetupLevelConfig overwrites the
        /// default with the level config's target.
        /// </summary>
        private int pieceworkModeTargetInterviewCount = 10;
        /// <summary>
        /// SetupLevelConfig sets the first two flags from the config's noShow flags; the other four
        /// keep their current values.
        /// </summary>
        public bool needShowGraduate = true;
        public bool needShowInternCret = true;
        public bool needShowIdCard = false;
        public bool needShowEmployeeSheet = false;
        public bool needShowPersonalityCert = false;
        public bool needShowMentalCert = false;

        public DateTime CurrentDate { get { return _currentDate;}}
        public CurrentDateDocumentField currentDateDocumentField;
        public CharacterHeadImgField currentInterviewCharacterHeadImg;
        /// <summary>
        /// Game-clock bounds used by GetCurrentTime and ContinueWork; SetupLevelConfig replaces
        /// them with whole hours taken from the config.
        /// </summary>
        public TimeSpan startTime = new TimeSpan(9, 0, 0);
        public TimeSpan endTime = new TimeSpan(18, 0, 0); 

        public bool OT => _ot;
        public GameTimer officeTimer;
        /// <summary>
        /// _nearEnd and _lastEnd latch the 30 and 5 remaining-time warnings in Update, so each
        /// warning plays once while its flag stays true.
        /// </summary>
        public bool _nearEnd;
        public bool _lastEnd;
        
        /// <summary>
        /// True only while the day clock runs. StartClock and ContinueWork set it, PauseClock and
        /// DoDayEnd clear it, and Update does no day work without it.
        /// </summary>
        public bool _onTheClock = false;
        
        public List<BaseRequirement> requirements => requirementHandle.requirements;
        /// <summary>
        /// Reads officeTimer, so it throws a NullReferenceException if called before Setup has
        /// created the timer.
        /// </summary>
        public bool DayEnd => officeTimer.IsFinished;
        public bool OnTheClock => _onTheClock;
        
        public override void Awake(params object[] initData)
        {
            // The generator and the three handlers are created as children before anything can
            // call SetupLevelConfig, which hands each of them its part of the config.
            base.Awake(initData);
            AddComponent<UpdateComponent>();
            _characterGenerateManager = CreateWithParent<CharacterGenerateManager>(this);
            requirementHandle = CreateWithParent<RequirementHandler>(this);
            qARequirementHandler = CreateWithParent<QARequirementHandler>(this);
            scoreRequirementHandler = CreateWithParent<ScoreRequirementHandler>(this);
            Subscribe<Event_InterviewOperate>(OnInterviewOperate, -100);
        }

        public void Setup(int day)
        {
            // Takes the first level config whose day matches. If several configs share a day,
            // which one wins depends on the enumeration order of levels.Values.
            LevelConfig levelConfig = SingletonEntity<GameConfigManager>.Instance.levels.Values
                .Where(item => item.day == day).FirstOrDefault();
            if (levelConfig == null)
                throw new Exception($"没找到第{day}天的关卡配置");
            SetupLevelConfig(levelConfig);
        }

        public void Setup(LevelConfig config)
        {
            SetupLevelConfig(config);
        }

        private void SetupLevelConfig(LevelConfig config)
        {
            // _levelConfig is stored first because the date, the times and the timer below all
            // read it.
            _levelConfig = config;
            // 获取关卡的日期，因为之前拆分DATE是天和月份，所以这里需要重新配置日期
            _currentDate = DateTimeHelper.GetDateTime(_levelConfig.day);
            startTime = new TimeSpan(_levelConfig.dayStartTime, 0, 0);
            endTime = new TimeSpan(_levelConfig.dayEndTime, 0, 0);
            // New fields are created for each level; the head image starts empty and receives the
            // applicant's picture in NextCharacter.
            currentDateDocumentField = new CurrentDateDocumentField();
            currentDateDocumentField.SetRightValue(_currentDate);
            currentInterviewCharacterHeadImg = new CharacterHeadImgField();
            currentInterviewCharacterHeadImg.SetRightValue(null);
            currentInterviewCharacterHeadImg.playAnimation = true;
            currentInterviewCharacterHeadImg.subscribeTrash = true;
            if (config.disableSelectField)
            {
                SingletonEntity<InterviewManager>.Instance.clickDetector.SetEnable(false);
            }

            // The timer length is the mode's office time times 60; for example, an officeTime of 8
            // gives a timer of 480.
            if (SingletonEntity<GameManager>.Instance.GameMode == GameModeEnum.Easy)
            {
                officeTimer = new GameTimer(_levelConfig.easyModeOfficeTime * 60f);
            }
            else
            {
                officeTimer = new GameTimer(_levelConfig.officeTime * 60f);
            }

            if (SingletonEntity<GameManager>.Instance.GameMode == GameModeEnum.Piecework)
            {
                pieceworkModeTargetInterviewCount = _levelConfig.pieceworkModeTargetInterviewCount;
            }
            // Clock and fault state are reset for each level, so a new day starts paused with no
            // counted faults.
            _onTheClock = false;
            faultMargin = config.faultMargin;
            faultMarginMax = config.faultMargin;
            _faultCount = 0;
            _faultCountLimitReached = false;
            // Each handler receives its part of the config. QA items from Handle are added before
            // the inspect-only ones, so GetQARequirement finds the regular entry first when an
            // item appears in both lists.
            _characterGenerateManager.Handle(_levelConfig);
            requirementHandle.Handle(_levelConfig.requirements);
            qARequirementHandler.Handle(_levelConfig.qaConfigs);
            qARequirementHandler.HandleOnlyInspect(_levelConfig.qaItemsOnlyTakeInspect);
            scoreRequirementHandler.Handle(_levelConfig.scoreItemConfigs);
            needShowGraduate = !_levelConfig.noShowGraduate;
            needShowInternCret = !_levelConfig.noShowInternCret;
        }
        
        /// <summary>
        /// 获取下一个角色。生成一个下一个角色，然后提供给InterviewManager来设置UI信息
        /// </summary>
        public CharacterEntity NextCharacter()
        {
            if (currentInterviewCharacter != null)
            {
                Log.Debug($"角色用时:{currentInterviewRecord.costTime}");
            }
            // 生成新角色
            CharacterEntity characterEntity = null;
            // An import model takes precedence and is consumed, so only the next applicant uses
            // it; otherwise a new applicant is generated and its export model is stored.
            if (currentImportModel != null)
            {
                characterEntity = _characterGenerateManager.GenerateWithImport(currentImportModel); 
                currentImportModel = null;
            }
            else
            {
                characterEntity = _characterGenerateManager.GenerateCharacter(out currentExportModel); 
            }
            // 创建一个InterviewRecord
            InterviewRecord record = new InterviewRecord();
            record.character = characterEntity;
            record.characterId = characterEntity.Config.GetID();
            // Each record starts as PerfectionHire, so CheckRecordIsAccurate treats it as accurate
            // until another result is written.
            record.resultType = InterviewRecord.ResultType.PerfectionHire;
            record.ot = _ot;
            // The record is queued before it becomes current; the queue count drives StartClock
            // and the piecework target.
            interviewRecordQueue.Enqueue(record);
            currentInterviewCharacter = characterEntity;
            currentInterviewRecord = record;
            // 通知下一个角色
            currentInterviewCharacterHeadImg.SetRightValue(characterEntity.information.headImg);
            currentInterviewCharacterHeadImg.BindBhv(currentInterviewCharacterHeadImg.Bhv);
            return characterEntity;
        }
        
        public T GetRequirement<T>() where T : BaseRequirement
        {
            return requirementHandle.GetRequirement<T>();
        }

        public override void Update()
        {
            base.Update();
            if (_onTheClock)
            {
                // costTime grows only while the clock runs, so paused time is not charged to the
                // applicant.
                currentInterviewRecord.costTime += Time.deltaTime;
                
                // 计件模式下计件数量一到，就结束一天，其他的判定不进行
                if (SingletonEntity<GameManager>.Instance.GameMode == GameModeEnum.Piecework)
                {
                    return;
                }
                // 无限时长
                if(LevelConfig.unlimitedTime)
                    return;
                
                // Normal mode always advances the timer. Easy mode advances it only while the
                // current applicant's costTime is under easyModeSingleTimeLimit * 60; for example,
                // a limit of 2 stops the day clock after 120 for that applicant. Any other mode
                // that reaches this line does not advance the timer.
                if (SingletonEntity<GameManager>.Instance.GameMode == GameModeEnum.Normal||
                    (SingletonEntity<GameManager>.Instance.GameMode == GameModeEnum.Easy&&currentInterviewRecord.costTime < LevelConfig.easyModeSingleTimeLimit * 60))
                    officeTimer.UpdateAsFinish(Time.deltaTime, DoDayEnd);
            
                // These checks run on every frame while the clock runs, even when the timer was
                // not advanced above.
                if (!_nearEnd && officeTimer.RemainTime <= 30.0f)
                {
                    _nearEnd = true;
                    SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Tip2);
                }
                if (!_lastEnd && officeTimer.RemainTime <= 5.0f)
                {
                    _lastEnd = true;
                    SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Tip3);
                    // ContinueWork resumes this paused music if overtime starts.
                    SingletonGlobalBehaviour<GameAudioManager>.Instance.PauseBgm(true);
                }
            }
        }
        
        /// <summary>
        /// 计件模式下检查是否到达了当日目标
        /// </summary>
        public void TryFinishPieceworkDay()
        {
            if (SingletonEntity<GameManager>.Instance.GameMode != GameModeEnum.Piecework)
            {
                return;
            }

            if (DayEnd)
            {
                return;
            } 
            // Counts applicants whose inspection finished and who were not skipped; with a target
            // of 10, nine such records leave the day running.
            if (interviewRecordQueue.Count(item => item.inspectComplete && !item.skip) < pieceworkModeTargetInterviewCount)
            {
                return;
            }

            // Finishes the timer and then stops the clock, the same pair of steps that the fault
            // limit uses.
            officeTimer.Finsh(true);
            DoDayEnd();
        }

        private void DoDayEnd()
        {
            // Only stops the clock; its callers deal with the timer.
            _onTheClock = false;
        }

        public void StartClock()
        {
            // 已经开始了，就不用再开始了
            if (_onTheClock) return;
            // 还没有面试者，不能开始
            if (interviewRecordQueue.Count == 0) return;
            // 如果是第一个面试者，且不跳过教程，就不能开始
            if (LevelConfig.stopTimeInFistOne && interviewRecordQueue.Count == 1 &&
                !SingletonEntity<GameSaveManager>.Instance.GameData.skipTutorial) return;
            // For example, with stopTimeInFistOne set and skipTutorial false, the first queued
            // applicant cannot start the clock but the second can.
            _onTheClock = true;
            SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Tip1);
        }

        public void PauseClock()
        {
            _onTheClock = false;
        }

        public bool CheckRecordIsAccurate(InterviewRecord record)
        {
            // Hiring a faultless applicant is always accurate. Which rejections count depends on
            // disableWarning: with warnings off a plain FaultTrash is accurate, and with warnings on
            // only FaultTrashWithInspectPoint is.
            if (_levelConfig.disableWarning)
            {
                return record.resultType == InterviewRecord.ResultType.None ||
                       record.resultType == InterviewRecord.ResultType.PerfectionHire ||
                       record.resultType == InterviewRecord.ResultType.FaultTrash;
            }
            
            return record.resultType == InterviewRecord.ResultType.None ||
                   record.resultType == InterviewRecord.ResultType.PerfectionHire ||
                   record.resultType == InterviewRecord.ResultType.FaultTrashWithInspectPoint;
        }
        
        private void OnInterviewOperate(Event_InterviewOperate operate)
        {
            // Counts a decision only when the level limits faults, the decision was inaccurate,
            // and the limit has not already ended the day.
            if (!_levelConfig.limitFaultCount || operate.record.accurate || _faultCountLimitReached)
                return;
            
            _faultCount++;
            // With a faultCountLimit of 3, the third inaccurate decision ends the day; a limit of
            // 1 or less ends it on the first.
            if(_faultCount < _levelConfig.faultCountLimit) 
                return;
            // 达到上限，结束工作
            _faultCountLimitReached = true;
            officeTimer.Finsh(true);
            DoDayEnd();
        }
        
        // ---------------------------- 加班部分相关
        private DateTime _currentDate;
        /// <summary>
        /// 如果符合条件，继续工作（加班）
        /// </summary>
        public void ContinueWork()
        {
            // Overtime needs a level that allows it, a mode other than piecework, a finished day,
            // and no earlier overtime. Each of these four checks returns before any state changes.
            if (!_levelConfig.enableOvertime)
            {
                Debug.LogError("本关卡不允许加班");
                return;
            }
            
            if (SingletonEntity<GameManager>.Instance.GameMode == GameModeEnum.Piecework)
            {
                Debug.LogError("计件模式不允许加班");
                return;
            } 
            if (!DayEnd)
            {
                return;
            }

            if (_ot)
            {
                Debug.LogError("已经加班过了，不能再加班了");
                return;
            }
            _ot = true;
            
            float hour = SingletonEntity<GameManager>.Instance.setting.continueWorkHour;

            if (hour <= 0)
            {
                return;
            }
            
            // 由于每日每种模式的时间可能长度不一致，所以计算要增加的时间不能依赖于配置写死
            TimeSpan originalTime = endTime - startTime;
            // scale converts game minutes into timer minutes. With officeTime 10 over a 9:00–18:00
            // day (540 minutes), one extra hour adds 10/540 * 60 * 60 ≈ 66.7 to MaxTime, the same
            // ratio as 600 for the full day.
            double scale = (SingletonEntity<GameManager>.Instance.GameMode == GameModeEnum.Easy
                ? _levelConfig.easyModeOfficeTime : _levelConfig.officeTime) / originalTime.TotalMinutes;
            float addMinutes = hour * 60;
            officeTimer.MaxTime += (float)(scale * addMinutes * 60);
            _onTheClock = true;
            // endTime grows by the same hour, so GetCurrentTime maps the longer timer onto a
            // longer day.
            endTime += TimeSpan.FromHours(hour);
            SingletonGlobalBehaviour<GameAudioManager>.Instance.ResumeBgm(true);
            Instance.Publish(new Event_UnlockNextButton());
        }
        public TimeSpan GetCurrentTime()
        {
            TimeSpan daySpan = endTime - startTime;
            // Interpolates between startTime and endTime by officeTimer.Percent; for example, 0.5
            // over 9:00–18:00 gives 13:30.
            return startTime + TimeSpan.FromTicks((long)((float)daySpan.Ticks * officeTimer.Percent));
        }
    }
}
