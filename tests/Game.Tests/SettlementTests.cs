/*
 * Plays whole days through the UiDriver helpers (Click, Decide, Press, Player.RunSeconds) and
 * checks what settlement leaves behind. It checks the settlement model, the saved game data and
 * slot file, the timed counters on the settlement screen, the move to the dorm or hotel, and the
 * statistics sent to Steam. The game state lives in singletons, so each test starts its own game
 * through StartDay or UiDriver.StartDay. Every test also restores the settings it changes, and
 * Dispose undoes what the test wrote. Tests in the same xUnit collection never run in parallel,
 * which keeps these shared singletons from being driven by two tests at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DormSystem.DormGame.Map;
using GardeRen.Core.Singletons;
using ResumePlease;
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using ResumePlease.Statistic;
using ResumePlease.UI.Assessment.Step1;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.UiDriver;

namespace Game.Tests
{
    /// <summary>
    /// The end of a day: the settlement written into the slot, the settlement screen, the assessment day, after work to
    /// the dorm, and the statistics. Each test removes the slot it autosaved and the statistics it wrote.
    /// </summary>
    [Collection("Game")]
    public class SettlementTests : IDisposable
    {
        /// <summary>
        /// Copies the player's statistics when the test instance is built, before its test body
        /// runs, so Dispose can put back exactly these entries.
        /// </summary>
        private readonly Dictionary<string, int> _statistics = new Dictionary<string, int>(Statistics);

        private static GameManager Game => SingletonEntity<GameManager>.Instance;
        private static InterviewManager Interview => SingletonEntity<InterviewManager>.Instance;
        private static GameSaveManager Save => SingletonEntity<GameSaveManager>.Instance;
        /// <summary>
        /// Read through PlayerData on every access, so it always reaches the statistics of the
        /// current player data rather than a copy.
        /// </summary>
        private static Dictionary<string, int> Statistics => Save.PlayerData.statisticData.statisticData;

        public void Dispose()
        {
            // Runs first because NewGameData below replaces GameData, after which the autosaved
            // slot's id could no longer be read.
            Save.DeleteSolt(Save.GameData.id);
            // Clearing before copying back also drops keys that the test added, not only the
            // values it changed.
            Statistics.Clear();
            foreach (var item in _statistics) Statistics[item.Key] = item.Value;
            Save.SavePlayerData();
            Game.ToStart();
            // Gives the return to the start two seconds of play before fresh game data is created
            // for the next test.
            Player.RunSeconds(2);
            Save.NewGameData();
        }

        /// <summary>
        /// Transform.Find takes a slash-separated path below the top object and returns null when
        /// nothing matches, so a wrong path makes Text throw.
        /// </summary>
        private static Transform Screen(string path) => Top.transform.Find(path);

        private static string Text(string path) => Screen(path).GetComponent<TextMeshProUGUI>().text;

        /// <summary>A new game on the day, clocked in, the first applicant hired.</summary>
        private static void StartDay(GameModeEnum mode, int day)
        {
            Game.NewGame(mode, true, false);
            // Set before GetDayLevelConfig runs on the next line, so the level config is fetched
            // for this day.
            Save.GameData.currentDay = day;
            Game.InterviewIn(Game.GetDayLevelConfig());
            ClockIn();
            Decide(true);
        }

        /// <summary>
        /// inspectComplete is always true, and score defaults to 0, which adds nothing to the score
        /// salary.
        /// </summary>
        private static InterviewRecord Record(bool accurate, int score = 0) => new InterviewRecord { inspectComplete = true, accurate = accurate, score = score };

        [Fact]
        public void DayEndIsSavedCountedUpOnScreenAndGoesHomeToTheDorm()
        {
            StartDay(GameModeEnum.Normal, 1);
            // Five minutes of play come before the second decision, and the end toggle then
            // settles the day.
            Player.RunSeconds(300);
            // The applicant whose CV name differs, hired.
            Decide(true);
            Click("SecondaryPanel/Left/EndToggle/button");

            var model = Interview.settlementModel;
            var data = Save.GameData;
            Assert.Equal((2, 1), (model.totalCount, model.faultCount));
            // Money equals the day's total because the game is new. BI 1 comes from the single
            // fault, since before day 4 only faults add BI, and exp 1 comes from the single right
            // decision.
            Assert.Equal((model.total, 1f, 1), (data.money, data.BI, data.exp));
            Assert.Same(model, Assert.Single(data.settlementHistories));
            Assert.Equal(2, data.recordsHistories.Count);
            Assert.Equal((2, 1, 1), (data.statistics.totalInterviewCount, data.statistics.totalAccurateInterviewCount, data.statistics.totalFaultInterviewCount));
            Assert.Equal(SaveTimingState.Dorm, data.state);
            Assert.Equal(2, Statistics["Day1Count"]);
            var head = Save.GetSoltHeadData(data.id);
            // The slot head must agree with the game data: the same money, the dorm state and the
            // autosave flag.
            Assert.Equal((model.total, SaveTimingState.Dorm, true), (head.money, head.state, head.isAutoSave));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Save", $"game_{data.id}.sav")));

            // Faults count up first, then the salary, then the manager's comment types out and the way home opens.
            Player.RunSeconds(2.3f);
            // Timeline: at 2.3 s the fault count is shown while the total is still hidden.
            Assert.Equal("1", Text("Settlement/Day/WrongHeadCount"));
            Assert.False(Screen("Settlement/Day/Total").gameObject.activeSelf);
            Player.RunSeconds(1.5f);
            // At 3.8 s the total is mid-count, between 1 and total minus 1.
            Assert.InRange(int.Parse(Text("Settlement/Day/Total")), 1, model.total - 1);
            Player.RunSeconds(1.5f);
            // At 5.3 s it has landed with its "p" suffix and the end sound.
            Assert.Equal(model.total + "p", Text("Settlement/Day/Total"));
            Assert.Equal("Audio/SFX/Settle_NumberEnd", GameAudioManager.Instance.sfxSource.LastOneShot.name);
            Assert.False(Screen("Settlement/Afterwork").gameObject.activeSelf);
            Player.RunSeconds(8);
            // At 13.3 s the comment is fully typed and only then is the way home shown.
            Assert.Equal(model.GetSettlementBILabel().Value, Text("Settlement/Day/Comment/Text"));
            Assert.True(Screen("Settlement/Afterwork").gameObject.activeSelf);

            Click("Settlement/Afterwork");
            Assert.Equal("Audio/Weather/afterworkSFX", GameAudioManager.Instance.weatherSFXSource.clip.name);
            Assert.True(Screen("Dorm").gameObject.activeSelf);
            Assert.False(Screen("Hotel").gameObject.activeSelf);
            Player.RunSeconds(0.2f);
            // After the first dialog click the full line is asserted; the second click is followed
            // by two seconds before the scene is checked.
            Click("dialog");
            Assert.Equal("Another day done. Time to go home.", Text("dialog/talkTextTmp"));
            Click("dialog");
            Player.RunSeconds(2);
            Assert.Equal("DormScene", SceneManager.GetActiveScene().name);
            // The interview manager does not carry over into the dorm scene.
            Assert.False(SingletonEntity<InterviewManager>.HasInstance());
        }

        [Fact]
        public void DebugPanelRecordsCountBesideTheDayAndEndTimeEndsIt()
        {
            UiDriver.StartDay();
            // Passing true also finds the panel while it is inactive.
            var debug = UnityEngine.Object.FindObjectOfType<ResumePlease.UI.DebugPanel>(true);
            Press(KeyCode.F10);
            Click(debug.rightInterviewButton.gameObject);
            Click(debug.faultInterviewButton.gameObject);
            Click(debug.endTimeButton.gameObject);
            Press(KeyCode.F10);
            // The first applicant, faultless, hired; then the day is over and Off duty settles it.
            Decide(true);
            Click("SecondaryPanel/Left/EndToggle/button");

            // 2 right and 1 wrong: 66% is B (5); 2 x 20 - 5.
            var model = Interview.settlementModel;
            // Three records: the two added by the debug buttons plus the hire.
            Assert.Equal((3, 1, 35, 5), (model.totalCount, model.faultCount, model.salary, model.bonus));
            Player.RunSeconds(8);
            // After eight seconds both counters have finished counting.
            Assert.Equal(("1", model.total + "p"), (Text("Settlement/Day/WrongHeadCount"), Text("Settlement/Day/Total")));
        }

        [Fact]
        public void AssessmentDayRatesThePeriodTypesItsFeedbackAndTheHotelLeavesByItsTimer()
        {
            StartDay(GameModeEnum.Normal, 3);
            // Settles directly, without the Off duty toggle.
            Interview.Settlement();
            Assert.Equal(1, Statistics["EndA"]);

            // A skip lands the day's numbers at once; the assessment counts on.
            Press(KeyCode.Mouse0);
            Assert.Equal(Interview.settlementModel.total + "p", Text("Settlement/Day/Total"));
            Assert.Equal("Audio/SFX/Settle_SalaryEnd", GameAudioManager.Instance.sfxSource.LastOneShot.name);
            // A click while the percentage counts lands it with its sign.
            var percentage = Screen("Settlement/Assessment/PercentageOfAccurate").gameObject;
            while (!percentage.activeSelf) Player.Frame();
            Player.RunSeconds(0.5f);
            Press(KeyCode.Mouse0);
            Assert.Equal("100%", Text("Settlement/Assessment/PercentageOfAccurate"));
            Player.RunSeconds(30);
            // One applicant hired, judged right: 1 of 1 is 100%, rated A.
            Assert.Equal(("1", "1", "0", "100%", "A"), (Text("Settlement/Assessment/TotalHeadCount"), Text("Settlement/Assessment/AccurateHeadCount"),
                Text("Settlement/Assessment/FaultHeadCount"), Text("Settlement/Assessment/PercentageOfAccurate"), Text("Settlement/Assessment/Rating")));
            // No mistakes: the fault summary stays empty and hands on to the feedback.
            Assert.Equal("", Text("Settlement/Assessment/Summary"));
            Assert.Equal("What you got right:\nThe graduates you judged are doing well.", Text("Settlement/Assessment/Feedback"));
            Assert.True(Screen("Settlement/Afterwork").gameObject.activeSelf);
            // Hidden while it types and shown again with a shorter feedback: that one is typed from its start.
            var feedback = Screen("Settlement/Assessment/Feedback").gameObject;
            feedback.SetActive(false);
            // Toggling the object off and on restarts its typing.
            feedback.SetActive(true);
            Player.RunSeconds(1);
            feedback.SetActive(false);
            // Clear and Append replace the builder's text in place while the feedback is hidden.
            Screen("Settlement/Assessment").GetComponent<DemoAssessmentStep1FeedbackComponentUI>().successTextBuilder.Clear().Append("Hi");
            feedback.SetActive(true);
            Player.RunSeconds(1);
            Assert.Equal("Hi", Text("Settlement/Assessment/Feedback"));

            // Set before the click so the after-work choice picks the hotel; unlike the dorm path,
            // no dialog clicks are needed and the scene changes within three seconds.
            LevelManager.Instance.AfterworkScene = AfterworkScene.Hotel;
            Click("Settlement/Afterwork");
            Assert.True(Screen("Hotel").gameObject.activeSelf);
            Player.RunSeconds(3);
            Assert.Equal("DormScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void SalaryBIAndRatingFollowTheirBranches()
        {
            StartDay(GameModeEnum.Normal, 1);
            var level = LevelManager.Instance;
            var setting = GameManager.Setting;
            // Replaces the whole queue, so CreateSettlementModel sees only the given records and
            // not the day's own hire.
            void Records(params InterviewRecord[] records)
            {
                level.interviewRecordQueue.Clear();
                foreach (var record in records) level.interviewRecordQueue.Enqueue(record);
            }

            // 3 right, 1 wrong: 75% is B; score 15 reaches the 10-point salary; BI only from the fault before day 4.
            Records(Record(true, 5), Record(true, 10), Record(true), Record(false));
            var model = Interview.CreateSettlementModel();
            // Salary follows 20 per right decision minus 5 per wrong one: 3 × 20 − 5 = 55. The
            // scores 5 + 10 = 15 give 10, and B adds 5, so the total is 55 + 10 + 5 = 70.
            Assert.Equal((SettlementRatingEnum.B, 55, 10, 5, 70), (model.rating, model.salary, model.scoreSalary, model.bonus, model.total));
            Assert.Equal((0f, 1f), (model.addBi, model.faultAddBi));

            // 4 of 5 right is exactly the A threshold; easy mode adds its bonus; from day 4 BI is added, more with overtime.
            Player.RunSeconds(300);
            // The day's time runs out and ContinueWork carries on, the overtime that adds otAddBI
            // below and counts one overtime day.
            level.ContinueWork();
            Save.GameData.gameMode = GameModeEnum.Easy;
            Interview.currentDay = 4;
            Records(Record(true, 20), Record(true), Record(true), Record(true), Record(false));
            model = Interview.CreateSettlementModel();
            // 4 of 5 is 80%. A score of 20 maps to a score salary of 25, and the bonus is the A
            // award of 15 plus the easy-mode 30.
            Assert.Equal((SettlementRatingEnum.A, 25, 15 + 30), (model.rating, model.scoreSalary, model.bonus));
            Assert.Equal(setting.addBI + setting.otAddBI, model.addBi);

            // None right is the lowest rating; with no ratings at all there is no rating and no award.
            Records(Record(false));
            Assert.Equal(SettlementRatingEnum.C, Interview.CreateSettlementModel().rating);
            var ratings = setting.settlementRatingModel;
            // GameManager.Setting outlives the test, so the finally block restores the rating list
            // even when an assertion fails.
            setting.settlementRatingModel = new List<SettlementRatingModel>();
            try
            {
                model = Interview.CreateSettlementModel();
                // With an empty list the rating stays at the enum default and only the easy-mode
                // 30 remains.
                Assert.Equal((default(SettlementRatingEnum), 30), (model.rating, model.bonus));
            }
            finally
            {
                setting.settlementRatingModel = ratings;
            }

            // On day 4 BI stops at the day's limit; three right decisions are the exp for level 2.
            Save.GameData.BI = 39;
            Records(Record(true), Record(true), Record(true), Record(false));
            // Unlike CreateSettlementModel, Settlement writes into GameData. Starting from 39, the
            // day-4 addBI plus otAddBI ends at 40, and three right decisions reach level 2 with
            // exp 0 left.
            Interview.Settlement();
            Assert.Equal((40f, 2, 0, 1), (Save.GameData.BI, Save.GameData.level, Save.GameData.exp, Save.GameData.consecutiveOTDays));
        }

        [Fact]
        public void StatisticsKeepMaximaAndSumsForDaysOneToSixAndRatingsReachTheStore()
        {
            var statistic = SingletonEntity<GameStatisticManager>.Instance;
            // The baseline is taken because SumSalary accumulates across runs, while a missing key
            // counts as 0.
            int salary = Statistics.TryGetValue("SumSalary", out var sum) ? sum : 0;
            statistic.SetDayStatistic(6, 4, 10);
            statistic.SetDayStatistic(6, 2, 5);
            // The day-7 call adds its 1 to SumSalary but stores no day statistic: 10 + 5 + 1 = 16.
            statistic.SetDayStatistic(7, 9, 1);
            // Day6Count keeps the larger count of the two calls, 4, not their sum.
            Assert.Equal((4, 1, salary + 16), (Statistics["Day6Count"], Statistics["Day6Player"], Statistics["SumSalary"]));
            Assert.DoesNotContain(Statistics.Keys, key => key.StartsWith("7"));
            // Reads the stat back through Steamworks to confirm the local sum was also sent there.
            Assert.True(SteamUserStats.GetStat("SumSalary", out int sent));
            Assert.Equal(salary + 16, sent);

            // Only ratingLevel is set, and a C rating raises the EndC counter both locally and in
            // Steam.
            statistic.SetRating(new GameConfig.DemoAssessmentConfig.RatingConfig { ratingLevel = ResumePlease.Statistics.RatingLevel.C });
            Assert.Equal(1, Statistics["EndC"]);
            Assert.True(SteamUserStats.GetStat("EndC", out int end));
            Assert.Equal(1, end);
        }
    }
}
