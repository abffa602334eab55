using ResumePlease.Interview;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem
{
    /// <summary>
    /// 天气
    /// </summary>
    public enum DormWeatherEnum
    {
        Sunny,
        Rainy,
    }

    /// <summary>
    /// 宿舍里的当前状态，取自当前存档
    /// </summary>
    public class DormContext : SingletonEntity<DormContext>
    {
        public DormWeatherEnum currentWeather;

        private static GameData GameData => SingletonEntity<GameSaveManager>.Instance.GameData;

        public int currentDay => GameData.currentDay;

        public float BI => GameData.BI;

        /// <summary>
        /// 当天的结算；这一天还没结算时为null
        /// </summary>
        public InterviewManager.SettlementModel currentDaySettlementModel =>
            GameData.settlementHistories.Find(item => item.day == GameData.currentDay);

        /// <summary>
        /// 结束宿舍的一天：进入下一天的面试
        /// </summary>
        public void EndDay()
        {
            GameData.currentDay++;
            GameData.state = SaveTimingState.Interview;
            var gameManager = SingletonEntity<GameManager>.Instance;
            gameManager.InterviewIn(gameManager.GetDayLevelConfig());
        }
    }
}
