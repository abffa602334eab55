using System;
using System.IO;
using System.Linq;
using GardeRen.Core.Singletons;
using GardeRen.Save;
using ResumePlease;
using ResumePlease.UI;
using ResumePlease.UI.Start;
using ResumePlease.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.UiDriver;

namespace Game.Tests
{
    /// <summary>Slots, the Load and A02 save panels, demo-save migration, CG and exit; each test leaves no save behind.</summary>
    [Collection("Game")]
    public class SaveTests : IDisposable
    {
        /// <summary>
        /// Player data captured before the test, written back in Dispose.
        /// </summary>
        private readonly byte[] _playerData;

        public SaveTests(GameFixture game)
        {
            _playerData = GameSaveHelper.JsonSerializeObject(Save.PlayerData);
        }

        private static GameSaveManager Save => SingletonEntity<GameSaveManager>.Instance;
        private static GameUIManager Ui => SingletonEntity<GameUIManager>.Instance;
        private static string SaveDir => Path.Combine(Application.persistentDataPath, "Save");
        /// <summary>
        /// A sibling of the game's data folder named productName + "Demo", for example ".../Game"
        /// gives ".../GameDemo/Save".
        /// </summary>
        private static string DemoDir => Path.Combine(Directory.GetParent(Application.persistentDataPath).FullName, Application.productName + "Demo", "Save");
        /// <summary>
        /// Only slot files; pd.sav is not counted.
        /// </summary>
        private static string[] GameFiles => Directory.GetFiles(SaveDir, "game_*.sav");

        private static SoltHeadDataBinder[] Rows(Transform content)
        {
            // One frame lets the list rebuild before its rows are read.
            Player.Frame();
            return content.GetComponentsInChildren<SoltHeadDataBinder>();
        }

        /// <summary>Demo slots: a header for each id, a game file with that version code where it is above 0.</summary>
        private static void MakeDemo(params (string id, int versionCode)[] slots)
        {
            // Each call starts from an empty demo folder, so earlier calls in the same test leave
            // nothing behind.
            if (Directory.Exists(DemoDir)) Directory.Delete(DemoDir, true);
            Directory.CreateDirectory(DemoDir);
            var pd = new PlayerData();
            foreach (var (id, versionCode) in slots)
            {
                pd.soltHeadDatas.Add(new SoltHeadData { id = id });
                // A version code of 0 gives a header with no game file.
                if (versionCode > 0)
                {
                    File.WriteAllBytes(Path.Combine(DemoDir, $"game_{id}.sav"), GameSaveHelper.JsonSerializeObject(new GameData { id = id, versionCode = versionCode }));
                }
            }
            File.WriteAllBytes(Path.Combine(DemoDir, "pd.sav"), GameSaveHelper.JsonSerializeObject(pd));
        }

        private static StartUIPanel RestartTitle()
        {
            Ui.DisposeAllPanel();
            return (StartUIPanel)Ui.PushPanel(UIPanelEnum.Start);
        }

        public void Dispose()
        {
            if (Directory.Exists(DemoDir)) Directory.Delete(DemoDir, true);
            if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
            Directory.CreateDirectory(SaveDir);
            File.WriteAllBytes(Path.Combine(SaveDir, "pd.sav"), _playerData);
            // The snapshot must be loaded back into memory before the Save folder is deleted, so
            // no file is left on disk.
            Save.LoadPlayerData();
            Directory.Delete(SaveDir, true);
            Save.NewGameData();
            RestartTitle();
        }

        [Fact]
        public void A02SavePanelSavesNewAndChosenSlotsNewestFirst()
        {
            var panel = (A02SaveUIPanel)Ui.PushPanel(UIPanelEnum.A02SavePanel);
            panel.newSoltButton.onClick.Invoke();
            panel.newSoltButton.onClick.Invoke();
            var heads = Save.PlayerData.soltHeadDatas;
            // Rows follow the header list, newest first.
            Assert.Equal(heads.Select(h => h.id), Rows(panel.content).Select(r => r.Data.id));
            Assert.Equal(2, GameFiles.Length);
            Assert.True(heads[0].date >= heads[1].date);

            string older = heads[1].id;
            Rows(panel.content)[1].button.onClick.Invoke();
            // Saving over the older slot moves it to the front.
            Assert.Equal(older, heads[0].id);
            Assert.False(heads[0].ShowAutoSaveText);
            // Overwriting a slot adds no file.
            Assert.Equal(2, GameFiles.Length);

            Save.CoverCurrentSolt();
            Assert.True(Save.GetSoltHeadData(Save.GameData.id).ShowAutoSaveText);
            panel.closeButton.onClick.Invoke();
            Assert.IsType<StartUIPanel>(Top);
        }

