using System;
using System.Collections.Generic;
using System.Linq;
using Basic;
using BrabeLio.DialogSystem;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;
using ResumePlease;
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.UI;
using ResumePlease.Interview;
using ResumePlease.Interview.Tutorials;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.UiDriver;

namespace Game.Tests
{
    /// <summary>The dorm between work days, entered as after work enters it: a slot after day 1, then the DormScene.</summary>
    [Collection("Game")]
    public class DormTests : IDisposable
    {
        /// <summary>
        /// Read anew each time, so it always gives the slot made by the latest EnterDorm.
        /// </summary>
        private static GameData Data => SingletonEntity<GameSaveManager>.Instance.GameData;
        private static DormBillContext Bills => SingletonEntity<DormBillContext>.Instance;

        private readonly GameFixture _game;

        public DormTests(GameFixture game) => _game = game;

        public void Dispose()
        {
            // xUnit disposes each test's instance. The pause leaves timeScale at 0, and the
            // wallpaper and invite tests write these PlayerPrefs keys, so all of them are reset
            // here before a fresh slot.
            SingletonEntity<DialogSystemManager>.Instance.ForceEndDialog();
            Time.timeScale = 1;
            PlayerPrefs.DeleteKey("SelectedWallpaperID");
            PlayerPrefs.DeleteKey("isDormInviteNameSubmitted");
            SingletonEntity<GameSaveManager>.Instance.PlayerData.isDormInviteNameSubmitted = false;
            SingletonEntity<GameManager>.Instance.ToStart();
            // Two seconds give the start scene time to load before the new slot is made.
            Player.RunSeconds(2);
            SingletonEntity<GameSaveManager>.Instance.NewGameData();
        }

        /// <summary>A new slot with 100 money after day 1 (rated A, score 60, tutorial seen), changed by setup, then the DormScene.</summary>
        private static DormPanelUI EnterDorm(Action<GameData> setup = null)
        {
            var data = SingletonEntity<GameSaveManager>.Instance.NewGameData();
            data.money = 100;
            data.hasSetUpDorm = true;
            data.settlementHistories.Add(new InterviewManager.SettlementModel { day = 1, score = 60, rating = DormSystem.DormGame.Map.SettlementRatingEnum.A });
            // Runs before the triggers are bound and the scene loads, so the room sees these
            // changes on entry.
            setup?.Invoke(data);
            SingletonEntity<UTriggerManager>.Instance.Setup(data.uTriggerSaveData, SingletonEntity<GameConfigManager>.Instance.GetConfigList<UTriggerConfig>());
            SingletonEntity<GameSceneManager>.Instance.LoadScene("DormScene");
            // Two seconds let the scene load and the dorm panel open before Top is read.
            Player.RunSeconds(2);
            return (DormPanelUI)Top;
        }

        private static string Text(GameObject go) => go.GetComponent<TMP_Text>().text;

        /// <summary>The rows of a list under the top panel, by the text of their child.</summary>
        private static GameObject Row(string list, string child, string text)
        {
            // The matched text's parent is the row; First throws if no row has that text.
            return Find(list).GetComponentsInChildren<TMP_Text>().First(t => t.name == child && t.text == text).transform.parent.gameObject;
        }

