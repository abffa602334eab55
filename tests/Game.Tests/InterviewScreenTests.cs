using System;
using System.Linq;
using GardeRen.Core.Singletons;
using ResumePlease;
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Helpers;
using ResumePlease.Interview.Level;
using ResumePlease.UI;
using ResumePlease.UI.Interview.Components;
using ResumePlease.UI.SecondaryRight;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.UiDriver;

namespace Game.Tests
{
    /// <summary>
    /// The rest of the interview screen on day 1: the right panel, wiki, tutorial, news, portrait, warning light and score
    /// bubbles, pause menu, dragging and the C46 puzzle, desk helpers and the debug panel.
    /// </summary>
    [Collection("Game")]
    public class InterviewScreenTests : IDisposable
    {
        private static GameManager Game => SingletonEntity<GameManager>.Instance;
        private static GameData Data => SingletonEntity<GameSaveManager>.Instance.GameData;
        private static LevelManager Level => LevelManager.Instance;

        /// <summary>
        /// Undoes what a test may leave behind: a pause sets timeScale to 0 and GameIsPaused. Then
        /// it returns to the title, waits two seconds and starts fresh game data, so no level or
        /// item carries over.
        /// </summary>
        public void Dispose()
        {
            Time.timeScale = 1f;
            PausedMenuInterview.GameIsPaused = false;
            Game.ToStart();
            Player.RunSeconds(2);
            SingletonEntity<GameSaveManager>.Instance.NewGameData();
        }

        /// <summary>
        /// Uses activeInHierarchy, so the result is also false when only a parent is hidden.
        /// </summary>
        private static bool Shown(string path) => Find(path, true).activeInHierarchy;

        private static string Text(string path) => Find(path, true).GetComponent<TextMeshProUGUI>().text;

        [Fact]
        public void RightPanelShowsOneTabAndOpensAndClosesOnItsEvent()
        {
            StartDay();
            var right = Top.GetComponentInChildren<SecondaryRightPanelUI>();
            Click("TutorialTab");
            Assert.True(Shown("RightPanel/Tutorial"));
            Assert.False(Shown("RightPanel/News") || Shown("RightPanel/Wiki"));
            // The tab being shown has its button disabled, so it cannot be picked again.
            Assert.False(Find("TutorialTab", true).GetComponent<Button>().interactable);

            // Clocked in, the panel is away; its button opens it on the news and stops the clock, Esc closes it.
            Assert.False(right.IsShowing);
            Click("rightPanelButton");
            Assert.True(right.IsShowing);
            Assert.True(Shown("RightPanel/News"));
            // The clock stands still while the panel is open, and runs again once Esc has closed
            // it.
            Assert.False(Level.OnTheClock);
            Press(KeyCode.Escape);
            Assert.False(right.IsShowing);
            Assert.False(PausedMenuInterview.GameIsPaused);
            Assert.True(Level.OnTheClock);
        }

        [Fact]
        public void PointerOnTheRequirementsShowsTheirTooltip()
        {
            StartDay();
            Assert.False(Shown("Requirements/tooltip"));
            Click("Requirements");
            // The tooltip is checked only after a second has run.
            Player.RunSeconds(1);
            Assert.True(Shown("Requirements/tooltip"));
        }

        [Fact]
        public void WikiUnlocksByLevelAndClaimsItsItem()
        {
            StartDay();
            // Set after StartDay, with the wiki tab opened afterwards.
            Data.level = 0;
            Click("WikiTab");
            Player.RunSeconds(1);
            // Below the entries' level nothing unlocks and nothing can be claimed.
            Assert.All(Data.wikiSaveDatas, save => Assert.False(save.unlocked));
            Assert.All(new[] { "ViewA/contentText", "ViewB/contentText" }, path => Assert.Equal("", Text(path)));
            Assert.False(Shown("ViewB/unlockButton"));

            Data.level = 1;
            // Reopened through another tab after the level is raised to 1.
            Click("NewsTab");
            Click("WikiTab");
            Click(Entry("Lamp").gameObject);
            Player.RunSeconds(1);
            Assert.True(Entry("Lamp").SaveData.unlocked);
            // Each entry writes to its own view: Lamp to ViewB, Rules to ViewA.
            Assert.Equal("A desk lamp helps after dark. Take one.", Text("ViewB/contentText"));
            Click("ViewB/unlockButton");
            // Claiming adds the item to readyGotList and hides the button, so it can be claimed
            // only once.
            Assert.Contains("DeskLamp", Data.commoditySaveData.readyGotList);
            Assert.Equal("Desk lamp", Text("GotItem/itemNameText"));
            Assert.False(Shown("ViewB/unlockButton"));

            Click(Entry("Rules").gameObject);
            Player.RunSeconds(1);
            Assert.True(Entry("Rules").SaveData.unlocked);
            Assert.Equal("Reject anyone who breaks a requirement.", Text("ViewA/contentText"));

            // Switched on by hand, an entry is the one selected and its view shows.
            Entry("Lamp").ManuallyToggle();
            Assert.True(Entry("Lamp").GetComponent<Toggle>().isOn);
            Assert.False(Entry("Rules").GetComponent<Toggle>().isOn);
            Assert.True(Shown("ViewB/contentText"));
        }

