using System.Linq;
using ResumePlease.Interview.Configs;
using GardeRen.Core.Singletons;

namespace ResumePlease
{
    /// <summary>
    /// 游戏流程入口：全局配置、新游戏、读档，也是全局事件的发布处
    /// </summary>
    public class GameManager : SingletonEntity<GameManager>
    {
        public GameConfig setting;

        public static GameConfig Setting => Instance.setting;

        public GameModeEnum GameMode => SingletonEntity<GameSaveManager>.Instance.GameData.gameMode;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            setting = SingletonEntity<GameConfigManager>.Instance.GetConfigList<GameConfig>().First();
        }

        /// <summary>
        /// 开始新游戏：新的存档数据，保留等级时从通关最高等级开始
        /// </summary>
        public void NewGame(GameModeEnum mode, bool skipTutorial, bool keepLevel)
        {
            var gameData = SingletonEntity<GameSaveManager>.Instance.NewGameData();
            gameData.gameMode = mode;
            gameData.skipTutorial = skipTutorial;
            gameData.keepLevel = keepLevel;
            if (keepLevel)
            {
                gameData.level = SingletonEntity<GameSaveManager>.Instance.PlayerData.clearedMaxLevel;
            }
            EnterGame();
        }

        /// <summary>
        /// 读取存档并进入存档所在的位置
        /// </summary>
        public void LoadGame(string soltId)
        {
            SingletonEntity<GameSaveManager>.Instance.LoadGameData(soltId);
            EnterGame();
        }

        /// <summary>
        /// 存档被替换后重新读入玩家数据
        /// </summary>
        public void ReloadGame()
        {
            SingletonEntity<GameSaveManager>.Instance.LoadPlayerData();
        }

        /// <summary>
        /// The dorm has its own scene; a work day is played in the Game scene.
        /// </summary>
        private void EnterGame()
        {
            var state = SingletonEntity<GameSaveManager>.Instance.GameData.state;
            SingletonEntity<GameSceneManager>.Instance.LoadScene(state == SaveTimingState.Dorm ? "DormScene" : "Game");
        }
    }
}
