/*
 * Keeps the player's profile in pd.sav and each save slot in its own game_{id}.sav file, with the
 * profile listing a SoltHeadData header per slot. The live session is held in gameData.
 * SaveNewSolt and CoverSolt snapshot it through a JSON round trip, so the saved object is a
 * separate copy. Both then pass it to Save, which updates the matching header, writes the slot
 * file, sorts the headers newest first and rewrites the profile. LoadPlayerData and LoadGameData
 * replace the in-memory state from disk. CanMigrateDemoSaves and MigrateDemoSaves copy slots from
 * a sibling Demo save folder into an empty Save folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using ResumePlease.Interview.Configs;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.Save;
using GardeRen.Utils;

namespace ResumePlease
{
    public class GameSaveManager : SingletonEntity<GameSaveManager>
    {
        private const int SOLTCOUNT = 3;
        /// <summary>
        /// Save stamps this on every written GameData. Migration only accepts files whose
        /// versionCode is above 1.
        /// </summary>
        private const int CURRENT_VERSION_CODE = 2;
        private const string PLAYERDATA_SAVEPATH = "pd.sav";
        /// <summary>
        /// The id fills the placeholder, so id "abc" gives "game_abc.sav". MigrateDemoSaves gets
        /// the id back by stripping "game_" and the extension.
        /// </summary>
        private const string GAMESAVE_SAVEPATH = "game_{0}.sav";
        private const string GAME_SAVE_SEARCH_PATTERN = "game_*.sav";
        private const string SAVE_FOLDER_NAME = "Save";
        private const string DEMO_APP_SUFFIX = "Demo";

        /// <summary>
        /// Owns the slot header list. LoadPlayerData and MigrateDemoSaves replace the whole object,
        /// so callers should read it again through PlayerData afterwards.
        /// </summary>
        private PlayerData playerData = new();

        public PlayerData PlayerData => playerData;

        /// <summary>
        /// The live session that SaveNewSolt and CoverSolt copy from. LoadGameData and NewGameData
        /// replace it.
        /// </summary>
        private GameData gameData = new();

        public GameData GameData => gameData;

        private int currentSolt;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
        }

        /// <summary>
        /// The fresh Guid means this never overwrites an existing slot. The live gameData keeps its
        /// own id, so a later CoverCurrentSolt writes to that id, not to the slot made here. Saved
        /// as a manual save (auto false).
        /// </summary>
        public GameData SaveNewSolt(SoltType soltType = SoltType.Normal)
        {
            var newData = JsonConvert.DeserializeObject<GameData>(JsonConvert.SerializeObject(gameData));
            newData.id = Guid.NewGuid().ToString();
            newData.version = Application.version;
            newData.versionCode = CURRENT_VERSION_CODE;
            newData.soltType = soltType;
            Save(newData, false);
            return newData;
        }

        /// <summary>
        /// Overwrites the slot whose id is the live gameData id and flags its header as an auto
        /// save.
        /// </summary>
        public GameData CoverCurrentSolt()
        {
            return CoverSolt(gameData.id, true);
        }

        /// <summary>
        /// The copy keeps the live data's version and soltType but takes the given id, so the live
        /// game's content replaces slot id. If no header has that id yet, Save creates one.
        /// </summary>
        public GameData CoverSolt(string id, bool auto)
        {
            var soltHead = GetSoltHeadData(id);

            var newData = JsonConvert.DeserializeObject<GameData>(JsonConvert.SerializeObject(gameData));
            newData.id = id;
            newData.versionCode = CURRENT_VERSION_CODE;
            Save(newData, auto);

            return newData;
        }

        /// <summary>
        /// Removes the header if one exists but asks for the file to be deleted either way, then
        /// sorts and persists the profile. An unknown id just rewrites pd.sav.
        /// </summary>
        public void DeleteSolt(string id)
        {
            var soltHead = playerData.soltHeadDatas.Find(item => item.id == id);
            if (soltHead != null)
            {
                playerData.soltHeadDatas.Remove(soltHead);
            }

            GameSaveHelper.DeleteFile(string.Format(GAMESAVE_SAVEPATH, id));
            playerData.soltHeadDatas.Sort((x, y) => y.date.CompareTo(x.date));

            SavePlayerData();
        }

        /// <summary>
        /// Upserts the header keyed by data.id, so repeated saves to one id keep a single entry.
        /// The header is filled before the file is written, and the profile is saved last so it
        /// lists the new slot.
        /// </summary>
        private void Save(GameData data, bool auto)
        {
            // A null or id-less data writes only the player data: no header and no game file.
            if (data == null || string.IsNullOrEmpty(data.id))
            {
                SavePlayerData();
                return;
            }

            // Set here as well, so every path through Save stamps the current code.
            data.versionCode = CURRENT_VERSION_CODE;

            var soltHead = playerData.soltHeadDatas.Find(item => item.id == data.id);
            if (soltHead == null)
            {
                soltHead = new SoltHeadData()
                {
                    id = data.id,
                };
                playerData.soltHeadDatas.Add(soltHead);
            }

            soltHead.version = 0;
            soltHead.isAutoSave = auto;
            soltHead.soltType = data.soltType;
            // Local time; it drives the newest-first ordering below.
            soltHead.date = DateTime.Now;
            soltHead.money = data.money;
            soltHead.day = data.currentDay;
            soltHead.state = data.state;
            soltHead.mentalValue = data.BI;

            GameSaveHelper.SaveFile(data, string.Format(GAMESAVE_SAVEPATH, data.id));

            // Comparing y to x sorts descending, so the latest save is at index 0.
            playerData.soltHeadDatas.Sort((x, y) => y.date.CompareTo(x.date));

            SavePlayerData();
        }

        /// <summary>
        /// Returns the first header with that id, or null when there is none.
        /// </summary>
        public SoltHeadData GetSoltHeadData(string id)
        {
            return playerData.soltHeadDatas.Find(item => item.id == id);
        }

        /// <summary>
        /// Writes the whole profile, including the header list, to pd.sav.
        /// </summary>
        public void SavePlayerData()
        {
            GameSaveHelper.SaveFile(playerData, PLAYERDATA_SAVEPATH);
        }

        /// <summary>
        /// Returns true only when all of these hold: the current Save folder has neither pd.sav nor
        /// any game_*.sav; the demo folder has pd.sav and at least one game file; every demo header
        /// has an id and a matching file; every demo game file parses to non-null; and at least one
        /// has versionCode above 1. The listed IO, access, JSON and cryptographic exceptions yield
        /// false, and any other exception propagates.
        /// </summary>
        public bool CanMigrateDemoSaves()
        {
            string currentSavePath = GetCurrentSavePath();
            string demoSavePath = GetDemoSavePath();

            try
            {
                // Directory.Exists is checked first, so a missing Save folder counts as empty
                // instead of throwing from EnumerateFiles.
                bool currentHasData = File.Exists(Path.Combine(currentSavePath, PLAYERDATA_SAVEPATH))
                    || (Directory.Exists(currentSavePath) && Directory.EnumerateFiles(currentSavePath, GAME_SAVE_SEARCH_PATTERN).Any());
                if (currentHasData)
                {
                    return false;
                }

                string demoPlayerDataPath = Path.Combine(demoSavePath, PLAYERDATA_SAVEPATH);
                if (!File.Exists(demoPlayerDataPath))
                {
                    return false;
                }

                string[] demoGameSavePaths = Directory.GetFiles(demoSavePath, GAME_SAVE_SEARCH_PATTERN);
                if (demoGameSavePaths.Length == 0)
                {
                    return false;
                }

                var demoPlayerData = GameSaveHelper.JsonDeserializeObject<PlayerData>(File.ReadAllBytes(demoPlayerDataPath));
                if (demoPlayerData?.soltHeadDatas == null || demoPlayerData.soltHeadDatas.Count == 0)
                {
                    return false;
                }

                // Each header must have its file. Game files with no header are allowed and are
                // not checked here.
                foreach (var slot in demoPlayerData.soltHeadDatas)
                {
                    if (slot == null || string.IsNullOrEmpty(slot.id)
                        || !File.Exists(Path.Combine(demoSavePath, string.Format(GAMESAVE_SAVEPATH, slot.id))))
                    {
                        return false;
                    }
                }

                // Older files (versionCode 1 or less) are still parsed but don't count. For
                // example, files with codes 1 and 2 pass, while only code-1 files fail.
                bool foundNewVersionSlot = false;
                foreach (string demoGameSavePath in demoGameSavePaths)
                {
                    var demoGameData = GameSaveHelper.JsonDeserializeObject<GameData>(File.ReadAllBytes(demoGameSavePath));
                    if (demoGameData == null)
                    {
                        return false;
                    }

                    if (demoGameData.versionCode > 1)
                    {
                        foundNewVersionSlot = true;
                    }
                }

                return foundNewVersionSlot;
            }
            catch (Exception ex) when (ex is IOException
                                       || ex is UnauthorizedAccessException
                                       || ex is JsonException
                                       || ex is System.Security.Cryptography.CryptographicException)
            {
                return false;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException unless CanMigrateDemoSaves passes. Otherwise it moves
        /// any leftover entries in Save into Save/back, copies the qualifying demo slot files, and
        /// writes and adopts a trimmed copy of the demo profile.
        /// </summary>
        public void MigrateDemoSaves()
        {
            if (!CanMigrateDemoSaves())
            {
                throw new InvalidOperationException("Demo 存档不可迁移，或正式版已存在存档。");
            }

            string currentSavePath = GetCurrentSavePath();
            string demoSavePath = GetDemoSavePath();

            Directory.CreateDirectory(currentSavePath);

            string currentBackupPath = Path.Combine(currentSavePath, "back");
            // GetFileSystemEntries returns full paths, which is why each entry is compared with
            // the full back path, ignoring case, so the backup folder is never moved into itself.
            // A name already present in back makes the move throw.
            foreach (string entryPath in Directory.GetFileSystemEntries(currentSavePath))
            {
                if (string.Equals(entryPath, currentBackupPath, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // Only reached when there is something to move. Creating a folder that already
                // exists has no effect.
                Directory.CreateDirectory(currentBackupPath);

                string targetPath = Path.Combine(currentBackupPath, Path.GetFileName(entryPath));
                if (Directory.Exists(entryPath))
                {
                    Directory.Move(entryPath, targetPath);
                }
                else
                {
                    File.Move(entryPath, targetPath);
                }
            }

            var demoPlayerData = GameSaveHelper.JsonDeserializeObject<PlayerData>(
                File.ReadAllBytes(Path.Combine(demoSavePath, PLAYERDATA_SAVEPATH)));
            var migratedSlotIds = new HashSet<string>();

            foreach (string demoGameSavePath in Directory.GetFiles(demoSavePath, GAME_SAVE_SEARCH_PATTERN))
            {
                var demoGameData = GameSaveHelper.JsonDeserializeObject<GameData>(File.ReadAllBytes(demoGameSavePath));
                // Same threshold as the check: files with versionCode 1 or less stay behind.
                if (demoGameData.versionCode <= 1)
                {
                    continue;
                }

                string fileName = Path.GetFileName(demoGameSavePath);
                string targetGameSavePath = Path.Combine(currentSavePath, fileName);
                // Without the overwrite flag File.Copy throws if the target exists. The check
                // above requires that no game_*.sav be present.
                File.Copy(demoGameSavePath, targetGameSavePath);
                // "game_abc.sav" becomes "game_abc" and then "abc", the header id.
                migratedSlotIds.Add(Path.GetFileNameWithoutExtension(demoGameSavePath).Substring("game_".Length));
            }
            // Drops headers whose slot was not copied, such as those pointing to version-1 files,
            // so every kept header has its file.
            demoPlayerData.soltHeadDatas.RemoveAll(slot => !migratedSlotIds.Contains(slot.id));

            File.WriteAllBytes(
                Path.Combine(currentSavePath, PLAYERDATA_SAVEPATH),
                GameSaveHelper.JsonSerializeObject(demoPlayerData));

            // Adopts the migrated profile in memory so PlayerData matches what was just written.
            playerData = demoPlayerData;
        }

        private static string GetCurrentSavePath()
        {
            return Path.Combine(ApplicationHelper.persistentDataPath, SAVE_FOLDER_NAME);
        }

        private static string GetDemoSavePath()
        {
            // Goes up one level from persistentDataPath and into the product name plus Demo. For
            // example, /p/Studio/Game becomes /p/Studio/GameDemo/Save.
            string productsPath = new DirectoryInfo(ApplicationHelper.persistentDataPath).Parent!.FullName;
            return Path.Combine(productsPath, Application.productName + DEMO_APP_SUFFIX, SAVE_FOLDER_NAME);
        }

        /// <summary>
        /// A missing profile becomes an empty PlayerData and is not written. A loaded profile not
        /// yet marked cleared gets hasClearedGame and clearedMaxLevel worked out again from its
        /// recorded endings and slot files.
        /// </summary>
        public void LoadPlayerData()
        {
            playerData = GameSaveHelper.LoadFile<PlayerData>(PLAYERDATA_SAVEPATH);
            if (playerData == null)
            {
                playerData = new PlayerData();
                return;
            }
            if (!playerData.hasClearedGame)
            {
                //兼容1.0.7的老档
                var gameEndingEnums = GameManager.Setting.endSceneConfigs.Where(item => !item.failed).Select(item => item.ending).ToList();
                if (playerData.statisticData.endingData != null && playerData.statisticData.endingData.Keys.Any(item => gameEndingEnums.Contains(item)))
                {
                    playerData.hasClearedGame = true;
                    // Starts at 1, so a profile with no slots still records level 1. For slots at
                    // levels 3 and 5 plus one unreadable file, the result is max(1, 3, 5, 0) = 5.
                    int clearedLevel = 1;
                    foreach (var slot in playerData.soltHeadDatas)
                    {
                        // Read without replacing the live gameData; a missing or unreadable file
                        // counts as no level.
                        var game = GameSaveHelper.LoadFile<GameData>(string.Format(GAMESAVE_SAVEPATH, slot.id));
                        var level = game?.level ?? 0;
                        clearedLevel = Math.Max(clearedLevel, level);
                    }
                    playerData.clearedMaxLevel = clearedLevel;
                    // Persisted at once, so the derivation runs only the first time; after that
                    // hasClearedGame is already true.
                    SavePlayerData();
                    Debug.Log("[1.0.9] 修正玩家数据：之前已经通关过了，修正一下数据,最大等级:" + clearedLevel);
                }
            }
        }

        /// <summary>
        /// Replaces the live gameData with the file's contents; later SaveNewSolt and CoverSolt
        /// copy from it.
        /// </summary>
        public GameData LoadGameData(string id)
        {
            gameData = GameSaveHelper.LoadFile<GameData>(string.Format(GAMESAVE_SAVEPATH, id));
            return gameData;
        }

        /// <summary>
        /// Starts a fresh session at level 1 with a new id. Nothing is written until a save method
        /// is called.
        /// </summary>
        public GameData NewGameData()
        {
            gameData = new GameData();
            gameData.id = Guid.NewGuid().ToString();
            gameData.version = Application.version;
            gameData.versionCode = CURRENT_VERSION_CODE;
            gameData.level = 1;
            return gameData;
        }
    }
}
