using System;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.Helpers
{
    /// <summary>
    /// 游戏内日期：第1天是GameConfig.startDateTime
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>
        /// Day 1 is the start date itself, so day 3 is two days after it.
        /// </summary>
        public static DateTime GetDateTime(int day)
        {
            return DateTime.Parse(SingletonEntity<GameManager>.Instance.setting.startDateTime).AddDays(day - 1);
        }

        public static string GetDateString(int day)
        {
            return SingletonEntity<GameSettingManager>.Instance.currentDateFormat.FormatDate(GetDateTime(day));
        }

        /// <summary>
        /// Adds a whole number of days to start, which keeps start's time of day. For example, a
        /// 10.5-day span gives 0 to 10 days.
        /// </summary>
        public static DateTime RandomDateTime(DateTime start, DateTime end)
        {
            var range = (end - start).TotalDays;
            return start.AddDays(Math.Floor(UnityEngine.Random.Range(0f, (float)range)));
        }
    }
}
