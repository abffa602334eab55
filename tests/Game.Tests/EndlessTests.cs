using System;
using System.Collections.Generic;
using System.Linq;
using GardeRen.Core.Singletons;
using ResumePlease;
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.CustomMode;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Level;
using ResumePlease.UI;
using ResumePlease.UI.Settlement;
using ResumePlease.UI.Start;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.UiDriver;

namespace Game.Tests
{
    /// <summary>
    /// Endless (custom) mode: the panel on the title, the set-up, the generated day, the custom settlement and the best
    /// score. Each test puts the cleared flag and the best scores back.
    /// </summary>
    [Collection("Game")]
    public class EndlessTests : IDisposable
    {
        private static GameManager Game => SingletonEntity<GameManager>.Instance;
        private static PlayerData Saved => SingletonEntity<GameSaveManager>.Instance.PlayerData;
        private static Dictionary<CustomModeType, int> Best => Saved.statisticData.customModeMaxScore;
        /// <summary>
        /// The snapshot is taken per test, because xUnit creates a new instance for each one.
        /// </summary>
        private readonly bool _cleared = Saved.hasClearedGame;
        /// <summary>
        /// This is a copy, so Best.Clear() in Dispose does not empty it before it is read back.
        /// </summary>
        private readonly Dictionary<CustomModeType, int> _best = new Dictionary<CustomModeType, int>(Best);

        public void Dispose()
        {
            Saved.hasClearedGame = _cleared;
            Best.Clear();
            foreach (var item in _best) Best[item.Key] = item.Value;
            SingletonEntity<GameSaveManager>.Instance.SavePlayerData();
            Game.ToStart();
            Player.RunSeconds(2);
        }

        /// <summary>
        /// Paths are relative to the top panel. Transform.Find returns null for a missing path, so
        /// the GetComponent calls that follow fail.
        /// </summary>
        private static Transform Screen(string path) => Top.transform.Find(path);

        private static Toggle Switch(string name) => Screen("customModePanel/" + name).GetComponent<Toggle>();

        /// <summary>A cleared game back on the title, the Endless button clicked.</summary>
        private static CustomModePanel OpenPanel()
        {
            // The Endless button only opens the panel for a cleared game.
            Saved.hasClearedGame = true;
            Game.ToStart();
            Player.RunSeconds(2);
            Click("endlessButton");
            return Screen("customModePanel").GetComponent<CustomModePanel>();
        }

        private static CustomModeModel Model(CustomModeType type, params CustomModeCharacterType[] types)
        {
            // A fixed seed keeps the generated days repeatable. The documentTypes initializer adds
            // to the model's existing list, so that list must not be null.
            var model = new CustomModeModel { randomSeed = 5, type = type, qaEnabled = true, documentTypes = { DocumentEnum.CV, DocumentEnum.IDCard, DocumentEnum.GradCert, DocumentEnum.InternCret } };
            // UnionWith ignores duplicates, so passing the same type twice adds it only once.
            model.characterTypes.UnionWith(types);
            return model;
        }

        [Fact]
        public void EndlessButtonOpensThePanelAfterAClearedGame()
        {
            Assert.True(OpenPanel().gameObject.activeInHierarchy);
            Assert.True(Screen("endlessButton").GetComponent<Button>().interactable);
        }

        [Fact]
        public void SetUpKeepsOneTypeOnAndEachTypeForcesItsIdDocument()
        {
            var panel = OpenPanel();
            // Social starts on next to Graduate. Switching it off leaves Graduate as the only
            // type, and its switch locks.
            Click("customModePanel/Social");
            Assert.False(Switch("Graduate").interactable);
            Assert.False(Screen("customModePanel/PermanentID").gameObject.activeSelf);
            Assert.False(Switch("IDCard").interactable);

            Click("customModePanel/Social");
            Click("customModePanel/Graduate");
            Assert.False(Switch("Social").interactable);
            Assert.False(Screen("customModePanel/IDCard").gameObject.activeSelf);
            Assert.True(Switch("PermanentID").isOn);
            Assert.False(Switch("PermanentID").interactable);
            // One step from the default mode selects Mode2.
            Click("customModePanel/_customModeSelectEntry/_nextButton");
            Click("customModePanel/_enableQAToggle");

            var model = panel.GetCustomModeModel();
            Assert.Equal(new[] { CustomModeCharacterType.Social }, model.characterTypes);
            // The CV stays; the documents of the graduate type go with it.
            Assert.Equal(new[] { DocumentEnum.CV, DocumentEnum.PermanentID }, model.documentTypes);
            Assert.Equal(CustomModeType.Mode2, model.type);
            Assert.False(model.qaEnabled);
        }

        [Fact]
        public void StartPlaysTheGeneratedDayAndTheSameSeedCallsTheSameApplicants()
        {
            OpenPanel();
            Click("customModePanel/_startButton");
            ClockIn();
            var level = LevelManager.Instance;
            Assert.Equal(CustomModeType.Mode1, level.LevelConfig.customModeType);
            // The generated day must use the panel model's seed, so that regenerating it below
            // calls the same applicants.
            Assert.Equal(CustomModeLevelConfigGenerator.CurrentModel.randomSeed, level.LevelConfig.randomSeed);
            var names = new List<string>();
            for (int i = 0; i < 4; i++)
            {
                names.Add(level.currentInterviewCharacter.information.name);
                SingletonEntity<InterviewManager>.Instance.Publish(new UIEvent_OnClickNextCharacter());
            }

            // Regenerating from the same model must produce the same four names in the same order.
            Game.InterviewIn(CustomModeLevelConfigGenerator.GenerateConfig(CustomModeLevelConfigGenerator.CurrentModel));
            ClockIn();
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(names[i], LevelManager.Instance.currentInterviewCharacter.information.name);
                SingletonEntity<InterviewManager>.Instance.Publish(new UIEvent_OnClickNextCharacter());
            }
        }

