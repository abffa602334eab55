using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Steamworks;

namespace VallaLio
{
    /// <summary>
    /// Unlocks are written to a PlayerPrefs cache first and re-sent to Steam whenever stats arrive
    /// and on shutdown, so an unlock made offline or before stats load is not lost.
    /// </summary>
    public class SteamService_Achievement : GameService_Achievement
    {
        private const string CachedAchievementsPrefsKey = "SteamAchievement.CompletedCache";

        public override bool Initialize()
        {
            // Returns false when Steam is not up; the callbacks are then never created, so Destroy
            // must check the same flag.
            if (!GameService.initialized)
                return false;

            _appId = SteamUtils.GetAppID();
            _storeStats = false;
            _initialized = false;
            _hasMergedAchievementState = false;
            _cachedAchievements = LoadCachedAchievements();

            _userStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
            _userStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
            _userAchievementStored = Callback<UserAchievementStored_t>.Create(OnUserAchievementStored);

            // False when the user is not logged on; stats then stay uninitialized and unlocks only
            // go to the cache.
            return RequestStats();
        }

        public override void Update()
        {
            if (!GameService.initialized)
                return;

            if (_storeStats)
                _storeStats = !SteamUserStats.StoreStats();
        }

        public override void Destroy()
        {
            if (GameService.initialized)
            {
                // 退出前做最后一次重试
                RetryCachedAchievements(true);
                _userStatsReceived.Dispose();
                _userStatsStored.Dispose();
                _userAchievementStored.Dispose();
            }
        }

        public override bool UnlockAchievement(AchievementBase achievement)
        {
            if (!GameService.initialized)
            {
                Debug.LogError("[SteamAchievement]UnlockAchievement failed, SteamService is not initialized");
                return false;
            }

            // Cached before the initialized check so an unlock attempted too early is retried
            // later.
            CacheAchievement(achievement.steamIdentifier);

            if (!_initialized)
            {
                Debug.LogError("[SteamAchievement]UnlockAchievement failed, User stats not initialized");
                return false;
            }

            if (SteamUserStats.SetAchievement(achievement.steamIdentifier))
            {
                achievement.achieved = true;
                _storeStats = true;
                return true;
            }

            Debug.LogErrorFormat("[SteamAchievement]UnlockAchievement failed, SteamUserStats.SetAchievement failed for {0}", achievement.steamIdentifier);
            return false;
        }

        public override void ClearAchievement(AchievementBase achievement)
        {
            if (!GameService.initialized)
                return;

            if (!_initialized)
                return;

            SteamUserStats.ClearAchievement(achievement.steamIdentifier);
            if (_cachedAchievements.Remove(achievement.steamIdentifier))
                SaveCachedAchievements();
            _storeStats = true;
        }

        void OnUserStatsReceived(UserStatsReceived_t callback)
        {
            // Ignores stats callbacks for other app IDs.
            if (_appId.m_AppId != callback.m_nGameID)
                return;

            if (callback.m_eResult != EResult.k_EResultOK)
            {
                Debug.LogWarning("SteamAchievement: Request stats failed, " + callback.m_eResult.ToString());
                return;
            }

            Debug.Log("SteamAchievement: Received achievements from steam");
            _initialized = true;
            MergeAchievementStateOnFirstInitialize();
            // Merge runs first so achievements already held on Steam are added to the cache before
            // the cache is pushed back.
            RetryCachedAchievements(false);
        }

        void OnUserStatsStored(UserStatsStored_t callback)
        {
        }

        void OnUserAchievementStored(UserAchievementStored_t callback)
        {
            if (_appId.m_AppId == callback.m_nGameID)
                Debug.LogFormat("SteamAchievement: Stored achivement({0}) for steam", callback.m_rgchAchievementName);
        }

        bool RequestStats()
        {
            if (!SteamUser.BLoggedOn())
                return false;

            return SteamUserStats.RequestCurrentStats();
        }

        void MergeAchievementStateOnFirstInitialize()
        {
            // Runs once per Initialize; later stats callbacks skip the merge.
            if (_hasMergedAchievementState)
                return;

            _hasMergedAchievementState = true;

            bool changed = false;
            uint achievementCount = SteamUserStats.GetNumAchievements();
            for (uint i = 0; i < achievementCount; i++)
            {
                string achievementName = SteamUserStats.GetAchievementName(i);
                if (string.IsNullOrEmpty(achievementName))
                    continue;

                if (SteamUserStats.GetAchievement(achievementName, out bool achieved) && achieved)
                {
                    // HashSet.Add returns false for duplicates, so PlayerPrefs is written only
                    // when something new appears.
                    if (_cachedAchievements.Add(achievementName))
                        changed = true;
                }
            }

            if (changed)
                SaveCachedAchievements();
        }

        void RetryCachedAchievements(bool storeStatsImmediately)
        {
            if (!GameService.initialized)
                return;

            if (!_initialized)
                return;

            if (_cachedAchievements == null || _cachedAchievements.Count == 0)
                return;

            bool requestStoreStats = false;
            foreach (string achievementId in _cachedAchievements)
            {
                if (SteamUserStats.SetAchievement(achievementId))
                    requestStoreStats = true;
                else
                    Debug.LogWarningFormat("[SteamAchievement]Retry cached achievement failed for {0}", achievementId);
            }

            if (requestStoreStats)
            {
                // At shutdown there are no later frames for Update to retry, so it stores at once.
                if (storeStatsImmediately)
                    SteamUserStats.StoreStats();
                else
                    _storeStats = true;
            }
        }

        void CacheAchievement(string achievementId)
        {
            if (_cachedAchievements.Add(achievementId))
            {
                SaveCachedAchievements();
            }
        }

        HashSet<string> LoadCachedAchievements()
        {
            string json = PlayerPrefs.GetString(CachedAchievementsPrefsKey, string.Empty);
            if (string.IsNullOrEmpty(json))
                return new HashSet<string>();

            CachedAchievementCollection collection = JsonUtility.FromJson<CachedAchievementCollection>(json);
            // Malformed or empty JSON yields an empty cache instead of failing.
            if (collection == null || collection.achievementIds == null)
                return new HashSet<string>();

            return new HashSet<string>(collection.achievementIds);
        }

        void SaveCachedAchievements()
        {
            CachedAchievementCollection collection = new CachedAchievementCollection
            {
                achievementIds = new List<string>(_cachedAchievements)
            };
            string json = JsonUtility.ToJson(collection);
            PlayerPrefs.SetString(CachedAchievementsPrefsKey, json);
            // Saved immediately so the cache survives a crash.
            PlayerPrefs.Save();
        }

        AppId_t _appId;
        bool _storeStats;
        bool _initialized;
        bool _hasMergedAchievementState;
        HashSet<string> _cachedAchievements;

        Callback<UserStatsReceived_t> _userStatsReceived;
        Callback<UserStatsStored_t> _userStatsStored;
        Callback<UserAchievementStored_t> _userAchievementStored;

        [Serializable]
        private class CachedAchievementCollection
        {
            public List<string> achievementIds;
        }
    }
}
