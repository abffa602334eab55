using System;
using System.Linq;
using GardeRen.Core.Singletons;
using ResumePlease;
using ResumePlease.Interview;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.QA;
using ResumePlease.Interview.QA;
using ResumePlease.Interview.Level.Score;
using ResumePlease.UI.Interview.Components;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.UiDriver;

namespace Game.Tests
{
    /// <summary>
    /// The working day, played on the Interview panel. Day 1 calls, in order: a clean graduate, one whose CV name differs,
    /// one over the age limit, one who lies about reviews, and one who hides the internship certificate.
    /// </summary>
    [Collection("Game")]
    public class InterviewTests : IDisposable
    {
        private static GameManager Game => SingletonEntity<GameManager>.Instance;
        private static InterviewManager Interview => SingletonEntity<InterviewManager>.Instance;
        private static LevelManager Level => LevelManager.Instance;

        private static GameSaveManager Save => SingletonEntity<GameSaveManager>.Instance;
        /// <summary>
        /// xUnit builds this class anew for each test, so this copy holds the statistics as they
        /// were before the test, and Dispose writes them back.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, int> _statistics = new System.Collections.Generic.Dictionary<string, int>(Save.PlayerData.statisticData.statisticData);

        /// <summary>Back to the title, without the slot the settlement autosaved or the statistics it wrote.</summary>
        public void Dispose()
        {
            // The settlement autosaves the slot; Dispose deletes it and saves the restored
            // statistics before returning to the title.
            Save.DeleteSolt(Save.GameData.id);
            Save.PlayerData.statisticData.statisticData.Clear();
            foreach (var item in _statistics) Save.PlayerData.statisticData.statisticData[item.Key] = item.Value;
            Save.SavePlayerData();
            Game.ToStart();
            Player.RunSeconds(2);
            Save.NewGameData();
        }

        private static bool Interactable(string path) => Find(path).GetComponent<Button>().interactable;

        private static string Text(string path) => Find(path).GetComponent<TextMeshProUGUI>().text;

        /// <summary>Selects what the paths name, inspects, and shows the point found to the applicant.</summary>
        private static bool Inspect(params GameObject[] selected)
        {
            foreach (var go in selected) Click(go);
            var before = InspectManager.Instance.waittingTriggerModel;
            Click("inspectButton");
            if (InspectManager.Instance.waittingTriggerModel == before) return false;
            Click("waitingButton");
            Player.RunSeconds(6);
            return true;
        }

        private static GameObject Requirement(int index) =>
            Top.GetComponentsInChildren<RequirementUIComponent>()[index].gameObject;

        /// <summary>
        /// None when no trigger model is active.
        /// </summary>
        private static InspectPointType Active => InspectManager.Instance.currentActiveTriggerModel?.pointType ?? InspectPointType.None;

        [Fact]
        public void NewGameDayIsPlayedToItsSettlement()
        {
            var start = (ResumePlease.UI.Start.StartUIPanel)Top;
            Click(start.start.gameObject);
            Click("normalMode");
            Player.RunSeconds(2);
            Assert.Equal("Clock in", Text("EndToggle/text"));
            Click("EndToggle/button");
            Player.RunSeconds(4);
            // The first applicant hands in five documents.
            Assert.Equal(5, Find("Documents").transform.childCount);
            Assert.Equal(Level.currentInterviewCharacter.information.name, Text("CV(Clone)/Name/text"));

            Assert.Equal(InterviewRecord.ResultType.PerfectionHire, Decide(true).resultType);
            Assert.True(Inspect(Find("CV(Clone)/Name"), Find("GradCert(Clone)/Name")));
            Assert.Contains("The names on your papers do not match.", Find("Conversation").GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text));
            Assert.Equal(InterviewRecord.ResultType.FaultTrashWithInspectPoint, Decide(false).resultType);
            Assert.Equal(InterviewRecord.ResultType.FaultHire, Decide(true).resultType);

            // Runs past the five-minute day. The applicant in front must still be decided before
            // the end toggle can be clicked.
            Player.RunSeconds(300);
            Assert.True(Level.DayEnd);
            Decide(true);
            Assert.True(Interactable("EndToggle/button"));
            Click("EndToggle/button");

