using GardeRen.Core.Singletons;
using ResumePlease;
using ResumePlease.Statistic;
using ResumePlease.UI.Start;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests in this collection share one GameFixture and never run in parallel, so game state left
    /// behind by one test carries into the next.
    /// </summary>
    [Collection("Game")]
    public class StartTests
    {
        private readonly GameFixture _game;

        public StartTests(GameFixture game) => _game = game;

        [Fact]
        public void BootReachesTitleWithStartGameRecorded()
        {
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            var top = SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as StartUIPanel;
            Assert.NotNull(top);
            Assert.True(top.Enable);
            Assert.False(top.continueBtn.interactable);
            Assert.False(top.load.interactable);
            Assert.True(top.start.interactable);
            // Exactly one StartGame record is expected after boot, so counting it twice during
            // startup fails here.
            Assert.Equal(1, SingletonEntity<GameSaveManager>.Instance.PlayerData.statisticData.statisticData[GameStatisticType.StartGame.ToString()]);
            // Every error the fixture captured since boot counts, not only errors from this test.
            Assert.Empty(_game.Errors);
        }
    }
}
