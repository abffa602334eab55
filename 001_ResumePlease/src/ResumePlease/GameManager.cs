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
            // First() throws InvalidOperationException when no enabled GameConfig asset exists.
            // With several, the pick depends on dictionary order.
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
        /// 读取存档并进入存档所在的位置；存档文件丢失或读不出时留在原处
        /// </summary>
        public void LoadGame(string soltId)
        {
            // null means nothing was loaded. The current game keeps running.
            if (SingletonEntity<GameSaveManager>.Instance.LoadGameData(soltId) == null)
            {
                UnityEngine.Debug.LogWarning("Save slot " + soltId + " could not be loaded");
                return;
            }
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
            var gameData = SingletonEntity<GameSaveManager>.Instance.GameData;
            // Triggers get this save's data before either scene is loaded.
            SingletonEntity<GardeRen.UTrigger.UTriggerManager>.Instance.Setup(gameData.uTriggerSaveData, SingletonEntity<GameConfigManager>.Instance.GetConfigList<GardeRen.UTrigger.UTriggerConfig>());
            if (gameData.state == SaveTimingState.Dorm)
            {
                SingletonEntity<GameSceneManager>.Instance.LoadScene("DormScene");
                return;
            }
            InterviewIn(GetDayLevelConfig());
        }

        public event System.Action<int> onBILevelChange;

        /// <summary>
        /// -1 is never returned by BILevel, so the first RefreshBILevel always notifies.
        /// </summary>
        private int _lastBILevel = -1;

        /// <summary>
        /// 当前BI所在的等级（GameConfig.bILevels中的序号，区间左闭右开）
        /// </summary>
        public int BILevel
        {
            get
            {
                float bi = SingletonEntity<GameSaveManager>.Instance.GameData.BI;
                // Ranges are [min, max). With [0,50) and [50,100), bi 100 gives 1 and bi -5 gives
                // 0. Any other miss with bi ≥ 0 gives the last level, which is -1 for an empty
                // list.
                int level = setting.bILevels.FindIndex(item => bi >= item.min && bi < item.max);
                return level < 0 ? (bi < 0 ? 0 : setting.bILevels.Count - 1) : level;
            }
        }

        /// <summary>
        /// BI变化后调用：等级变了就通知
        /// </summary>
        public void RefreshBILevel()
        {
            int level = BILevel;
            // Listeners hear only real level changes, not every BI change.
            if (level == _lastBILevel) return;
            _lastBILevel = level;
            onBILevelChange?.Invoke(level);
        }

        /// <summary>
        /// 进入一天的面试（在Game场景里）
        /// </summary>
        public void InterviewIn(LevelConfig config)
        {
            // 最后一个配置的故事日之后没有关卡了：这一轮走到结局
            if (config == null)
            {
                ToFinalEnd();
                return;
            }
            SingletonEntity<GameSceneManager>.Instance.LoadScene("Game", () =>
            {
                // The old InterviewManager is destroyed so that Instance creates a new one and
                // each day starts from fresh manager state.
                Interview.InterviewManager.DestroyInstance();
                Interview.InterviewManager.Instance.Setup(config);
            });
        }

        /// <summary>
        /// 存档当天的关卡
        /// </summary>
        public LevelConfig GetDayLevelConfig()
        {
            int day = SingletonEntity<GameSaveManager>.Instance.GameData.currentDay;
            // Returns null when no level is configured for the day, which InterviewIn treats as
            // the end of the story.
            return SingletonEntity<GameConfigManager>.Instance.levelList.Find(item => item.day == day);
        }

        /// <summary>
        /// 存下当前存档再回到标题界面
        /// </summary>
        public void ToMainMenu()
        {
            SingletonEntity<GameSaveManager>.Instance.CoverCurrentSolt();
            ToStart();
        }

        /// <summary>
        /// 故事日都过完了：考核评级最低（D）是失败结局（没有工作），否则转正
        /// </summary>
        public void ToFinalEnd()
        {
            var rating = SingletonEntity<GameSaveManager>.Instance.GameData.statistics.GetRating();
            // A null rating is not D, so it leads to Regular.
            ToFinalEnd(rating?.ratingLevel == Statistics.RatingLevel.D ? GameEndingEnum.NoJob : GameEndingEnum.Regular);
        }

        public void ToFinalEnd_JobHop()
        {
            ToFinalEnd(GameEndingEnum.JobHop);
        }

        /// <summary>
        /// 记下结局（不是失败结局就算通关，记下通关时的等级），再进结局配置的场景；没有配场景就回标题
        /// </summary>
        public void ToFinalEnd(GameEndingEnum ending)
        {
            var config = setting.GetEndSceneConfig(ending);
            var playerData = SingletonEntity<GameSaveManager>.Instance.PlayerData;
            // An ending with no config, or a failed one, is not a clear. clearedMaxLevel only ever
            // rises.
            if (config != null && !config.failed)
            {
                playerData.hasClearedGame = true;
                playerData.clearedMaxLevel = System.Math.Max(playerData.clearedMaxLevel, SingletonEntity<GameSaveManager>.Instance.GameData.level);
            }
            // The ending is recorded even when it has no scene and the game goes straight to the
            // title.
            SingletonEntity<Statistic.GameStatisticManager>.Instance.AddEndingData(ending);
            if (string.IsNullOrEmpty(config?.sceneName))
            {
                ToStart();
                return;
            }
            SingletonEntity<GameSceneManager>.Instance.LoadScene(config.sceneName, null, () =>
            {
                SingletonEntity<GameUIManager>.Instance.DisposeAllPanel();
                Interview.InterviewManager.DestroyInstance();
            });
        }

        /// <summary>
        /// 结束结局：还在放的结局对话就此结束，回到标题界面
        /// </summary>
        public void ToEndInterview()
        {
            // The ending dialog is stopped first so it does not keep running on the title screen.
            SingletonEntity<BrabeLio.DialogSystem.DialogSystemManager>.Instance.ForceEndDialog();
            ToStart();
        }

        /// <summary>
        /// 回到标题界面
        /// </summary>
        public void ToStart()
        {
            // The title is a panel in the Game scene. The manager and panels are cleared before
            // Start is pushed, so Start is the only panel.
            SingletonEntity<GameSceneManager>.Instance.LoadScene("Game", () =>
            {
                Interview.InterviewManager.DestroyInstance();
                SingletonEntity<GameUIManager>.Instance.DisposeAllPanel();
                SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Start);
            });
        }
    }
}