            var model = Interview.settlementModel;
            var records = Level.interviewRecordQueue.Where(r => r.inspectComplete).ToList();
            Assert.Equal(records.Count, model.totalCount);
            Assert.Equal(records.Count(r => r.accurate), model.accurateCount);
            // A percentage: for example, 3 accurate out of 4 inspected gives 75.
            Assert.Equal(model.accurateCount * 100f / model.totalCount, model.accuracy);
            var setting = GameManager.Setting;
            // The rating is the highest threshold not above the accuracy: with thresholds 90, 60
            // and 0, an accuracy of 75 picks the 60 tier.
            var rating = setting.settlementRatingModel.OrderByDescending(r => r.ratingRatingThresholds).First(r => model.accuracy >= r.ratingRatingThresholds);
            Assert.Equal(rating.rating, model.rating);
            // For example, 3 accurate at bounds 10 minus 1 fault at penalty 5, plus the salary
            // score and the rating award.
            Assert.Equal(model.accurateCount * setting.bounds - model.faultCount * setting.penalty + model.scoreSalary + rating.ratingAward, model.total);
        }

        [Fact]
        public void InspectBranchesFindOrRefuseThePointsAndPieceworkEndsAtItsTarget()
        {
            StartDay(mode: GameModeEnum.Piecework);
            // Piecework has no clock.
            Player.RunSeconds(400);
            Assert.False(Level.DayEnd);
            // A clean applicant: agreeing fields, fields of two kinds and a passed requirement find nothing and warn.
            Assert.False(Inspect(Find("CV(Clone)/Name"), Find("GradCert(Clone)/Name")));
            Assert.Equal("Nothing wrong with that.", Text("warningTip"));
            Assert.False(Inspect(Find("CV(Clone)/Name"), Find("CV(Clone)/BirthDate")));
            Assert.False(Inspect(Find("IDCard(Clone)/BirthDate"), Requirement(0)));
            // A custom point: one stress score over the standard.
            Level.currentInterviewCharacter.GetDocument(DocumentEnum.MentalCert).GetField<MentalBIField>().SetRightValue(900);
            Assert.True(Inspect(Find("MentalCert(Clone)/MentalBI")));
            Assert.Equal(InspectPointType.MentalUnstable, Active);
            Assert.True(Decide(false).accurate);

            Assert.True(Inspect(Find("CV(Clone)/Name"), Find("GradCert(Clone)/Name")));
            Decide(false);
            // A field against the broken requirement.
            Assert.True(Inspect(Find("IDCard(Clone)/BirthDate"), Requirement(0)));
            Assert.Equal(InspectPointType.TooOld, Active);
            Decide(false);

            // A QA answer: ask, select the answer, inspect.
            Click("HistoryFeedback");
            Player.RunSeconds(5);
            var answer = Find("Conversation").GetComponentsInChildren<ConversationBubbleUIComponent>().Last();
            Assert.Equal("Everyone said I was the best ever.", answer.GetComponentInChildren<TextMeshProUGUI>().text);
            Assert.True(Inspect(answer.gameObject));
            Assert.Equal(InspectPointType.QAHistoryFeedback, Active);
            Decide(false);

            // A requirement alone, against a certificate not handed in: asking for it shows it, and no point stays.
            Assert.DoesNotContain(Level.currentInterviewCharacter.GetDocuments(DocumentEnum.InternCret), d => d.documentBhv != null);
            Assert.True(Inspect(Requirement(1)));
            Assert.Equal(InspectPointType.None, Active);
            Assert.Equal("Internship certificate", Text("InternCret(Clone)/Title"));
            Assert.False(Level.DayEnd);
            Assert.Equal(InterviewRecord.ResultType.PerfectionHire, Decide(true).resultType);
            Assert.All(Level.interviewRecordQueue, r => Assert.True(r.accurate));
            Assert.True(Level.DayEnd);
        }

        [Fact]
        public void GlobalPointTakesTheFieldWithItsRequirementOnDayTwo()
        {
            StartDay(2);
            Decide(true);
            // Day 2's second applicant carries an ID that expired before the current date.
            Assert.True(Level.currentInterviewCharacter.GetDocument(DocumentEnum.IDCard).GetField<IDExpiryDateField>().Value < Level.CurrentDate);
            Assert.True(Inspect(Find("IDCard(Clone)/IDExpiryDate"), Requirement(0)));
            Assert.Equal(InspectPointType.ExpiredID, Active);
        }

        [Fact]
        public void ThirdFaultEndsTheDayAndEveryDecisionIsRecorded()
        {
            StartDay();
            // Rejecting the clean first applicant counts as a fault too, so these three decisions
            // are three faults and end the day.
            var records = new[] { Decide(false), Decide(false), Decide(true) };
            Assert.Equal(new[] { InterviewRecord.ResultType.PerfectionTrash, InterviewRecord.ResultType.FaultTrash, InterviewRecord.ResultType.FaultHire },
                records.Select(r => r.resultType));
            Assert.All(records, r => Assert.False(r.accurate));
            Assert.True(Level.DayEnd);
            Assert.Equal(3, Level.interviewRecordQueue.Count);
        }

