using System.Linq;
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

        /// <summary>
        /// 进宿舍的准备（Setup）已做完
        /// </summary>
        public bool init;

        private static GameData GameData => SingletonEntity<GameSaveManager>.Instance.GameData;

        public static DormStateSaveData SaveData => GameData.dormStateSaveData;

        public int currentDay => GameData.currentDay;

        public float BI => GameData.BI;

        /// <summary>
        /// 当天的结算；这一天还没结算时为null
        /// </summary>
        public InterviewManager.SettlementModel currentDaySettlementModel =>
            GameData.settlementHistories.Find(item => item.day == GameData.currentDay);

        /// <summary>
        /// 进入宿舍：收下今天的邮件，结算到期的任务，按电费来电或停电
        /// </summary>
        public void Setup()
        {
            // The state is set first so that a save taken from now on resumes in DormScene
            // (EnterGame checks for Dorm).
            GameData.state = SaveTimingState.Dorm;
            SingletonEntity<DormMailContext>.Instance.UpdateDay(currentDay);
            RefreshElectricity();
            init = true;
        }

        /// <summary>
        /// 拖欠着带"Electricity"效果的账单时停电，付清后来电
        /// </summary>
        public void RefreshElectricity()
        {
            // A delayed item whose config can't be found counts as paid, because the ?. makes the
            // comparison false. Only an entry equal to "Electricity" cuts the power.
            bool electricity = !GameData.delayPayItems.Any(item => item.GetItemToPayConfig()?.afterPayEffectName.Contains("Electricity") == true);
            // The event is published only on a change, so calling this again with the same bills
            // fires nothing.
            if (SaveData.electricity == electricity) return;
            SaveData.electricity = electricity;
            Publish(new Event_Dorm_ElectricityChange { electricity = electricity });
        }

        /// <summary>
        /// 结束宿舍的一天：没付的账单记为拖欠，进入下一天的面试
        /// </summary>
        public void EndDay()
        {
            // Unpaid bills are marked as delayed while currentDay is still the day that is ending.
            SingletonEntity<DormBillContext>.Instance.DelayUnpaidBills();
            // 宿舍面板先关掉：换场景的途中它不该按新的一天再动作（如第二天的助手对话）
            SingletonEntity<GameUIManager>.Instance.DisposeAllPanel();
            // The day is advanced before GetDayLevelConfig, so the next day's level is looked up.
            // If there is none, InterviewIn goes to the final ending.
            GameData.currentDay++;
            GameData.state = SaveTimingState.Interview;
            var gameManager = SingletonEntity<GameManager>.Instance;
            gameManager.InterviewIn(gameManager.GetDayLevelConfig());
        }
    }
}