        [Fact]
        public void RoomOpensComputerWindowCalendarAndTheDoorStartsDayTwo()
        {
            var room = EnterDorm();
            Assert.Equal(SaveTimingState.Dorm, Data.state);
            Click("screenObject/triggerRange");
            Assert.IsType<DormScreenPanelUI>(Top);
            Click("quitButton");
            Assert.Same(room, Top);
            Click("windowObject/triggerRange");
            Assert.Equal(UIPanelEnum.DormWindows, Top.PanelType);
            // The view follows the pointer at the left edge and its sky scrolls; closing puts it back.
            var view = Find("view").GetComponent<RawImage>();
            Input.mousePosition = new Vector3(100, 540, 0);
            Player.RunSeconds(1);
            Input.mousePosition = new Vector3(960, 540, 0);
            // After a second at the left edge the view has moved over 30 and the sky's uv over
            // 0.05.
            Assert.True(view.rectTransform.anchoredPosition.x > 30 && view.uvRect.x > 0.05f);
            Click("closeButton");
            Assert.Equal(0, view.rectTransform.anchoredPosition.x);
            Click("sheetObject/triggerRange");
            // The calendar is read only after a second.
            Player.RunSeconds(1);
            Assert.True(room.calendar.activeSelf);
            // Day 1 got its A stamp; day 3 is the assessment (probation) day.
            Assert.Equal("Art/Calendar/A", Find("calendar/day1/stampPlace").GetComponent<Image>().sprite.name);
            Assert.True(Find("calendar/day3/probabtion").activeSelf);
            Click("calendar/closeButton");

            Click("doorObject/triggerRange");
            var dialog = room.dialogComponent.dialogUIController;
            Press(KeyCode.Space);
            Assert.Equal("Good night.", dialog.talkTextTmp.text);
            Press(KeyCode.Space);
            // Three seconds let the door talk end and day 2 start before the day and state are
            // read.
            Player.RunSeconds(3);
            Assert.Equal(2, SingletonEntity<InterviewManager>.Instance.currentDay);
            Assert.Equal(SaveTimingState.Interview, Data.state);
            // The day's bills were not paid: both are late now, payable until day 2.
            Assert.Equal(new[] { ("Electricity", 1, 2), ("Rent", 1, 2) },
                Data.delayPayItems.Select(d => (d.itemToPayConfigID, d.originalDay, d.latestDelayDay)).OrderBy(d => d.itemToPayConfigID));
        }

        [Fact]
        public void ComputerPagesBroadcastTheirRowsAndGoBackHome()
        {
            EnterDorm();
            var counts = new List<int>();
            // The cast throws unless itemCount is sent as an int.
            Action<Dictionary<string, object>> onState = message => counts.Add((int)message["itemCount"]);
            EventManager.Instance.StartListening("OnDormScreenStateChange", onState);
            try
            {
                Click("screenObject/triggerRange");
                Assert.Equal("100", Text(Find("moneyText")));
                Assert.False(Top.transform.Find("BIText").gameObject.activeSelf);
                // Drops what opening the screen sent, so only the page clicks are counted.
                counts.Clear();
                Click("billButton");
                Assert.Equal(new[] { "Electricity", "Rent" }, Find("payPage/list").GetComponentsInChildren<TMP_Text>().Where(t => t.name == "itemNameText").Select(t => t.text).OrderBy(t => t));
                Click("backButton");
                var screen = Top.transform;
                Assert.True(screen.Find("home").gameObject.activeSelf);
                Assert.False(screen.Find("payPage").gameObject.activeSelf);
                Click("shopButton");
                Click("backButton");
                Click("mailButton");
                // Two of the five clicks broadcast a change, each with 2 rows.
                Assert.Equal(new[] { 2, 2 }, counts);
            }
            finally
            {
                // Removed in the finally block, so the handler does not outlive the test.
                EventManager.Instance.StopListening("OnDormScreenStateChange", onState);
            }
        }

        [Fact]
        public void PayingTakesTheMoneyRecordsItAndRefusesWhatItCannotAfford()
        {
            // With 12 money the 10 for rent leaves 2, too little for the 5 of electricity.
            var room = EnterDorm(data => data.money = 12);
            var fired = new List<string>();
            Action<Dictionary<string, object>> onPaid = _ => fired.Add("paid"), onMoney = _ => fired.Add("money");
            EventManager.Instance.StartListening("OnPaySuccess", onPaid);
            EventManager.Instance.StartListening("OnMoneyChange", onMoney);
            try
            {
                Click("screenObject/triggerRange");
                Click("billButton");
                Click(Row("payPage/list", "itemNameText", "Rent").transform.Find("pay").gameObject);
                Assert.Equal(2, Data.money);
                // The money change fires before the pay success.
                Assert.Equal(new[] { "money", "paid" }, fired);
                // Paid on its own day: original day 1, paid day 1.
                Assert.Equal(("Rent", 1, 1), Data.paidItemsDailyList.Select(p => (p.itemToPayConfigID, p.itemOriginalDay, p.itemPaidDay)).Single());
                Assert.False(Row("payPage/list", "itemNameText", "Rent").transform.Find("pay").GetComponent<Button>().interactable);

                // 5 for electricity is more than the 2 left: nothing is paid and the room says why.
                Click(Row("payPage/list", "itemNameText", "Electricity").transform.Find("pay").gameObject);
                Assert.Equal(2, Data.money);
                Assert.True(Bills.CheckAnyBillNotPaid());
                // The notification is read only after a second.
                Player.RunSeconds(1);
                Assert.Equal("Not enough money.", Text(room.notificationUI.transform.Find("notificationPanel/text").gameObject));

                Data.money = 100;
                var wallpaper = Bills.ShopItems.Single(item => item.id == "Shop_Wallpaper_Sea");
                // The wallpaper costs 5 (100 to 95) and goes to storage; once owned it cannot be
                // bought again.
                Assert.True(Bills.Pay(wallpaper));
                Assert.Equal(95, Data.money);
                Assert.Equal(new[] { "Wallpaper_Sea" }, Data.commoditySaveData.storage);
                Assert.False(Bills.CanPay(wallpaper));
            }
            finally
            {
                EventManager.Instance.StopListening("OnPaySuccess", onPaid);
                EventManager.Instance.StopListening("OnMoneyChange", onMoney);
            }
        }