        [Fact]
        public void LoadListShowsSlotsDeletesOneAndGoesBack()
        {
            var first = Save.SaveNewSolt();
            Save.GameData.money = 30;
            var second = Save.SaveNewSolt(SoltType.KeyNode);
            var start = (StartUIPanel)Top;
            start.load.onClick.Invoke();

            var load = (LoadUIPanel)Top;
            var rows = Rows(load.content);
            Assert.Equal(new[] { second.id, first.id }, rows.Select(r => r.Data.id));
            Assert.Equal("Money: 30", rows[0].moneyText.text);
            Assert.Equal(GameSettingManager.Instance.currentDateFormat.FormatDate(Save.PlayerData.soltHeadDatas[0].date), rows[0].dateText.text);
            // Only the KeyNode save shows the autosave mark.
            Assert.True(rows[0].autoSaveMark.activeSelf);
            Assert.False(rows[1].autoSaveMark.activeSelf);

            rows[0].deleteButton.onClick.Invoke();
            Assert.Equal(first.id, Assert.Single(Rows(load.content)).Data.id);
            Assert.Single(GameFiles);
            Assert.False(LoadingPanel.Instance.Enable);

            load.backButton.onClick.Invoke();
            Assert.Same(start, Top);
            Assert.True(start.continueBtn.interactable);
            Assert.True(start.load.interactable);
        }

        [Fact]
        public void ContinueLoadsNewestSlotAndStaysWhenItsFileIsMissing()
        {
            var older = Save.SaveNewSolt();
            Save.GameData.money = 30;
            var newest = Save.SaveNewSolt();
            // GameData is replaced, so Continue must read the slot back from its file.
            Save.NewGameData();
            string loaded = null;
            Action<Scene, LoadSceneMode> onLoaded = (scene, mode) => loaded = scene.name;
            SceneManager.sceneLoaded += onLoaded;
            try
            {
                ((StartUIPanel)Top).continueBtn.onClick.Invoke();
                // The scene load completes over later frames.
                Player.RunSeconds(1);
            }
            finally
            {
                SceneManager.sceneLoaded -= onLoaded;
            }
            Assert.Equal(newest.id, Save.GameData.id);
            Assert.Equal(30, Save.GameData.money);
            Assert.Equal("Game", loaded);

            File.Delete(Path.Combine(SaveDir, $"game_{older.id}.sav"));
            GameManager.Instance.LoadGame(older.id);
            // With the file missing, no game data is loaded and the loading panel stays hidden.
            Assert.Null(Save.GameData);
            Assert.False(LoadingPanel.Instance.Enable);
        }

        [Fact]
        public void TitleOffersDemoSavesThenForgetsOrMigratesThem()
        {
            MakeDemo(("old", 1), ("new", 2));
            var menu = RestartTitle().migrateDemoSavesMenu;
            Assert.True(menu.gameObject.activeSelf);
            menu.transform.Find("cancelButton").GetComponent<Button>().onClick.Invoke();
            // Cancelling is remembered: the offer does not come back on the next title screen.
            Assert.False(Save.CanMigrateDemoSaves());
            Assert.False(RestartTitle().migrateDemoSavesMenu.gameObject.activeSelf);

            // With pd.sav gone, the next title screen offers migration again.
            File.Delete(Path.Combine(SaveDir, "pd.sav"));
            File.WriteAllText(Path.Combine(SaveDir, "notes.txt"), "kept");
            var start = RestartTitle();
            start.migrateDemoSavesMenu.transform.Find("confirmButton").GetComponent<Button>().onClick.Invoke();
            // Existing files are moved into Save/back rather than deleted.
            Assert.True(File.Exists(Path.Combine(SaveDir, "back", "notes.txt")));
            // Only the version 2 slot is migrated; the version 1 slot is dropped.
            Assert.Equal(new[] { Path.Combine(SaveDir, "game_new.sav") }, GameFiles);
            Assert.Equal("new", Assert.Single(Save.PlayerData.soltHeadDatas).id);
            Assert.True(start.continueBtn.interactable);
        }

        [Fact]
        public void DemoSavesAreRefusedWhenOldUnreadableOrMissingAGameFile()
        {
            MakeDemo(("old", 1));
            // A demo holding only version 1 slots is refused.
            Assert.False(Save.CanMigrateDemoSaves());
            MakeDemo(("new", 2), ("gone", 0));
            // A header without its game file makes the whole demo refused.
            Assert.False(Save.CanMigrateDemoSaves());
            MakeDemo(("new", 2));
            File.WriteAllText(Path.Combine(DemoDir, "pd.sav"), "{not json");
            Assert.False(Save.CanMigrateDemoSaves());
            // Migrating a demo that cannot be migrated throws rather than doing part of the work.
            Assert.Throws<InvalidOperationException>(() => Save.MigrateDemoSaves());
        }

        [Fact]
        public void CgPanelClosesAndExitAsksToQuit()
        {
            var start = (StartUIPanel)Top;
            start.cGButton.onClick.Invoke();
            var cg = Assert.IsType<GameDefaultUIPanel>(Top);
            cg.GetComponentInChildren<ClosePanelUIComponent>().button.onClick.Invoke();
            Assert.Same(start, Top);

            bool asked = false;
            Func<bool> veto = () =>
            {
                asked = true;
                // Returning false vetoes the quit, so the test run keeps going; asked shows the
                // quit was requested.
                return false;
            };
            Application.wantsToQuit += veto;
            try
            {
                start.exit.onClick.Invoke();
            }
            finally
            {
                Application.wantsToQuit -= veto;
            }
            Assert.True(asked);
        }
    }
}