        [Fact]
        public void OvertimeIsOfferedOnceAndAddsItsHour()
        {
            StartDay();
            Player.RunSeconds(310);
            Decide(true);
            Assert.True(Interactable("ContinueWork/button"));
            float max = Level.officeTimer.MaxTime;
            Click("ContinueWork/button");
            Assert.True(Level.OT);
            Assert.False(Level.DayEnd);
            // One hour of a 9-18 day lasting five minutes.
            Assert.Equal(max + 5 * 60 / 9f, Level.officeTimer.MaxTime, 2);
            Click("nextButton");
            Player.RunSeconds(40);
            Decide(true);
            Assert.True(Level.DayEnd);
            Assert.False(Interactable("ContinueWork/button"));
            Assert.True(Interactable("EndToggle/button"));
        }

        [Fact]
        public void EasyDayIsLongerAndItsClockWaitsOnASlowApplicant()
        {
            StartDay(mode: GameModeEnum.Easy);
            // easyModeOfficeTime is in minutes.
            Assert.Equal(Level.LevelConfig.easyModeOfficeTime * 60f, Level.officeTimer.MaxTime);
            Player.RunSeconds(200);
            // The clock stops once one applicant took longer than the single limit (one minute).
            Assert.InRange(Level.officeTimer.Time, 59f, 61f);

            // Overtime adds an hour at the easy day's pace (eight minutes for 9-18), going on from 18:00.
            Level.officeTimer.Finsh(true);
            Decide(true);
            Click("ContinueWork/button");
            Assert.True(Level.OT);
            // 480 seconds for the day plus 480 / 9 ≈ 53.33 for the extra hour.
            Assert.Equal(8 * 60 + 8 * 60 / 9f, Level.officeTimer.MaxTime, 2);
            // 18:00 is 1080 minutes.
            Assert.Equal(18 * 60, Math.Round(Level.GetCurrentTime().TotalMinutes));
        }

        [Fact]
        public void AQuestionOtherThanTheRequirementsOnlyWarns()
        {
            StartDay();
            int tips = 0;
            Action<UIEvent_InterviewShowThanksWarningTip> count = _ => tips++;
            InspectManager.Instance.Subscribe(count);
            try
            {
                // The requirement is about WorkContent while the question is HistoryFeedback; no
                // trigger model is made, whether or not the requirement is at fault, and each
                // attempt shows one warning tip.
                var requirement = new QARequirement(new LevelQAItemConfig { qAItemEnum = InterviewQAItemEnum.WorkContent }, false);
                requirement.SetFault(true);
                InspectManager.Instance.BasicInspectController.TakeInspect(InterviewQAItemEnum.HistoryFeedback, requirement);
                Assert.Null(InspectManager.Instance.waittingTriggerModel);
                Assert.Equal(1, tips);
                requirement.SetFault(false);
                InspectManager.Instance.BasicInspectController.TakeInspect(InterviewQAItemEnum.HistoryFeedback, requirement);
                Assert.Equal(2, tips);
            }
            finally
            {
                // Unsubscribed in finally so the counter cannot outlive the test.
                InspectManager.Instance.UnSubscribe(count);
            }
        }

        [Fact]
        public void AnotherCompanyGivesItsOwnDepartment()
        {
            var companies = SingletonEntity<GameConfigManager>.Instance.GetConfigDict<CompanyConfig>();
            var selector = new CompanyAndDepartmentSelector();
            selector.SetCompanyConfig(companies["PAC"]);
            selector.SetDepartmentId("1");
            Assert.Same(companies["PAC"].departments[0], selector.GetDepartmentConfig());
            // Both companies have a department "1".
            selector.SetCompanyConfig(companies["BRT"]);
            // Department "1" is looked up inside the company that is currently set.
            Assert.Same(companies["BRT"].departments[0], selector.GetDepartmentConfig());
        }