        [Fact]
        public void LateElectricityCutsThePowerUntilItIsPaid()
        {
            var room = EnterDorm(data =>
            {
                data.currentDay = 3;
                // Day 2's electricity is late, payable until day 3, so the room opens with the
                // power off.
                data.AddDelayPayItem("Electricity", 2, 3);
            });
            Assert.False(DormContext.SaveData.electricity);
            var blackout = room.transform.Find("blackoutScreen").gameObject;
            Assert.True(blackout.activeSelf);
            var electricity = Bills.Bills.Single(item => item.id == "Electricity");

            // The late bill goes first, under its own day; today's is still due after it.
            Assert.True(Bills.Pay(electricity));
            Assert.Equal(("Electricity", 2, 3), Data.paidItemsDailyList.Select(p => (p.itemToPayConfigID, p.itemOriginalDay, p.itemPaidDay)).Single());
            Assert.Empty(Data.delayPayItems);
            Assert.True(DormContext.SaveData.electricity);
            Assert.False(blackout.activeSelf);
            Assert.True(Bills.CanPay(electricity));
            Assert.True(Bills.Pay(electricity));
            Assert.False(Bills.CanPay(electricity));
            // Both electricity payments cost 5 each: 100 - 5 - 5 = 90.
            Assert.Equal(90, Data.money);
        }

        [Fact]
        public void OwnedWallpaperIsSwitchedToAndShownAgainAfterARestart()
        {
            var room = EnterDorm(data => data.commoditySaveData.storage.Add("Wallpaper_Sea"));
            var wall = room.GetComponentInChildren<WallpaperSwitcher>().GetComponent<RawImage>();
            Assert.Equal("Art/Wallpaper/Default", wall.texture.name);
            // Tab switches while the pointer is over the wall (the screen's middle) and off the foreground.
            Input.mousePosition = new Vector3(960, 540, 0);
            Press(KeyCode.Tab);
            Assert.Equal("Art/Wallpaper/Sea", wall.texture.name);
            // Dispose deletes this key, so the choice does not leak into other tests.
            Assert.Equal("Wallpaper_Sea", PlayerPrefs.GetString("SelectedWallpaperID"));

            room = EnterDorm(data => data.commoditySaveData.storage.Add("Wallpaper_Sea"));
            Assert.Equal("Art/Wallpaper/Sea", room.GetComponentInChildren<WallpaperSwitcher>().GetComponent<RawImage>().texture.name);
            // Not owned in this slot: the room falls back to the default.
            room = EnterDorm();
            Assert.Equal("Art/Wallpaper/Default", room.GetComponentInChildren<WallpaperSwitcher>().GetComponent<RawImage>().texture.name);
        }