        private static WikiEntryToggle Entry(string id) =>
            Top.GetComponentsInChildren<WikiEntryToggle>(true).Single(e => e.Config.id == id);

        [Fact]
        public void TutorialPagesFollowTheirToggles()
        {
            StartDay();
            Click("TutorialTab");
            Assert.True(Shown("ClockInPage"));
            Assert.False(Shown("InspectPage"));
            Click("InspectEntry");
            Assert.True(Shown("InspectPage"));
            Assert.False(Shown("ClockInPage"));
            Assert.Equal("Select two fields that disagree, then Inspect.", Text("InspectPage"));
            // ManuallyToggle switches pages just as clicking the entry does.
            Find("ClockInEntry").GetComponent<TutorialEntryToggle>().ManuallyToggle();
            Assert.True(Shown("ClockInPage"));
            Assert.False(Shown("InspectPage"));
        }

        [Fact]
        public void NewsPopupShowsTheDayAndClosesByItsArrow()
        {
            StartDay();
            Assert.Equal(DateTimeHelper.GetDateString(1), Text("PopupNews/date1"));
            Assert.Equal("The harbour reopens after the storm.", Text("PopupNews/news1"));
            Assert.Equal("Record number of graduates this spring.", Text("PopupNews/news2"));
            Assert.Equal("Age 30 or younger; internship required.", Text("PopupNews/req1"));
            Click("PopupNews/arrowButton");
            // The popup is destroyed, not just hidden.
            Assert.DoesNotContain(Top.GetComponentsInChildren<Transform>(true), t => t.name == "PopupNews");
        }

        [Fact]
        public void PortraitShowsTheApplicantAndTrashesItsMouthOnReject()
        {
            StartDay();
            var head = Level.currentInterviewCharacter.information.headImg;
            // Read again on every call, so it sees the sprites as they are after the reject.
            Sprite[] Mouth() => Find("headImg/Mouth", true).GetComponentsInChildren<Image>().Select(i => i.sprite).ToArray();
            Assert.NotEmpty(Mouth());
            Assert.DoesNotContain(head.trashMouth, Mouth());
            Click("rejectButton");
            Assert.Contains(head.trashMouth, Mouth());

            // The test scene shows a head generated from the chosen template.
            UnityEngine.SceneManagement.SceneManager.LoadScene("HeadImgTest");
            Player.Frame();
            var test = UnityEngine.Object.FindObjectOfType<HeadImgTestUI>();
            Click(test.clickButton.gameObject);
            Assert.NotEmpty(test.headImgs[0].GetComponentsInChildren<Image>());
        }

        [Fact]
        public void WarningLightShowsAFaultAndScoreBubblesAddTheirScore()
        {
            StartDay();
            Assert.False(Shown("warningLight"));
            var information = Level.currentInterviewCharacter.information;
            // Department "SIT" and extroversion above 0.6 both score in
            // ScoreItemsFollowTheApplicantInFront, so the bubble has points to add.
            information.department = new DepartmentConfig { id = "SIT" };
            information.personality.extroversion = 0.9f;
            var bubble = Find("Conversation", true).GetComponentInChildren<ConversationScoreUIComponent>();
            bubble.GetComponentInChildren<Button>().onClick.Invoke();
            // Read after the click, since the bubble shows the score it just added.
            int score = Level.scoreRequirementHandler.CurrentCharacterScore;
            Assert.True(score > 0);
            Assert.Equal("+" + score, bubble.transform.Find("scoreButton/scoreText").GetComponent<TextMeshProUGUI>().text);
            Decide(true);
            // The second applicant's CV name differs.
            Assert.True(Shown("warningLight"));
        }

        [Fact]
        public void PauseStopsTheClockAndLeavesForTheTitleOrEndsACustomDay()
        {
            StartDay();
            Press(KeyCode.Escape);
            Assert.True(Shown("PauseMenu/Menu"));
            // Pausing sets timeScale to 0, so five seconds of play leave the office timer where it
            // was.
            Assert.Equal(0f, Time.timeScale);
            float time = Level.officeTimer.Time;
            Player.RunSeconds(5);
            Assert.Equal(time, Level.officeTimer.Time);
            Click("settingBtn");
            Assert.True(Shown("Menu/Setting"));
            Click("resumeBtn");
            Assert.False(Shown("PauseMenu/Menu"));
            Player.RunSeconds(1);
            Assert.True(Level.officeTimer.Time > time);

            Press(KeyCode.Escape);
            Click("backToMainMenuBtn");
            Player.RunSeconds(2);
            Assert.IsType<ResumePlease.UI.Start.StartUIPanel>(Top);
            var save = SingletonEntity<GameSaveManager>.Instance;
            // Leaving for the title autosaves the slot; it is deleted so no save outlives the
            // test.
            Assert.Contains(save.PlayerData.soltHeadDatas, head => head.id == Data.id);
            save.DeleteSolt(Data.id);

            // A custom day ends with its settlement instead.
            StartDay();
            var config = Level.LevelConfig;
            // This edits the level's own config object, so finally puts it back for later tests.
            config.customModeType = CustomModeType.Mode1;
            try
            {
                Press(KeyCode.Escape);
                Click("backToMainMenuBtn");
                Assert.NotNull(SingletonEntity<InterviewManager>.Instance.settlementModel);
                // The settlement opens with timeScale back at 1, even though the pause had set it
                // to 0.
                Assert.Equal(1f, Time.timeScale);
            }
            finally
            {
                config.customModeType = CustomModeType.NONE;
            }
        }

