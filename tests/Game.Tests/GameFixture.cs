using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GardeRen.Core.Singletons;
using ResumePlease;
using ResumePlease.Interview.Level;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// One game per test run, started as the host starts it, with its own data folder; MasterEntity exists once per process.
    /// </summary>
    public sealed class GameFixture
    {
        public readonly List<string> Errors = new List<string>();

        public GameFixture()
        {
            // Nested, so the demo-save folder beside it (<parent>/GameDemo) is this run's own.
            var dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"), "Game");
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
            Application.logMessageReceived += (condition, stackTrace, type) =>
            {
                if (type == LogType.Exception || type == LogType.Error) Errors.Add(condition);
            };
            Player.Boot(typeof(ResumePlease.BootStrap.GameBootStrap).Assembly);
            Player.RunSeconds(20);
        }
    }

    /// <summary>The player's side of the tests: the topmost panel's objects, clicks and keys (each followed by a frame), a working day.</summary>
    public static class UiDriver
    {
        public static GameUIPanelBhv Top => SingletonEntity<GameUIManager>.Instance.GetTopmostPanel();

        /// <summary>The last object under the topmost panel whose path ends with the given path; active ones only unless inactive is set.</summary>
        public static GameObject Find(string path, bool inactive = false) =>
            Top.GetComponentsInChildren<Transform>(inactive).Select(t => t.gameObject).Last(go => Player.PathOf(go).EndsWith("/" + path));

        public static void Click(string path) => Click(Find(path));

        public static void Click(GameObject go)
        {
            PointerSimulator.Click(go);
            Player.Frame();
        }

        public static void Press(KeyCode key)
        {
            Input.Press(key);
            Player.Frame();
        }

        /// <summary>A new game in the mode (entering day 1), on the given day, clocked in.</summary>
        public static void StartDay(int day = 1, GameModeEnum mode = GameModeEnum.Normal)
        {
            var game = SingletonEntity<GameManager>.Instance;
            game.NewGame(mode, true, false);
            if (day != 1)
            {
                SingletonEntity<GameSaveManager>.Instance.GameData.currentDay = day;
                game.InterviewIn(game.GetDayLevelConfig());
            }
            ClockIn();
        }

        /// <summary>Once the day is entered: clocks in, and the first applicant is in.</summary>
        public static void ClockIn()
        {
            Player.RunSeconds(2);
            Click("EndToggle/button");
            Player.RunSeconds(4);
        }

        /// <summary>Hire or reject, let the lines play, call the next applicant.</summary>
        public static InterviewRecord Decide(bool hire)
        {
            var record = LevelManager.Instance.currentInterviewRecord;
            Click(hire ? "hireButton" : "rejectButton");
            Player.RunSeconds(8);
            Click("nextButton");
            Player.RunSeconds(4);
            return record;
        }
    }

    [CollectionDefinition("Game")]
    public sealed class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
