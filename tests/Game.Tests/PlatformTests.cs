using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using BrabeLio.Configs;
using BrabeLio.DialogSystem;
using GardeRen.Core.Singletons;
using ResumePlease;
using ResumePlease.Statistic;
using Steamworks;
using UnityEngine;
using VallaLio;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class PlatformTests
    {
        /// <summary>
        /// Must match the logged message character for character, or the Remove below returns false
        /// and the test fails.
        /// </summary>
        private const string NotInitializedError = "[SteamAchievement]UnlockAchievement failed, User stats not initialized";

        private readonly GameFixture _game;

        public PlatformTests(GameFixture game) => _game = game;

        /// <summary>
        /// False both when the call fails, as for an unknown name, and when the achievement is
        /// known but not achieved.
        /// </summary>
        private static bool Achieved(string name) => SteamUserStats.GetAchievement(name, out bool achieved) && achieved;

        /// <summary>A restart of the achievement service and the Steam client, as SteamService does it at quit and start.</summary>
        private static void Restart()
        {
            // The service is torn down before the client shuts down and set up only after the
            // client is back, so it never runs against a stopped client.
            GameService.achievement.Destroy();
            SteamAPI.Shutdown();
            // Sits between shutdown and init so the restarted service reads the stored prefs,
            // including the completed-achievement cache.
            PlayerPrefs.Reload();
            SteamAPI.Init();
            GameService.achievement.Initialize();
        }

        private static void FramesUntil(Func<bool> done)
        {
            // At most 500 frames with a 2 ms sleep each, so roughly a second plus frame time; the
            // assert after the loop gives one final check.
            for (int i = 0; i < 500 && !done(); i++)
            {
                // The sleep gives worker threads time; results are only reported on a frame.
                Thread.Sleep(2);
                Player.Frame();
            }
            Assert.True(done());
        }

        [Fact]
        public void BootInitialisesSteamOnTheBootstrapObject()
        {
            var steam = GameObject.Find("GameBootStrap").GetComponent<SteamService>();
            Assert.NotNull(steam);
            Assert.True(GameService.initialized);
            Assert.True(SteamManager.Initialized);
            Assert.IsType<SteamService_Save>(GameService.saveService);
            Assert.IsType<SteamService_Achievement>(GameService.achievement);
            Assert.IsType<SteamService_DLC>(GameService.dlcService);
            Assert.IsType<SteamService_Stats>(GameService.statsService);
        }

        [Fact]
        public void DialogNodeUnlockIsStoredSurvivesRestartAndClearStaysCleared()
        {
            var so = ScriptableObject.CreateInstance<AchievementSo>();
            so.config.steamIdentifier = "TEST_PLATFORM_NODE";
            var node = ScriptableObject.CreateInstance<DialogSystemCompleteAchievementActionNode>();
            // The leading null must be skipped without stopping the unlock of the real entry.
            node.values = new List<AchievementSo> { null, so };

            node.DoAction();
            Player.Frame();
            Assert.True(Achieved("TEST_PLATFORM_NODE"));
            Assert.Contains("TEST_PLATFORM_NODE", File.ReadAllText(Path.Combine(Application.persistentDataPath, "steam_stats.json")));

            Restart();
            Player.Frame();
            Assert.True(Achieved("TEST_PLATFORM_NODE"));

            // A frame runs before the restart so the clear is stored; otherwise the restart could
            // bring the unlock back.
            GameService.achievement.ClearAchievement(so.config.GetAchievementBase());
            Player.Frame();
            Restart();
            Player.Frame();
            Assert.False(Achieved("TEST_PLATFORM_NODE"));
            Assert.DoesNotContain("TEST_PLATFORM_NODE", PlayerPrefs.GetString("SteamAchievement.CompletedCache"));
        }

        [Fact]
        public void UnlockBeforeStatsArriveIsCachedAndRetried()
        {
            var achievement = new AchievementBase { steamIdentifier = "TEST_PLATFORM_CACHED" };
            // Right after a restart the user stats have not arrived, so the unlock below is
            // refused and logged.
            Restart();

            Assert.False(GameService.achievement.UnlockAchievement(achievement));
            // Takes the expected error out of the collected errors; this fails if the error was
            // not logged.
            Assert.True(_game.Errors.Remove(NotInitializedError));
            Assert.False(Achieved("TEST_PLATFORM_CACHED"));
            // The first frame delivers the stats and the cached unlock is retried.
            Player.Frame();
            Assert.True(Achieved("TEST_PLATFORM_CACHED"));

            GameService.achievement.ClearAchievement(achievement);
        }

        [Fact]
        public void StatisticsGoToTheClientAndGlobalStatsAreRead()
        {
            var data = SingletonEntity<GameSaveManager>.Instance.PlayerData.statisticData.statisticData;
            string name = GameStatisticType.HighestScoreInUnlimitedMode.ToString();
            try
            {
                SingletonEntity<GameStatisticManager>.Instance.SetStatistic(GameStatisticType.HighestScoreInUnlimitedMode, 42, false);
                Assert.True(SteamUserStats.GetStat(name, out int stored));
                Assert.Equal(42, stored);

                var stats = (SteamService_Stats)GameService.statsService;
                stats.RequestGlobalStats();
                Player.Frame();
                Assert.True(stats.Initialized);
                stats.GetGlobalStat(name, out long global);
                // The global value equals the one local value of 42 set here.
                Assert.Equal(42, global);
            }
            finally
            {
                data.Remove(name);
            }
        }

        [Fact]
        public void DlcIsNotOwnedUnlessTheTestSetsIt()
        {
            // Nothing owns this id until the test sets it, and the finally block clears it again.
            var dlc = new DLCIdentifier { steamIdentifier = 4242 };
            Assert.False(GameService.dlcService.IsDLCInstalled(dlc));
            SteamApps.SetDlcOwnedForTest(new AppId_t(4242), true);
            try
            {
                Assert.True(GameService.dlcService.IsDLCInstalled(dlc));
            }
            finally
            {
                SteamApps.SetDlcOwnedForTest(new AppId_t(4242), false);
            }
        }

        [Fact]
        public void UserQueriesAndTicketsComeFromTheClient()
        {
            // The bootstrap object outlives the test, so handlers are removed in the finally
            // block.
            var steam = GameObject.Find("GameBootStrap").GetComponent<SteamService>();
            Assert.Equal(SteamUser.GetSteamID().m_SteamID, steam.GetLocalUserID());
            Assert.False(string.IsNullOrEmpty(steam.GetLocalUserName()));
            var avatar = steam.GetUserAvatar(steam.GetLocalUserID());
            Assert.Equal(64, avatar.width);
            Assert.Equal("en-US", steam.GetLanguageCode());

            string hex = null;
            bool? passed = null;
            Action<GameAuthTicket> onTicket = t => hex = t.GetHexTicket();
            Action<GameInternetConnectivityCheckResult> onCheck = r => passed = r.passed;
            steam.authSessionTicketResponse += onTicket;
            steam.internetConnectivityCheckResult += onCheck;
            try
            {
                steam.RequestAuthSessionTicket();
                // The ticket is reported on a later frame, never inside the request call.
                Assert.Null(hex);
                Player.Frame();
                // Upper-case hex in whole byte pairs.
                Assert.Matches("^([0-9A-F]{2})+$", hex);
                // The ticket begins with the user ID's bytes in BitConverter order, for example ID
                // 1 gives "0100000000000000" on a little-endian machine.
                Assert.StartsWith(BitConverter.ToString(BitConverter.GetBytes(steam.GetLocalUserID())).Replace("-", ""), hex);
                steam.CheckInternetConnectivity();
                // The connectivity result comes back within the call, with no frame in between.
                Assert.True(passed);
            }
            finally
            {
                steam.authSessionTicketResponse -= onTicket;
                steam.internetConnectivityCheckResult -= onCheck;
            }
        }

        [Fact]
        public void FileSaveRunsOnAWorkerAndReportsOnUpdate()
        {
            var save = GameService.saveService;
            byte[] data = Encoding.UTF8.GetBytes("platform");
            string saved = null, deleted = null;
            byte[] loaded = null;

            Assert.True(save.SaveGame("platform_test.sav", data, name => saved = name));
            Assert.True(save.busy);
            // While a save is in progress, further requests are refused.
            Assert.False(save.LoadGame("platform_test.sav"));
            FramesUntil(() => saved != null);
            Assert.False(save.busy);
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Save", "platform_test.sav")));

            // This callback is the only writer of loaded, so the later LoadReplay also reports
            // through it.
            Assert.True(save.LoadGame("platform_test.sav", (name, bytes) => loaded = bytes));
            FramesUntil(() => loaded != null);
            Assert.Equal(data, loaded);

            Assert.True(save.DeleteGame("platform_test.sav", name => deleted = name));
            FramesUntil(() => deleted != null);
            Assert.False(save.SaveExists("platform_test.sav"));

            Assert.True(save.SaveReplay("platform_test.rep", data));
            Assert.True(File.Exists(Path.Combine(save.GetBasePath(), "ReplayFiles", "platform_test.rep")));
            loaded = null;
            Assert.True(save.LoadReplay("platform_test.rep"));
            FramesUntil(() => loaded != null);
            Assert.Equal(data, loaded);
            Assert.True(save.DeleteReplay("platform_test.rep"));
        }

        [Fact]
        public void LoadOfAMissingFileReportsNoData()
        {
            var save = GameService.saveService;
            GameService_Save.ErrorCode code = GameService_Save.ErrorCode.None;
            GameService_Save.ErrorDelegate onError = (name, error) => code = error;
            save.error += onError;
            try
            {
                // A missing file still starts the request; the failure arrives through the error
                // event.
                Assert.True(save.LoadGame("platform_missing.sav"));
                // There is no load callback here, so the test waits for the service to go idle.
                FramesUntil(() => !save.busy);
                Assert.Equal(GameService_Save.ErrorCode.LoadNoData, code);
            }
            finally
            {
                save.error -= onError;
            }
        }
    }
}
