/*
 * Records player statistics and ending counts into the statistic data held by the current save,
 * mirrors statistic values to GameService.statsService, and writes the save after changes.
 * SetDayStatistic and SetRating turn game events into SetStatistic calls. Depending on the type,
 * SetStatistic either keeps the larger of the old and new values or adds the new value to a
 * running total. AddEndingData keeps a separate counter for each ending.
 */
namespace ResumePlease.Statistic
{
    using VallaLio;
    using GardeRen.Core.Singletons;
    using UI;

    public class GameStatisticManager : SingletonEntity<GameStatisticManager>
    {
        #region Fields
        /// <summary>
        /// Read through GameSaveManager on every access instead of being cached, so it targets
        /// whatever PlayerData the save manager holds at that moment.
        /// </summary>
        private PlayerStatisticData _playerStatisticData => GameSaveManager.Instance.PlayerData.statisticData;

        #endregion

        #region Methods
        /// <summary>
        /// Awake and OnEnable only forward to the singleton base class.
        /// </summary>
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
        }

        public override void OnEnable()
        {
            base.OnEnable();
        }

        #region Save & Load

        /// <summary>
        /// Adds or increments the occurrence count of the specified ending type in the game's statistics.
        /// </summary>
        /// <param name="ending">The ending type to add, represented by the GameEndingEnum.</param>
        public void AddEndingData(GameEndingEnum ending)
        {
            // The first occurrence starts the count at 1 and each later one adds 1, e.g. three
            // calls with the same ending leave its count at 3; the save is written on every call.
            if (_playerStatisticData.endingData.ContainsKey(ending))
            {
                _playerStatisticData.endingData[ending]++;
            }
            else
            {
                _playerStatisticData.endingData[ending] = 1;
            }
            
            GameSaveManager.Instance.SavePlayerData();
        }

        #endregion

        /// <summary>
        /// 设置每日统计数据
        /// </summary>
        public void SetDayStatistic(int day, int count, int salary)
        {
            // The statistic types are derived arithmetically from the day, e.g. day 2 gives the
            // values 20 and 21, so those enum values must follow this pattern.
            GameStatisticType statisticType = (GameStatisticType)(day * 10);
            GameStatisticType playerStatisticType = (GameStatisticType)(day * 10 + 1);
            
            // Each call saves separately, since save keeps its default. The per-day player flag is
            // written as 1 and kept as a maximum, while SumSalary is additive, so calling this
            // twice for one day with salary 300 raises the total by 600.
            SetStatistic(statisticType, count);
            SetStatistic(playerStatisticType, 1);
            SetStatistic(GameStatisticType.SumSalary, salary);
        }

        /// <summary>
        /// 设置统计数据
        /// </summary>
        public void SetStatistic(GameStatisticType type, int value, bool save = true)
        {
            // Types not listed in either group match no case and are neither stored, reported nor
            // saved.
            switch (type)
            {
                //这些值保留最大值
                case GameStatisticType.StartGame:
                case GameStatisticType.Day1Count:
                case GameStatisticType.Day1Player:
                case GameStatisticType.Day2Count:
                case GameStatisticType.Day2Player:
                case GameStatisticType.Day3Count:
                case GameStatisticType.Day3Player:
                case GameStatisticType.Day4Count:
                case GameStatisticType.Day4Player:
                case GameStatisticType.Day5Count:
                case GameStatisticType.Day5Player:
                case GameStatisticType.Day6Count:
                case GameStatisticType.Day6Player:
                
                case GameStatisticType.HighestScoreInDay1:
                case GameStatisticType.HighestScoreInDay2:
                case GameStatisticType.HighestScoreInDay3:
                case GameStatisticType.HighestScoreInDay4:
                case GameStatisticType.HighestScoreInDay5:
                case GameStatisticType.HighestScoreInDay6:
                case GameStatisticType.HighestScoreInUnlimitedMode:
                case GameStatisticType.HighestScoreInRealMode:
                
                case GameStatisticType.CustomModeCount:
                case GameStatisticType.PlayScriptScoreModeCount:
                case GameStatisticType.PlayExpScoreModeCount:
                case GameStatisticType.HighestScoreInScriptScoreMode:
                case GameStatisticType.HighestScoreInExpScoreMode:

                case GameStatisticType.EndA:
                case GameStatisticType.EndB:
                case GameStatisticType.EndC:
                case GameStatisticType.EndD:
                    // Max-kept group: a missing key is stored as given, and an existing key is
                    // replaced only by a larger value. The save is written only when the value
                    // changed, e.g. with 80 stored, a value of 50 keeps 80 and skips the save.
                    if (_playerStatisticData.statisticData.ContainsKey(type.ToString()))
                    {
                        if (_playerStatisticData.statisticData[type.ToString()] < value)
                        {
                            _playerStatisticData.statisticData[type.ToString()] = value;
                            if(save) GameSaveManager.Instance.SavePlayerData();
                        }
                    }
                    else
                    {
                        _playerStatisticData.statisticData[type.ToString()] = value;
                        if(save) GameSaveManager.Instance.SavePlayerData();
                    }
                    GardeRen.Log.Debug($"GameStatisticManager: SetStatistic {type} to {_playerStatisticData.statisticData[type.ToString()]}");
                    // The stats service receives the value passed in rather than the stored
                    // maximum, and it is called even when nothing changed locally.
                    GameService.statsService.SetStatistic(type.ToString(), value);
                    break;
                
                //这些值相加
                case GameStatisticType.SumSalary:
                case GameStatisticType.SumRent:
                case GameStatisticType.SumVisa:
                    // Additive group: the value is added to any existing total, so a negative
                    // value lowers it; here the save is written whenever save is true.
                    if (_playerStatisticData.statisticData.ContainsKey(type.ToString()))
                    {
                        _playerStatisticData.statisticData[type.ToString()] += value;
                    }
                    else
                    {
                        _playerStatisticData.statisticData[type.ToString()] = value;
                    }
                    GardeRen.Log.Debug($"GameStatisticManager: SetStatistic {type} to {_playerStatisticData.statisticData[type.ToString()]}");
                    // In this group the stats service receives the accumulated total, e.g. 200
                    // stored plus 300 sends 500.
                    GameService.statsService.SetStatistic(type.ToString(), _playerStatisticData.statisticData[type.ToString()]);
                    if(save) GameSaveManager.Instance.SavePlayerData();
                    break;
            }
        }

        /// <summary>
        /// 为玩家评级
        /// </summary>
        public void SetRating(Interview.Configs.GameConfig.DemoAssessmentConfig.RatingConfig ratingConfig)
        {
            // Rating levels other than A to D match no case and record nothing.
            switch (ratingConfig.ratingLevel)
            {
                case Statistics.RatingLevel.A:
                    // Each rating is written as 1 through SetStatistic, kept as a maximum.
                    SetStatistic(GameStatisticType.EndA, 1);
                    break;
                case Statistics.RatingLevel.B:
                    SetStatistic(GameStatisticType.EndB, 1);
                    break;
                case Statistics.RatingLevel.C:
                    SetStatistic(GameStatisticType.EndC, 1);
                    break;
                case Statistics.RatingLevel.D:
                    SetStatistic(GameStatisticType.EndD, 1);
                    break;
                
            }
        }
        #endregion
    }
}