        [Fact]
        public void DocumentsDragAndTheC46PuzzleShowsTheCertificateOnlyWithEveryPieceDroppedOnItsPlace()
        {
            StartDay();
            var cv = Find("CV(Clone)", true);
            var before = cv.transform.position;
            // Dragging by the title moves the whole CV.
            PointerSimulator.Drag(Find("CV(Clone)/Title", true), new Vector2(40, 20));
            Assert.NotEqual(before, cv.transform.position);
            Assert.False(Shown("CV(Clone)/Shadow(Clone)"));

            // Up to the sixth applicant without a third fault: the second is inspected.
            Decide(true);
            Click("CV(Clone)/Name");
            Click("GradCert(Clone)/Name");
            Click("inspectButton");
            Click("waitingButton");
            Player.RunSeconds(6);
            Decide(false);
            Decide(false);
            Decide(false);
            Decide(true);
            var c46 = Level.currentInterviewCharacter;
            Assert.Equal("C46", c46.information.name);
            // The mental certificate has no behaviour until it is asked for through the third
            // requirement.
            Assert.Null(c46.GetDocument(DocumentEnum.MentalCert).documentBhv);

            Click(Top.GetComponentsInChildren<RequirementUIComponent>()[2].gameObject);
            Click("inspectButton");
            Click("waitingButton");
            Player.RunSeconds(3);
            var cert = ((MonoBehaviour)c46.GetDocument(DocumentEnum.MentalCert).documentBhv).gameObject;
            Assert.False(cert.activeSelf);
            // The pieces start off their places: a drop 100 px off stays loose, one on the place locks.
            void DropOnPlace(string name, Vector2 off)
            {
                var piece = Find(name, true).GetComponent<PuzzlePieceDragHandler>();
                // The drag delta is the place minus the current anchored position plus off, so the
                // piece ends exactly off away from its place.
                PointerSimulator.Drag(piece.gameObject, piece.correctPosition + off - ((RectTransform)piece.transform).anchoredPosition);
                Assert.Equal(off == Vector2.zero, piece.isLocked);
            }
            DropOnPlace("Piece1", new Vector2(100, 0));
            DropOnPlace("Piece1", Vector2.zero);
            // With one piece still loose, the board stays and the certificate stays hidden.
            Assert.True(Shown("E32Puzzle(Clone)/Board"));
            Assert.False(cert.activeSelf);
            DropOnPlace("Piece2", Vector2.zero);
            // The certificate shows only after one more frame.
            Player.Frame();
            Assert.True(cert.activeSelf);
            Assert.DoesNotContain(Top.GetComponentsInChildren<Transform>(true), t => t.name == "E32Puzzle(Clone)");
        }

        [Fact]
        public void DeskHelpersFollowTheBILevelAndTheDaysElectricInspect()
        {
            StartDay();
            Assert.False(Shown("ecg"));
            var overlay = Find("BIOverlay", true).GetComponent<Image>();
            // BI 0 leaves the overlay fully transparent and BI 100 makes it opaque; BI is set back
            // to 0 before day 2.
            Data.BI = 0;
            Game.RefreshBILevel();
            Assert.Equal(0f, overlay.color.a);
            Data.BI = 100;
            Game.RefreshBILevel();
            Assert.Equal(1f, overlay.color.a);
            Data.BI = 0;
            Game.RefreshBILevel();

            // The ecg shows on day 2 and not on day 1.
            StartDay(2);
            Player.RunSeconds(1);
            Assert.True(Shown("ecg"));
            Assert.NotNull(Find("ecg", true).GetComponent<Image>().sprite);
        }

        [Fact]
        public void F10ShowsAndHidesTheDebugPanel()
        {
            // The includeInactive overload is needed because the debug panel starts hidden.
            var debug = UnityEngine.Object.FindObjectOfType<DebugPanel>(true);
            Assert.False(debug.Enable);
            Press(KeyCode.F10);
            Assert.True(debug.Enable);
            Press(KeyCode.F10);
            Assert.False(debug.Enable);
        }
    }
}