        [Fact]
        public void GenerationGivesEachFaultKindAndTheSameApplicantsForTheSameSlot()
        {
            StartDay();
            var basic = InspectManager.Instance.BasicInspectController;
            var qa = InspectManager.Instance.QAInspectController;
            var found = new System.Collections.Generic.List<string>();
            var names = new System.Collections.Generic.List<string>();
            for (int i = 0; i < 4; i++)
            {
                var character = Level.currentInterviewCharacter;
                names.Add(character.information.name);
                // Fault kinds read as basic label / QA label; the QA part is empty when there is
                // no QA fault.
                found.Add(basic.GetWarningLabelId(character) + "/" + qa.GetWarningLabelId());
                Interview.Publish(new UIEvent_OnClickNextCharacter());
            }
            Assert.Equal("None/", found[0]);
            Assert.Equal("NameMismatch/", found[1]);
            // Only the basic part is pinned for the third applicant.
            Assert.StartsWith("TooOld/", found[2]);
            Assert.Equal("None/QA_HistoryFeedback", found[3]);
            // The papers show the age fault's date.
            var tooOld = Level.interviewRecordQueue.ElementAt(2).character;
            Assert.All(tooOld.Documents.Select(d => d.GetField<BirthDateField>()).Where(f => f != null),
                field => Assert.True(field.Value < Level.CurrentDate.AddYears(-30)));

            var id = Save.GameData.id;
            // Reloading the same day keeps the slot id, and the same slot brings back the same
            // first applicant.
            Game.InterviewIn(Game.GetDayLevelConfig());
            Player.RunSeconds(2);
            Assert.Equal(id, Save.GameData.id);
            Click("EndToggle/button");
            Player.RunSeconds(4);
            Assert.Equal(names[0], Level.currentInterviewCharacter.information.name);
        }

        [Fact]
        public void ScoreItemsFollowTheApplicantInFront()
        {
            StartDay();
            var information = Level.currentInterviewCharacter.information;
            var schools = SingletonEntity<GameConfigManager>.Instance.GetConfigList<SchoolConfig>();
            var internBhv = Level.currentInterviewCharacter.GetDocument(DocumentEnum.InternCret).documentBhv;
            var cvBhv = Level.currentInterviewCharacter.GetDocument(DocumentEnum.CV).documentBhv;
            var intern = ((InternCretDocumentBhv)internBhv).document;
            // Fresh personality and sheet, so nothing the applicant came with meets a score item
            // before the test sets it.
            information.personality = new Information.PersonalityInformation();
            information.employeeSheet = new Information.EmployeeSheetInformation();

            // A new requirement is made for each check, so no state carries between checks.
            bool Scores<T>(IDocumentBhv bhv = null) where T : ScoreRequirement, new() => new T().CanScore(bhv);

            information.school = schools.Find(s => s.GetID() == "Harbor");
            Assert.True(Scores<S10010ScoreRequirement>());
            information.school = schools.Find(s => s.GetID() == "North");
            Assert.False(Scores<S10010ScoreRequirement>());

            intern.GetField<InternTimeField>().SetRightValue(36);
            // 36 scores and 35 does not, and the check holds only for the internship certificate,
            // not the CV.
            Assert.True(Scores<S10020ScoreRequirement>(internBhv));
            Assert.False(Scores<S10020ScoreRequirement>(cvBhv));
            intern.GetField<InternTimeField>().SetRightValue(35);
            Assert.False(Scores<S10020ScoreRequirement>(internBhv));

            information.department = new DepartmentConfig { id = "SIT" };
            Assert.True(Scores<S10030ScoreRequirement>());
            information.department = new DepartmentConfig { id = "sit" };
            // The department id is compared case-sensitively.
            Assert.False(Scores<S10030ScoreRequirement>());

            intern.InternInformation.company.SetCompanyId("PAC");
            intern.InternInformation.company.SetDepartmentId("2");
            // At PAC, department "2" scores and "1" does not.
            Assert.True(Scores<S10060ScoreRequirement>(internBhv));
            intern.InternInformation.company.SetDepartmentId("1");
            Assert.False(Scores<S10060ScoreRequirement>(internBhv));

            information.personality.extroversion = 0.5f;
            // 0.5 does not score, 0.6 does.
            Assert.False(Scores<S10070ScoreRequirement>());
            information.personality.extroversion = 0.6f;
            Assert.True(Scores<S10070ScoreRequirement>());

            information.temporary = true;
            Assert.False(Scores<S10080ScoreRequirement>());

            information.employeeSheet.entryDate = 2063;
            // An entry date of 2063 scores, 2064 does not.
            Assert.True(Scores<S10090ScoreRequirement>());
            information.employeeSheet.entryDate = 2064;
            Assert.False(Scores<S10090ScoreRequirement>());

            information.employeeSheet.performance = EmployeeSheetPerformanceLevel.High;
            Assert.True(Scores<S10100ScoreRequirement>());
            information.employeeSheet.performance = EmployeeSheetPerformanceLevel.Medium;
            Assert.False(Scores<S10100ScoreRequirement>());
        }
    }
}
