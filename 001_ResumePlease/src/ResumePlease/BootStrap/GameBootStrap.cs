using UnityEngine;
using GardeRen;
using GardeRen.Core.Singletons;
using GardeRen.Localization;
using ResumePlease.Statistic;
using VallaLio;

namespace ResumePlease.BootStrap
{
    /// <summary>
    /// 启动：在第一个场景加载前创建MasterEntity、平台服务和各管理器，之后每帧驱动MasterEntity
    /// </summary>
    public class GameBootStrap : MonoBehaviour
    {
        /// <summary>
        /// Runs before the first scene's objects wake, so managers exist when scene scripts start.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Boot()
        {
            // Update and LateUpdate below use MasterEntity.Instance, so it is created before this
            // component exists.
            new MasterEntity();
            var bootStrap = new GameObject(nameof(GameBootStrap));
            // Kept across scene loads so the per-frame drive never stops.
            DontDestroyOnLoad(bootStrap);
            bootStrap.AddComponent<GameBootStrap>();
        }

        /// <summary>
        /// The order is forced by the managers: settings before saves (the save fix reads the endings),
        /// saves before input (saved key bindings) and the title panel, resources before the UI.
        /// </summary>
        private void Awake()
        {
            var steamService = gameObject.AddComponent<SteamService>();
            steamService.Initialize();

            SingletonEntity<GameConfigManager>.CreateInstance();
            SingletonEntity<GameManager>.CreateInstance();
            SingletonEntity<GameLocalizationManager>.CreateInstance();
            // Player data is loaded before the settings setup and before GameInputController,
            // whose DoAwake applies the saved key bindings.
            SingletonEntity<GameSaveManager>.Instance.LoadPlayerData();
            SingletonEntity<GameSettingManager>.Instance.Setup();

            // These reads are discarded on purpose: touching Instance here fixes the order in
            // which these behaviours are set up.
            _ = GameInputController.Instance;
            _ = GameAudioManager.Instance;
            _ = CursorManager.Instance;

            SingletonEntity<GameResourceManager>.CreateInstance();
            SingletonEntity<GameUIManager>.Instance.Setup();
            SingletonEntity<GameSceneManager>.Instance.Setup();
            SingletonEntity<GameDebugManager>.CreateInstance();
            SingletonEntity<GameStatisticManager>.CreateInstance();
        }

        private void Update()
        {
            MasterEntity.Instance.Update();
        }

        private void LateUpdate()
        {
            MasterEntity.Instance.LateUpdate();
        }

        private void OnApplicationQuit()
        {
            MasterEntity.Instance.OnApplicationQuit();
        }
    }
}