        [Fact]
        public void MailIsListedAnsweredOnceAndItsEventAndTaskPayOut()
        {
            EnterDorm();
            Click("screenObject/triggerRange");
            Click("mailButton");
            Click(Row("mailPage/list", "title", "Welcome to the dorm"));
            Assert.Equal(new[] { "Yes, please.", "No, thanks." }, Find("mailPage/detail/options").GetComponentsInChildren<TMP_Text>().Select(t => t.text));
            Click(Find("mailPage/detail/options").GetComponentsInChildren<Button>()[0].gameObject);
            // One frame lets the reply be handled before the mail's save data is read.
            Player.Frame();
            var welcome = Data.mailModels.Single(m => m.mailConfigID == "Mail_Welcome");
            Assert.True(welcome.isReply && welcome.isread && welcome.replyIndex == 0);
            // An answered mail shows no options, so it cannot be answered twice.
            Assert.Empty(Find("mailPage/detail/options").GetComponentsInChildren<Button>());
            // The reply's mail event completes its trigger: the parcel waits to be checked.
            Assert.True(SingletonEntity<UTriggerManager>.Instance.WasCompleted("UT_Mail_Parcel"));
            Assert.Equal(new[] { "DeskLamp" }, Data.commoditySaveData.readyGotList);

            // The task (score 50 on day 2) is accepted; it is settled once day 2 is over.
            Click(Row("mailPage/list", "title", "Task: a good day"));
            Click(Find("mailPage/detail/options").GetComponentsInChildren<Button>()[0].gameObject);
            // Score 40 is under the task's 50.
            Data.settlementHistories.Add(new InterviewManager.SettlementModel { day = 2, score = 40 });
            var mails = SingletonEntity<DormMailContext>.Instance;
            // Day 2 is not over yet, so nothing is settled.
            mails.UpdateDay(2);
            Assert.Equal(100, Data.money);
            // The failed task costs 10: 100 to 90.
            mails.UpdateDay(3);
            Assert.Equal(90, Data.money);
            // A second update for the same day does not charge again.
            mails.UpdateDay(3);
            Assert.Equal(90, Data.money);

            // An accepted task with a day-2 score of 60 is settled on entry: money 100 to 120, exp
            // 0 to 10.
            EnterDorm(data =>
            {
                data.currentDay = 3;
                data.mailModels.Add(new MailSaveData { mailConfigID = "Mail_Task", isReply = true, replyIndex = 0 });
                data.settlementHistories.Add(new InterviewManager.SettlementModel { day = 2, score = 60 });
            });
            Assert.Equal((120, 10), (Data.money, Data.exp));
        }

        [Fact]
        public void ForumTopicOpensWithItsCommentsAndKeepsTheVote()
        {
            EnterDorm();
            Click("screenObject/triggerRange");
            Click("forumButton");
            var topic = Row("forumPage/topics", "title", "Who else works late?");
            // An unread topic carries the inform marker.
            Assert.True(topic.transform.Find("informGameObject").gameObject.activeSelf);
            Click(topic);
            // Opening the topic records it as read on day 1.
            Assert.True(Data.forumItemsDailyList.HasRecord("Forum_Overtime", 1));
            Assert.Equal(new[] { "Who else works late?", "Third night of overtime this week.", "Nightowl", "Every night.", "Deskcat", "Same here." },
                Find("forumPage/detail").GetComponentsInChildren<TMP_Text>().Select(t => t.text));
            Click("forumPage/detail/downVote");
            Data.forumItemsDailyList.GetRecordByID("Forum_Overtime").GetVoteRecord(0, out var found, out var upVote);
            Assert.True(found && !upVote);
        }

        [Fact]
        public void InviteIsPostedToTheForumOnceAndEachAnswerShowsItsPanel()
        {
            EnterDorm();
            Click("screenObject/triggerRange");
            Click("forumButton");
            Click("inviteOpenButton");
            var invite = Find("forumPage/invite");
            void Submit(string name)
            {
                invite.SetActive(true);
                Find("invite/nameField").GetComponent<TMP_InputField>().text = name;
                Click("invite/inviteButton");
                Player.Frame();
            }
            bool Shows(string panel) => invite.transform.Find(panel).gameObject.activeSelf;

            // An empty name is not sent; a blank one is refused by the server.
            Submit("");
            Assert.False(Shows("loadingPanel") || Shows("submissionErrorPanel"));
            Submit("  ");
            Assert.True(Shows("submissionErrorPanel"));
            // Two seconds let the error panel close before the next submit.
            Player.RunSeconds(2);
            var forum = UnityWebRequest.redirects["https://forum-api.example"];
            // The forum address is pointed at a local port, so the request cannot reach the server
            // and the error panel shows.
            UnityWebRequest.redirects["https://forum-api.example"] = () => "http://127.0.0.1:9";
            try
            {
                Submit("Ada");
                Assert.True(Shows("submissionErrorPanel"));
            }
            finally
            {
                // Restored in the finally block, so later requests reach the forum again.
                UnityWebRequest.redirects["https://forum-api.example"] = forum;
            }
            Player.RunSeconds(2);

            Submit("Ada");
            Assert.True(Shows("submissionSuccessPanel"));
            Assert.True(SingletonEntity<GameSaveManager>.Instance.PlayerData.isDormInviteNameSubmitted);
            Player.RunSeconds(2);
            Assert.False(invite.activeSelf);
            // A second invite is refused here, and by the server once the local mark is gone.
            Submit("Bob");
            Assert.True(Shows("alreadySubmittedPanel"));
            Player.RunSeconds(2);
            // Both the pref and the in-memory flag are cleared, so only the server is left to
            // refuse.
            PlayerPrefs.DeleteKey("isDormInviteNameSubmitted");
            SingletonEntity<GameSaveManager>.Instance.PlayerData.isDormInviteNameSubmitted = false;
            Submit("Bob");
            Assert.True(Shows("alreadySubmittedPanel"));
            Assert.True(PlayerPrefs.HasKey("isDormInviteNameSubmitted"));
            // The refusals were logged as the game logs them.
            Assert.Equal(3, _game.Errors.RemoveAll(error => error.StartsWith("Submi")));
        }

