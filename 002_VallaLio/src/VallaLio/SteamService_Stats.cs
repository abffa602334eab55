using System.Linq;
using UnityEngine;
using Steamworks;

namespace VallaLio
{
    /// <summary>
    /// Steam statistics: sets and stores user stats and fetches global stats.
    /// </summary>
    public class SteamService_Stats : GameService_Stats
    {
        /// <summary>
        /// Becomes true only after a successful global stats response.
        /// </summary>
        public bool Initialized { get { return _initialized; } }

        public override bool Initialize()
        {
            if (!GameService.initialized)
                return false;

            _appId = SteamUtils.GetAppID();

            _globalStatsReceived = Callback<GlobalStatsReceived_t>.Create(OnGlobalStatsReceived);
            _userStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);

            // Unlike achievements, no stats are requested here; global stats need an explicit
            // RequestGlobalStats.
            return true;
        }

        void OnUserStatsStored(UserStatsStored_t param)
        {
            if (param.m_nGameID != _appId.m_AppId)
            {
                Debug.LogWarning("SteamStat: Not initialized, cannot request global stats.");
                return;
            }

            if (param.m_eResult != EResult.k_EResultOK)
            {
                Debug.LogWarning("SteamStat: User stats stored failed, " + param.m_eResult.ToString());
                return;
            }

            Debug.Log("SteamStat: User stats stored successfully.");
        }

        void OnGlobalStatsReceived(GlobalStatsReceived_t callback)
        {
            if (_appId.m_AppId != callback.m_nGameID)
            {
                Debug.LogWarning("SteamStat: Not initialized, cannot request global stats.");
                return;
            }
            if (callback.m_eResult != EResult.k_EResultOK)
            {
                Debug.LogWarning("SteamStat: Request global stats failed, " + callback.m_eResult.ToString());
                return;
            }

            Debug.Log("SteamStat: Received global stats from steam");
            _initialized = true;
        }

        public override void RequestGlobalStats()
        {
            // Requests one day of history.
            SteamUserStats.RequestGlobalStats(1);
        }

        public override void GetGlobalStat(string statName, out long value)
        {
            // Leaves the value Steam returns, which is not valid until global stats have arrived.
            SteamUserStats.GetGlobalStat(statName, out value);
        }

        public override void SetStatistic(string statName, int value)
        {
            SteamUserStats.SetStat(statName, value);
            // Stores on every call, so each update is a separate upload.
            SteamUserStats.StoreStats();
        }

        AppId_t _appId;

        Callback<GlobalStatsReceived_t> _globalStatsReceived;
        Callback<UserStatsStored_t> _userStatsStored;

        bool _initialized;
    }
}
