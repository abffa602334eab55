// Stand-in for Steamworks.NET's SteamUser, SteamFriends, SteamUtils, SteamApps and SteamUserStats: one fixed local user,
// stats and achievements kept in steam_stats.json under Application.persistentDataPath, DLC never owned.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Steamworks
{
    public static class SteamUser
    {
        /// <summary>The fixed id of the local user.</summary>
        private const ulong LocalSteamID = 76561197960265729UL;

        private static uint _lastTicket;

        public static CSteamID GetSteamID() => new CSteamID(LocalSteamID);

        public static bool BLoggedOn() => true;

        /// <summary>
        /// Writes a deterministic ticket (user id, app id, ticket number; little-endian) of at most cbMaxTicket bytes
        /// and queues GetAuthSessionTicketResponse_t with k_EResultOK.
        /// </summary>
        public static HAuthTicket GetAuthSessionTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket, ref SteamNetworkingIdentity pSteamNetworkingIdentity)
        {
            var handle = new HAuthTicket(++_lastTicket);
            var bytes = new List<byte>();
            bytes.AddRange(BitConverter.GetBytes(LocalSteamID));
            bytes.AddRange(BitConverter.GetBytes(SteamUtils.AppID));
            bytes.AddRange(BitConverter.GetBytes(handle.m_HAuthTicket));
            int length = Math.Min(bytes.Count, Math.Min(cbMaxTicket, pTicket.Length));
            bytes.CopyTo(0, pTicket, 0, length);
            pcbTicket = (uint)length;
            CallbackDispatcher.Post(new GetAuthSessionTicketResponse_t { m_hAuthTicket = handle, m_eResult = EResult.k_EResultOK });
            return handle;
        }

        public static void CancelAuthTicket(HAuthTicket hAuthTicket)
        {
        }
    }

    public static class SteamFriends
    {
        /// <summary>The handle of the one (blank) avatar image.</summary>
        internal const int AvatarImage = 1;

        public static string GetPersonaName() => string.IsNullOrEmpty(Environment.UserName) ? "Player" : Environment.UserName;

        public static int GetMediumFriendAvatar(CSteamID steamIDFriend) => AvatarImage;

        public static bool InviteUserToGame(CSteamID steamIDFriend, string pchConnectString) => true;

        public static void SetPlayedWith(CSteamID steamIDUserPlayedWith)
        {
        }
    }

    public static class SteamUtils
    {
        /// <summary>Spacewar, Valve's test app id; the game ships no steam_appid.txt.</summary>
        internal const uint AppID = 480;

        public static AppId_t GetAppID() => new AppId_t(AppID);

        public static bool IsSteamRunningOnSteamDeck() => false;

        /// <summary>The avatar is a blank (all zero) 64x64 RGBA image; fails for another handle or a smaller buffer.</summary>
        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
        {
            int size = 64 * 64 * 4;
            if (iImage != SteamFriends.AvatarImage || nDestBufferSize < size || pubDest.Length < size)
            {
                return false;
            }
            Array.Clear(pubDest, 0, size);
            return true;
        }
    }

    public static class SteamApps
    {
        private static readonly HashSet<uint> _ownedDlc = new HashSet<uint>();

        public static string GetCurrentGameLanguage() => "english";

        /// <summary>False unless a test marked the DLC owned with SetDlcOwnedForTest.</summary>
        public static bool BIsDlcInstalled(AppId_t appID) => _ownedDlc.Contains(appID.m_AppId);

        /// <summary>Stand-in only, for tests: marks a DLC owned or not.</summary>
        public static void SetDlcOwnedForTest(AppId_t appID, bool owned)
        {
            if (owned)
            {
                _ownedDlc.Add(appID.m_AppId);
            }
            else
            {
                _ownedDlc.Remove(appID.m_AppId);
            }
        }
    }

    /// <summary>
    /// Achievements and int stats, read from steam_stats.json at first use and written by StoreStats and SteamAPI.Shutdown.
    /// Any name can be set; the achievements known are the ones set or cleared so far. Global stats are the local values.
    /// </summary>
    public static class SteamUserStats
    {
        private static StatsFile _store;
        /// <summary>Achievements unlocked since the last StoreStats; each gets a UserAchievementStored_t when stored.</summary>
        private static readonly List<string> _unlockedSinceStore = new List<string>();

        private sealed class StatsFile
        {
            /// <summary>In the order they were first set (nothing is ever taken out).</summary>
            public Dictionary<string, bool> achievements = new Dictionary<string, bool>();
            public Dictionary<string, int> stats = new Dictionary<string, int>();
        }

        private static string FilePath => Path.Combine(UnityEngine.Application.persistentDataPath, "steam_stats.json");

        private static StatsFile Store
        {
            get
            {
                if (_store == null)
                {
                    _store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<StatsFile>(File.ReadAllText(FilePath)) : new StatsFile();
                    _unlockedSinceStore.Clear();
                }
                return _store;
            }
        }

        /// <summary>Forgets the values in memory, so the next use reads the file again.</summary>
        internal static void Reload() => _store = null;

        internal static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Store, Formatting.Indented));

        /// <summary>Queues UserStatsReceived_t for this app with k_EResultOK.</summary>
        public static bool RequestCurrentStats()
        {
            _ = Store;
            CallbackDispatcher.Post(new UserStatsReceived_t { m_nGameID = SteamUtils.AppID, m_eResult = EResult.k_EResultOK });
            return true;
        }

        /// <summary>Writes the file, then queues UserAchievementStored_t per achievement unlocked since the last store and UserStatsStored_t.</summary>
        public static bool StoreStats()
        {
            Save();
            foreach (var name in _unlockedSinceStore)
            {
                CallbackDispatcher.Post(new UserAchievementStored_t { m_nGameID = SteamUtils.AppID, m_rgchAchievementName = name });
            }
            _unlockedSinceStore.Clear();
            CallbackDispatcher.Post(new UserStatsStored_t { m_nGameID = SteamUtils.AppID, m_eResult = EResult.k_EResultOK });
            return true;
        }

        private static bool SetAchieved(string pchName, bool achieved)
        {
            if (string.IsNullOrEmpty(pchName))
            {
                return false;
            }
            Store.achievements.TryGetValue(pchName, out bool was);
            Store.achievements[pchName] = achieved;
            if (!achieved)
            {
                _unlockedSinceStore.Remove(pchName);
            }
            else if (!was)
            {
                _unlockedSinceStore.Add(pchName);
            }
            return true;
        }

        public static bool SetAchievement(string pchName) => SetAchieved(pchName, true);

        public static bool ClearAchievement(string pchName) => SetAchieved(pchName, false);

        /// <summary>False (and not achieved) for a name never set.</summary>
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            return pchName != null && Store.achievements.TryGetValue(pchName, out pbAchieved);
        }

        public static uint GetNumAchievements() => (uint)Store.achievements.Count;

        /// <summary>The names in the order they were first set; "" past the end.</summary>
        public static string GetAchievementName(uint iAchievement) =>
            iAchievement < Store.achievements.Count ? Store.achievements.Keys.ElementAt((int)iAchievement) : "";

        public static bool SetStat(string pchName, int nData)
        {
            if (string.IsNullOrEmpty(pchName))
            {
                return false;
            }
            Store.stats[pchName] = nData;
            return true;
        }

        /// <summary>False (and 0) for a stat never set.</summary>
        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            return pchName != null && Store.stats.TryGetValue(pchName, out pData);
        }

        /// <summary>Queues GlobalStatsReceived_t for this app with k_EResultOK.</summary>
        public static void RequestGlobalStats(int nHistoryDays)
        {
            CallbackDispatcher.Post(new GlobalStatsReceived_t { m_nGameID = SteamUtils.AppID, m_eResult = EResult.k_EResultOK });
        }

        /// <summary>The local value stands for the global one; false (and 0) for a stat never set.</summary>
        public static bool GetGlobalStat(string pchStatName, out long pData)
        {
            bool known = GetStat(pchStatName, out int value);
            pData = value;
            return known;
        }
    }
}