        [Fact]
        public void DayOneTutorialWaitsForTheScreenThenWalksThroughTheComputer()
        {
            // A slot without hasSetUpDorm starts the day-1 tutorial.
            var room = EnterDorm(data => data.hasSetUpDorm = false);
            string Shown(Component window) => Text(window.transform.Find("text").gameObject);
            // Step 1 has no next button: only the screen, clicked through the mask, goes on.
            Assert.True(room.tutorialMaskUIComponent.gameObject.activeSelf);
            Assert.Equal("This is your dorm room. Click the computer screen to turn it on.", Shown(room.tutorialWindowUIComponent));
            Assert.False(room.tutorialWindowUIComponent.nextButton.gameObject.activeSelf);
            Click(room.windowObject.triggerRange);
            // The window click is blocked by the mask, so the room stays on top.
            Assert.Same(room, Top);
            Click(room.screenObject.triggerRange);
            var screen = (DormScreenPanelUI)Top;
            Assert.False(room.tutorialMaskUIComponent.gameObject.activeSelf);
            Assert.True(screen.tutorial2.gameObject.activeSelf && screen.mask.gameObject.activeSelf);

            // Each step shows its own text and goes on by its next button, or by the click it asks for through the mask.
            TutorialWindowUIComponent Window() => screen.GetComponentsInChildren<TutorialWindowUIComponent>().Single();
            Action next = () => Click(Window().nextButton.gameObject), back = () => Click(screen.backButton.gameObject);
            Action bills = () => Click(screen.dormHomeBtnList[0].btn.gameObject), mail = () => Click(screen.dormHomeBtnList[1].btn.gameObject);
            Action quit = () => Click(screen.quitButton.gameObject);
            var shown = new List<string>();
            foreach (var advance in new[] { next, next, bills, next, next, next, back, mail, next, next, next, back, quit })
            {
                // The flag stays false until the last step's quit.
                Assert.False(Data.hasSetUpDorm);
                shown.Add(Shown(Window()));
                advance();
            }
            Assert.Equal("Click Bills to see what you owe today.", shown[2]);
            Assert.Equal(12, shown.Where(text => text.Length > 0).Distinct().Count());
            Assert.True(Data.hasSetUpDorm);
            Assert.Same(room, Top);
        }

        [Fact]
        public void PauseStopsTimeAndTheAssistantTalksOnItsDay()
        {
            var room = EnterDorm(data => data.currentDay = 2);
            // Day 2 has A02's own talk, started once the room is up.
            Assert.True(SingletonEntity<DialogSystemManager>.Instance.InDialoging);
            Assert.Same(Resources.Load<DialogSystemNodeGraph>("Dialogs/A02_Day2"), SingletonEntity<DialogSystemManager>.Instance.graph);
            // Ended first, so the pause is tried with no talk open.
            SingletonEntity<DialogSystemManager>.Instance.ForceEndDialog();

            Press(KeyCode.Escape);
            Assert.True(room.pauseUI.gameObject.activeSelf);
            // Dispose sets timeScale back to 1 if an assert below fails.
            Assert.Equal(0f, Time.timeScale);
            Click("pauseUI/backButton");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(room.pauseUI.gameObject.activeSelf);
        }
    }
}