        [Fact]
        public void CustomSettlementKeepsTheBestScoreAndGoesBackToTheTitle()
        {
            Saved.hasClearedGame = true;
            // With no earlier best, the day's score is always recorded, even a low one.
            Best.Remove(CustomModeType.Mode2);
            // Mode2 allows one fault, so the day ends at the first faulty hire.
            Game.InterviewIn(CustomModeLevelConfigGenerator.GenerateConfig(Model(CustomModeType.Mode2, CustomModeCharacterType.Graduate, CustomModeCharacterType.Social)));
            ClockIn();
            // Everyone hired: the first faulty applicant is the one fault that ends the day.
            while (!LevelManager.Instance.DayEnd) Decide(true);
            Click("SecondaryPanel/Left/EndToggle/button");

            var model = SingletonEntity<InterviewManager>.Instance.settlementModel;
            Assert.True(model.accurateCount > 0);
            // Only the hire that ended the day is wrong.
            Assert.Equal(model.totalCount - 1, model.accurateCount);
            Assert.IsType<CustomSettlementPanel>(Top);
            // Accuracy is shown with no decimals, so 83.3 appears as "83%".
            Assert.Equal($"{model.accuracy:F0}%", Screen("totalPerformanceText").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(model.accurateCount, Best[CustomModeType.Mode2]);

            Click("nextDay");
            Player.RunSeconds(2);
            Assert.IsType<StartUIPanel>(Top);
            Click("endlessButton");
            Click("customModePanel/_customModeSelectEntry/_nextButton");
            Assert.Equal($"Best: {model.accurateCount}", Screen("customModePanel/_customModeSelectEntry/_maxScoreText").GetComponent<TextMeshProUGUI>().text);
        }

        [Fact]
        public void ApplicantsBringNoDocumentTheSetUpSwitchedOff()
        {
            var model = Model(CustomModeType.Mode3, CustomModeCharacterType.Graduate);
            model.documentTypes.RemoveAll(item => item == DocumentEnum.GradCert || item == DocumentEnum.InternCret);
            Game.InterviewIn(CustomModeLevelConfigGenerator.GenerateConfig(model));
            ClockIn();
            var character = LevelManager.Instance.currentInterviewCharacter;
            Assert.NotNull(character.GetDocument(DocumentEnum.CV));
            Assert.Empty(character.GetDocuments(DocumentEnum.GradCert).Concat(character.GetDocuments(DocumentEnum.InternCret)));
        }

        [Fact]
        public void GeneratorSetsEachModesLimits()
        {
            var one = CustomModeLevelConfigGenerator.GenerateConfig(Model(CustomModeType.Mode1, CustomModeCharacterType.Graduate));
            // The tuples are compared field by field: time limit off, fault limit on, and the
            // limit count.
            Assert.Equal((false, true, 3), (one.unlimitedTime, one.limitFaultCount, one.faultCountLimit));
            var two = CustomModeLevelConfigGenerator.GenerateConfig(Model(CustomModeType.Mode2, CustomModeCharacterType.Graduate));
            Assert.Equal((true, true, 1), (two.unlimitedTime, two.limitFaultCount, two.faultCountLimit));
            var three = CustomModeLevelConfigGenerator.GenerateConfig(Model(CustomModeType.Mode3, CustomModeCharacterType.Graduate));
            Assert.Equal((true, false), (three.unlimitedTime, three.limitFaultCount));
            // A mode of NONE has no limits to set, so it throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => CustomModeLevelConfigGenerator.GenerateConfig(Model(CustomModeType.NONE, CustomModeCharacterType.Graduate)));
        }

        [Fact]
        public void GeneratorMixesOnlyTheChosenTypesAndHalfOfTheWeightIsFaulty()
        {
            List<LevelCharacterGenerateConfig.CharacterWithWeightConfig> Pool(params CustomModeCharacterType[] types) =>
                CustomModeLevelConfigGenerator.GenerateConfig(Model(CustomModeType.Mode3, types)).characters.Single().characters;
            InterviewCharacterConfig.ApplicantCategory Category(LevelCharacterGenerateConfig.CharacterWithWeightConfig item) => item.character.character.config.applicantCategory;

            Assert.All(Pool(CustomModeCharacterType.Graduate), item => Assert.Equal(InterviewCharacterConfig.ApplicantCategory.Intern, Category(item)));
            Assert.All(Pool(CustomModeCharacterType.Social), item => Assert.Equal(InterviewCharacterConfig.ApplicantCategory.Adult, Category(item)));
            var both = Pool(CustomModeCharacterType.Graduate, CustomModeCharacterType.Social);
            Assert.Equal(2, both.Select(Category).Distinct().Count());
            // This sums the weights for each fault type, not the number of entries.
            var kinds = both.GroupBy(item => item.character.faultConfig.faultType).ToDictionary(g => g.Key, g => g.Sum(item => item.weight));
            Assert.Equal(new[] { GenerateCharacterFaultType.None, GenerateCharacterFaultType.Requirement, GenerateCharacterFaultType.FaultTemplate, GenerateCharacterFaultType.QA }, kinds.Keys);
            // Integer halving applies. With a total weight of 200, None must fall between 80 and
            // 120.
            Assert.InRange(kinds[GenerateCharacterFaultType.None] - kinds.Values.Sum() / 2, -20, 20);
        }
    }
}
