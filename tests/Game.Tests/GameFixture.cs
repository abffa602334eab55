using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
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

    [CollectionDefinition("Game")]
    public sealed class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
