using System;
using System.Collections.Generic;
using System.Linq;
using BrabeLio.DialogSystem;
using GardeRen.Core.Singletons;
using ResumePlease;
using ResumePlease.Interview;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.UiDriver;

namespace Game.Tests
{
    /// <summary>
    /// Endings: where a run ends, the ending scenes, and what clearing the game unlocks. Each test puts the player data
    /// (cleared flag, level, endings) back.
    /// </summary>
    [Collection("Game")]
    public class EndingTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the field initializers below take a fresh
        /// snapshot before every test.
        /// </summary>
        private static GameManager Game => SingletonEntity<GameManager>.Instance;
        private static GameSaveManager Save => SingletonEntity<GameSaveManager>.Instance;
        private static PlayerData Saved => Save.PlayerData;
        private static Dictionary<GameEndingEnum, int> Endings => Saved.statisticData.endingData;

        /// <summary>
        /// These values are read once, at construction and before the test body runs, and Dispose
        /// writes them back.
        /// </summary>
        private readonly bool _cleared = Saved.hasClearedGame;
        private readonly int _level = Saved.clearedMaxLevel;
        /// <summary>
        /// The copy constructor makes a separate dictionary, so clearing Endings during a test
        /// leaves this snapshot intact.
        /// </summary>
        private readonly Dictionary<GameEndingEnum, int> _endings = new Dictionary<GameEndingEnum, int>(Endings);

        public void Dispose()
        {
            // Any ending or story dialog still running must end before the title loads, or it
            // would carry into the next test.
            SingletonEntity<DialogSystemManager>.Instance.ForceEndDialog();
            Time.timeScale = 1;
            PausedMenuScript.GameIsPaused = false;
            Saved.hasClearedGame = _cleared;
            Saved.clearedMaxLevel = _level;
            // Clearing before refilling also drops the endings a test added that were not in the
            // snapshot.
            Endings.Clear();
            foreach (var item in _endings) Endings[item.Key] = item.Value;
            // The restored values are written out so that a later LoadPlayerData reads them and
            // not this test's changes.
            Save.SavePlayerData();
            Game.ToStart();
            Player.RunSeconds(2);
            Save.NewGameData();
        }

