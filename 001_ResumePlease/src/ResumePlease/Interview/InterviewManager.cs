using System;
using BrabeLio.Localization;
using DormSystem.DormGame.Map;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview
{
    /// <summary>
    /// 一天的面试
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
            public int total;
            public SettlementRatingEnum rating;
            public float addBi;
            public float faultAddBi;
            public LocalizationLabel1 biLabel;

            public LocalizationLabel1 GetSettlementBILabel()
            {
                return biLabel;
            }
        }

        public SettlementModel settlementModel;
    }
}