        /// <summary>The object of the scenes and panels whose path ends with the given path.</summary>
        private static GameObject Find(string path) =>
            Player.RootObjects().SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject).First(go => ("/" + Player.PathOf(go)).EndsWith("/" + path));

        private static string Text(string path) => Find(path).GetComponent<TMP_Text>().text;

        private static void Click(string path, float seconds = 0.5f)
        {
            PointerSimulator.Click(Find(path));
            Player.RunSeconds(seconds);
        }

        private static void Key(KeyCode key)
        {
            Input.Press(key);
            Player.RunSeconds(0.5f);
        }

        private static string Scene => SceneManager.GetActiveScene().name;

        /// <summary>A slot past its last story day (the dorm has just ended day 3), with the assessment as given.</summary>
        private static void EndStoryDays(int accurate)
        {
            // On its second call within a test this runs from inside an ending scene, whose dialog
            // has to end first.
            SingletonEntity<DialogSystemManager>.Instance.ForceEndDialog();
            var data = Save.NewGameData();
            data.level = 3;
            data.currentDay = 4;
            // Four interviews on record. An accurate count of 1 is 25% and a D, while 3 is 75% and
            // clears the game.
            data.statistics = new Statistics { totalInterviewCount = 4, totalAccurateInterviewCount = accurate };
            Game.InterviewIn(Game.GetDayLevelConfig());
            Player.RunSeconds(2);
        }

        [Fact]
        public void TheRunEndsAfterTheLastStoryDayAndOnlyAnEndingThatIsNotFailedClearsTheGame()
        {
            // Starting from an uncleared state with no endings lets the counts below be exactly 1
            // and shows that clearing the game sets the flag.
            Saved.hasClearedGame = false;
            Saved.clearedMaxLevel = 1;
            Endings.Clear();

            // An ending with no scene configured is counted and goes back to the title.
            Game.ToFinalEnd(GameEndingEnum.None);
            Player.RunSeconds(2);
            Assert.Equal(UIPanelEnum.Start, Top.PanelType);
            Assert.Equal(1, Endings[GameEndingEnum.None]);

            // An assessment rated D: fired, a failed ending.
            EndStoryDays(1);
            Assert.Equal("Ending_NoJob", Scene);
            Assert.Equal(1, Endings[GameEndingEnum.NoJob]);
            Assert.False(Saved.hasClearedGame);

            EndStoryDays(3);
            Assert.Equal("Ending_Regular", Scene);
            Assert.True(Saved.hasClearedGame);
            // The cleared level is taken from the slot's level, which is 3 here.
            Assert.Equal(3, Saved.clearedMaxLevel);
            // Reloading shows that the cleared flag was saved and not only set in memory.
            Save.LoadPlayerData();
            Assert.True(Saved.hasClearedGame);
        }

        [Fact]
        public void JobHopOnTheAssessmentScreenIsAFailedEnding()
        {
            Saved.hasClearedGame = false;
            Save.NewGameData().currentDay = 3;
            Game.InterviewIn(Game.GetDayLevelConfig());
            Player.RunSeconds(2);
            // The assessment day's settlement screen, shown as the settlement publishes it.
            var interview = SingletonEntity<InterviewManager>.Instance;
            // The model is stored on the manager before it is published, so the settlement screen
            // reads the same instance.
            interview.Publish(interview.settlementModel = interview.CreateSettlementModel());
            Player.RunSeconds(1);
            Click("Settlement/Assessment/Jobhop", 3);
            Assert.Equal("Ending_JobHop", Scene);
            // Endings are not cleared in this test, so the count is measured against the snapshot.
            Assert.Equal(1, Endings[GameEndingEnum.JobHop] - _endings.GetValueOrDefault(GameEndingEnum.JobHop));
            Assert.False(Saved.hasClearedGame);
            Assert.Equal("You hand in your notice and leave.", Text("talkingText"));
            // The first key press finishes the line and the second ends the dialog, which brings
            // up nonESObject.
            Key(KeyCode.Space);
            Key(KeyCode.Space);
            Assert.True(Find("nonESObject").activeSelf);
        }

        [Fact]
        public void EndingDialogTypesItsLinesOffersTwoChoicesThenFadesIntoTheSlideshow()
        {
            SceneManager.LoadScene("Ending_Regular");
            Player.RunSeconds(3);
            Assert.Equal("Probation passed. Will you stay on?", Text("talkingText"));
            Assert.Equal("CG/Ending_Regular", Find("cgSpriteRenderer").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Key(KeyCode.Space);
            Assert.Equal(new[] { "Yes, please.", "No, thanks." }, new[] { Text("optionButton1/Text"), Text("optionButton2/Text") });
            // Clicking elsewhere does nothing while the choice is open.
            Key(KeyCode.Space);
            Click("optionButton2", 2);
            Assert.Equal("No, thanks.", Text("talkingText"));
            Assert.False(Find("optionButton1").activeSelf);

            Key(KeyCode.Space);
            Assert.False(Find("esClickNextObject").activeSelf);
            Click("Ending", 3);
            // A zero alpha on the CG shows that the fade into the slideshow has run.
            Assert.Equal(0f, Find("cgSpriteRenderer").GetComponent<UnityEngine.UI.Image>().color.a);
            Assert.Equal("A year later.", Text("esClickNextObject/Text"));
            // The popup stays hidden until the last slide has been continued past.
            Assert.False(Find("PopupBackground").activeSelf);
            Click("continueButton", 3);
            Assert.Equal("Still at the same desk.", Text("esClickNextObject/Text"));
            Click("continueButton");
            Assert.True(Find("PopupBackground").activeSelf);
            Click("continueButtonforPopup");
            Assert.Equal("StartMenu", Scene);
        }

        [Fact]
        public void EndingTextShowsAgainWhenItsLabelIsCutShortWhileHidden()
        {
            SceneManager.LoadScene("Ending_JobHop");
            // Only one frame runs, so the label is still inside its hidden layout frame.
            Player.Frame();
            // The label hides the text for a frame while it lays it out; the screen closes and opens again then.
            var text = Find("talkingText").GetComponent<TMP_Text>();
            Assert.Equal(0f, text.alpha);
            var ending = Find("Ending");
            ending.SetActive(false);
            // The dialog is ended while its screen is inactive, which cuts the label short at zero
            // alpha.
            SingletonEntity<DialogSystemManager>.Instance.ForceEndDialog();
            ending.SetActive(true);
            Player.RunSeconds(2);
            Assert.Equal(1f, text.alpha);
            Assert.Equal("You hand in your notice and leave.", text.text);
        }

        [Fact]
        public void NoJobEndingGoesBackToTheOpeningWhoseStoryLeadsToTheTitle()
        {
            SceneManager.LoadScene("Ending_NoJob");
            Player.RunSeconds(3);
            Key(KeyCode.Space);
            // After the first key press the dialog is still running, so nonESObject stays hidden.
            Assert.False(Find("nonESObject").activeSelf);
            Key(KeyCode.Space);
            Click("button2", 2);
            Assert.Equal("OpeningScene", Scene);
            Player.RunSeconds(1);
            Assert.Equal("A new city.", Text("Opening/Text"));
            Click("continueButton", 3);
            Assert.Equal("A new job.", Text("Opening/Text"));
            Click("continueButton");
            Assert.Equal("StartMenu", Scene);
            Click("backHome", 2);
            Assert.Equal("Game", Scene);
            Assert.Equal(UIPanelEnum.Start, Top.PanelType);
        }

        [Fact]
        public void BackToTitleEndsTheEndingDialog()
        {
            SceneManager.LoadScene("Ending_JobHop");
            Player.RunSeconds(1);
            Assert.True(SingletonEntity<DialogSystemManager>.Instance.InDialoging);
            Click("toEndInterviewBtn", 2);
            Assert.False(SingletonEntity<DialogSystemManager>.Instance.InDialoging);
            Assert.Equal("Game", Scene);
            Assert.Equal(UIPanelEnum.Start, Top.PanelType);
        }

        [Fact]
        public void OldEndingDataClearsTheGameAndTheTitleUnlocksItsModes()
        {
            // A single failed ending must not count as a cleared game after a reload.
            Saved.hasClearedGame = false;
            Endings.Clear();
            Endings[GameEndingEnum.NoJob] = 1;
            Save.SavePlayerData();
            Save.LoadPlayerData();
            Assert.False(Save.PlayerData.hasClearedGame);

            // The live game is at level 4 and is saved to its own slot, so the cleared level has a
            // value to come from.
            var live = Save.NewGameData();
            live.level = 4;
            var slot = Save.SaveNewSolt();
            try
            {
                // A header whose game file is missing counts as no level, and the live game stays.
                Save.PlayerData.soltHeadDatas.Add(new SoltHeadData { id = "missing" });
                Save.PlayerData.hasClearedGame = false;
                // The flag is stored as false, so it can only turn true because the load reads the
                // Regular ending.
                Save.PlayerData.statisticData.endingData[GameEndingEnum.Regular] = 1;
                Save.SavePlayerData();
                Save.LoadPlayerData();
                Assert.True(Saved.hasClearedGame);
                Assert.Equal(4, Saved.clearedMaxLevel);
                // Loading player data must keep the live game object rather than swap in a loaded
                // one.
                Assert.Same(live, Save.GameData);

                Game.ToStart();
                Player.RunSeconds(2);
                Click("start");
                Assert.True(Find("modePanel/pieceworkMode").activeSelf);
                Assert.True(Find("modePanel/keepLevelToggle").activeSelf);
                Assert.True(Find("endlessButton").GetComponent<UnityEngine.UI.Button>().interactable);
            }
            finally
            {
                // Both slots are deleted even when an assertion fails, so no extra slot reaches
                // the next test.
                Save.DeleteSolt(slot.id);
                Save.DeleteSolt("missing");
            }
        }

        [Fact]
        public void LegacyPauseMenuPausesResumesAndGoesBackToTheTitle()
        {
            SceneManager.LoadScene("OpeningScene");
            Player.RunSeconds(1);
            Key(KeyCode.Escape);
            Assert.True(Find("PausedMenuUI").activeSelf);
            // The pause menu stops time by setting the time scale to zero.
            Assert.Equal(0, Time.timeScale);
            Click("resume");
            Assert.False(Find("PausedMenuUI").activeSelf);
            Assert.Equal(1, Time.timeScale);

            Key(KeyCode.Escape);
            Click("mainMenu", 2);
            Assert.Equal("Game", Scene);
            // Leaving through the main menu button must put time back to normal, or the title
            // would stay frozen.
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(UIPanelEnum.Start, Top.PanelType);
        }
    }
}
