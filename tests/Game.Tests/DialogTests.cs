using System;
using System.Collections.Generic;
using System.Linq;
using BrabeLio.Configs;
using BrabeLio.DialogSystem;
using BrabeLio.DialogSystem.Utils;
using BrabeLio.Localization;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;
using ResumePlease;
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.UI.Assistant;
using ResumePlease.Interview;
using Steamworks;
using TMPro;
using UnityEngine;
using Xunit;
using static Game.Tests.UiDriver;

namespace Game.Tests
{
    /// <summary>
    /// Tests in the "Game" collection share one GameFixture and run one after another, so each test
    /// has to leave panels, dialogs and event handlers as it found them.
    /// </summary>
    [Collection("Game")]
    public class DialogTests
    {
        private static DialogSystemManager Manager => SingletonEntity<DialogSystemManager>.Instance;

        private static UTriggerManager Triggers => SingletonEntity<UTriggerManager>.Instance;

        private readonly GameFixture _game;

        public DialogTests(GameFixture game) => _game = game;

        /// <summary>A fresh slot, with the UTriggers bound to it as entering a game does.</summary>
        private static GameData NewGame()
        {
            var data = SingletonEntity<GameSaveManager>.Instance.NewGameData();
            // The trigger manager is bound to this slot's save data, so completions from an
            // earlier test do not carry over.
            Triggers.Setup(data.uTriggerSaveData, SingletonEntity<GameConfigManager>.Instance.GetConfigList<UTriggerConfig>());
            return data;
        }

        [Fact]
        public void AssistantTalksThroughTheDialogScreen()
        {
            var data = NewGame();
            // The assistant's report reads these back later: 7 candidates, BI +3.50, now 60.00.
            data.BI = 60;
            data.settlementHistories.Add(new InterviewManager.SettlementModel { day = 1, totalCount = 7, addBi = 3.5f });
            var panel = SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Dorm);
            // The dorm panel is popped even when an assert fails, so the next test does not start
            // under it.
            try
            {
                var assistant = panel.GetComponentInChildren<DormAssistantUI>(true);
                var dialog = assistant.dialogComponent.dialogUIController;
                // Speaker and text joined as "name: text", the form the asserts below compare.
                string Line() => dialog.talkCharacterText.text + ": " + dialog.talkTextTmp.text;
                void Advance()
                {
                    // The first press shows the whole line while it is being typed, the next one moves on.
                    if (!dialog.nextButton.activeSelf) Press(KeyCode.Space);
                    Press(KeyCode.Space);
                }
                List<GameObject> Options() => dialog.optionButtons.Where(b => b.gameObject.activeInHierarchy).Select(b => b.gameObject).ToList();

                Click(assistant.collideBox);
                // Shows the whole first line at once, so the assert does not read a half-typed
                // text.
                Press(KeyCode.Space);
                Assert.Equal("A02: Hello, I am A02, the dorm assistant. I keep an eye on your bills and your parcels.", Line());
                Advance();
                Assert.True(Triggers.WasCompleted("UT_A02_FirstTalk"));
                Assert.True(SteamUserStats.GetAchievement("ACH_MEET_A02", out var achieved) && achieved);
                // Option 2 is switched off, so the second button is option 3.
                Assert.Equal(new[] { "How am I doing?", "Anything I should know?", "Good night." },
                    Options().Select(o => o.GetComponentInChildren<TMP_Text>().text));
                Click(Options()[1]);
                Press(KeyCode.Space);
                Assert.Equal("C89: Anything I should know?", Line());
                Advance();
                // A02's answer is a new line being typed; this press shows it whole before it is
                // read.
                Press(KeyCode.Space);
                Assert.Equal("A02: Some bills are still unpaid.", Line());
                Click(dialog.showHistoryButton.gameObject);
                // The history marks the chosen option with "You: " and writes lines as "name:text"
                // with no space, unlike Line().
                Assert.Contains("You: Anything I should know?\nC89:Anything I should know?\nA02:Some bills are still unpaid.", dialog.dialogHistoryText.text);
                Advance();
                Assert.False(assistant.dialogComponent.gameObject.activeSelf);

                // The first talk is over, so the next one takes the other branch.
                Click(assistant.collideBox);
                Press(KeyCode.Space);
                Assert.Equal("A02: Back again? What do you need?", Line());
                Advance();
                Click(Options()[0]);
                Advance();
                Press(KeyCode.Space);
                // The +3.50 comes from the settlement entry; the BI set above still reads 60.00.
                Assert.Equal("A02: You saw 7 candidates today. BI +3.50, now 60.00.", Line());
                Advance();
                Press(KeyCode.Space);
                Assert.Equal("A02: BI 60.00, and it is sunny outside. Get some sleep.", Line());
                Advance();
                Assert.False(Manager.InDialoging);
                Assert.False(assistant.dialogComponent.gameObject.activeSelf);
            }
            finally
            {
                SingletonEntity<GameUIManager>.Instance.PopPanel();
            }
        }

        [Fact]
        public void DialogLeftWithItsScreenDoesNotBlockTheNext()
        {
            NewGame();
            var ui = SingletonEntity<GameUIManager>.Instance;
            DormAssistantUI Open() => ui.PushPanel(UIPanelEnum.Dorm).GetComponentInChildren<DormAssistantUI>(true);
            Click(Open().collideBox);
            Assert.True(Manager.InDialoging);
            // Leaving the dorm midway, as its pause menu's "back to title" does.
            ui.DisposeAllPanel();
            // Panels are torn down over a frame, so InDialoging is read only after it.
            Player.Frame();
            Assert.False(Manager.InDialoging);

            // The first talk never got past its first line, so a fresh dorm must start it again
            // from the greeting.
            var assistant = Open();
            var dialog = assistant.dialogComponent.dialogUIController;
            try
            {
                Click(assistant.collideBox);
                Press(KeyCode.Space);
                Assert.Equal("A02: Hello, I am A02, the dorm assistant. I keep an eye on your bills and your parcels.",
                    dialog.talkCharacterText.text + ": " + dialog.talkTextTmp.text);
            }
            finally
            {
                // Ends the talk before the panels go, so nothing of it is left open for the next
                // test.
                Manager.ForceEndDialog();
                ui.DisposeAllPanel();
            }
        }

        [Fact]
        public void RulesSubGraphIsSplicedInAndLeft()
        {
            var data = NewGame();
            var graph = Resources.Load<DialogSystemNodeGraph>("Dialogs/A02_Day2");
            var lines = new List<string>();
            // Only localization ids are kept, so the asserts compare ids and not localized text.
            Action<int, FormattableLocalizationLabel, object[]> onLabel = (_, label, _) => lines.Add(label.localizationId);
            Manager.playLabelCallback += onLabel;
            try
            {
                List<string> Play(int option)
                {
                    // Play returns the same list each time, so each result has to be compared
                    // before the next call.
                    lines.Clear();
                    Manager.StartDialog(graph);
                    Manager.NextNode();
                    Manager.SelectOption(option);
                    while (Manager.InDialoging) Manager.NextNode();
                    return lines;
                }

                // Option 0 plays the rules sub-graph (Rule1, Rule2), then comes back to this
                // graph's Rules_Known line.
                Assert.Equal(new[] { "Dialog_A02_Rules_First", "Dialog_A02_Option_Yes", "Dialog_A02_Rule1", "Dialog_A02_Rule2", "Dialog_A02_Rules_Known" }, Play(0));
                Assert.Equal(new[] { "Dialog_A02_Rules_First", "Dialog_A02_Rules_Skipped" }, Play(1));

                // With UT_Mail_Parcel completed the talk opens on Rules_Again, and option 2 there
                // sets Easy mode.
                Triggers.CompleteUTrigger(Resources.Load<UTriggerSo>("Configs/UTriggers/UT_Mail_Parcel").config, true);
                Assert.Equal(new[] { "Dialog_A02_Rules_Again", "Dialog_A02_Option_Easy", "Dialog_A02_Easy" }, Play(2));
                Assert.Equal(GameModeEnum.Easy, data.gameMode);
                // Nothing of the last talk is left over: a new talk starts with no temp vars.
                Assert.False(Manager.TryGetTempVar<bool>("heardRules", out _));
            }
            finally
            {
                // The callback lives on the shared manager; a handler left behind would keep
                // filling this list in later tests.
                Manager.playLabelCallback -= onLabel;
            }
        }

        /// <summary>A graph of the given nodes linked one after another, next to last; a string is a line of A02 with that id.</summary>
        private static DialogSystemNodeGraph Chain(params object[] items)
        {
            var graph = ScriptableObject.CreateInstance<DialogSystemNodeGraph>();
            // Borrows the character list of A02_Rules so that characterIndex 1 below names a
            // character.
            graph.characters = Resources.Load<DialogSystemNodeGraph>("Dialogs/A02_Rules").characters;
            foreach (var item in items)
            {
                var node = item as DialogSystemNode ?? ScriptableObject.CreateInstance<DialogSystemLabelNode>();
                if (item is string id)
                {
                    ((DialogSystemLabelNode)node).characterIndex = 1;
                    ((DialogSystemLabelNode)node).label = new FormattableLocalizationLabel { localizationGroup = "Dialog", localizationId = id };
                }
                // Each node's "next" is linked to the following node's "last"; the first node has
                // nothing before it.
                if (graph.nodes.Count > 0) ((DialogSystemNode)graph.nodes[^1]).GetOutputPort("next").Connect(node.GetInputPort("last"));
                node.graph = graph;
                graph.nodes.Add(node);
            }
            return graph;
        }

        private static List<string> PlayedLines(DialogSystemNodeGraph graph, Action whilePlaying)
        {
            var lines = new List<string>();
            Action<int, FormattableLocalizationLabel, object[]> onLabel = (_, label, _) => lines.Add(label.localizationId);
            Manager.playLabelCallback += onLabel;
            try
            {
                // The dialog is force-ended in the finally block, so it never stays open even if
                // whilePlaying throws.
                Manager.StartDialog(graph);
                whilePlaying();
                return lines;
            }
            finally
            {
                Manager.playLabelCallback -= onLabel;
                Manager.ForceEndDialog();
            }
        }

        [Fact]
        public void SubGraphOfOneLineIsEntered()
        {
            var play = ScriptableObject.CreateInstance<DialogSystemPlaySubGraphNode>();
            // The inner graph has a single line between start and end; play must still enter it
            // and then return to the outer graph.
            play.subGraph = Chain(ScriptableObject.CreateInstance<DialogSystemStartNode>(), "Dialog_A02_Rule1", ScriptableObject.CreateInstance<DialogSystemEndNode>());
            var graph = Chain(ScriptableObject.CreateInstance<DialogSystemStartNode>(), play, "Dialog_A02_Rules_Known", ScriptableObject.CreateInstance<DialogSystemEndNode>());
            Assert.Equal(new[] { "Dialog_A02_Rule1", "Dialog_A02_Rules_Known" }, PlayedLines(graph, () =>
            {
                while (Manager.InDialoging) Manager.NextNode();
            }));
        }

        [Fact]
        public void EndedDialogIsNotAdvancedByItsAutoNextLine()
        {
            var graph = Chain(ScriptableObject.CreateInstance<DialogSystemStartNode>(), "Dialog_A02_Rule1", "Dialog_A02_Rule2", ScriptableObject.CreateInstance<DialogSystemEndNode>());
            ((DialogSystemLabelNode)graph.nodes[1]).autoNext = true;
            // The dialog is ended while Rule1 waits on its timer; a second of play must neither
            // record Rule2 nor move currentNode.
            Assert.Equal(new[] { "Dialog_A02_Rule1" }, PlayedLines(graph, () =>
            {
                Manager.ForceEndDialog();
                Player.RunSeconds(1);
            }));
            Assert.Same(graph.nodes[1], Manager.currentNode);

            // Clicked on from its last line into the end, before the line's timer ran out.
            var errors = _game.Errors.Count;
            graph = Chain(ScriptableObject.CreateInstance<DialogSystemStartNode>(), "Dialog_A02_Rule2", ScriptableObject.CreateInstance<DialogSystemEndNode>());
            ((DialogSystemLabelNode)graph.nodes[1]).autoNext = true;
            PlayedLines(graph, () =>
            {
                Manager.NextNode();
                // The line's timer runs out after the dialog has already reached its end node.
                Player.RunSeconds(1);
            });
            Assert.Equal(errors, _game.Errors.Count);
        }

        [Fact]
        public void SceneStartDialogFollowsItsUTrigger()
        {
            NewGame();
            var trigger = Resources.Load<UTriggerSo>("Configs/UTriggers/UT_A02_FirstTalk");
            var first = Resources.Load<DialogSystemNodeGraph>("Dialogs/A02_Day1");
            var again = Resources.Load<DialogSystemNodeGraph>("Dialogs/A02_Day2");

            DialogSystemNodeGraph Started()
            {
                var go = new GameObject("DialogStarter");
                var starter = go.AddComponent<Dialog_OnStartPlay>();
                starter.utriggerCheck = true;
                starter.uTrigger = trigger;
                starter.dialogGraphIfUTriggerCompleted = again;
                starter.dialogGraphIfUTriggerNotCompleted = first;
                // The starter picks its graph on its first frame.
                Player.Frame();
                var graph = Manager.InDialoging ? Manager.graph : null;
                // Ended and destroyed, so the next call starts on an idle manager with only one
                // starter.
                Manager.ForceEndDialog();
                UnityEngine.Object.Destroy(go);
                return graph;
            }

            Assert.Same(first, Started());
            Triggers.CompleteUTrigger(trigger.config, false);
            Assert.Same(again, Started());
        }

        [Fact]
        public void MailEventCompletesItsUTriggerAndQueuesTheParcel()
        {
            var data = NewGame();
            var game = SingletonEntity<GameManager>.Instance;
            game.Publish(new Event_DormIn());
            try
            {
                // No active mail event yet, so this publish must leave UT_Mail_Parcel incomplete.
                SingletonEntity<DormMailContext>.Instance.Publish(new Event_Dorm_MaillEventTrigger());
                Assert.False(Triggers.WasCompleted("UT_Mail_Parcel"));

                // With "Mail_Parcel" active the next publish completes its trigger and queues the
                // DeskLamp parcel, one item to verify.
                data.mailActiveEventIds.Add("Mail_Parcel");
                SingletonEntity<DormMailContext>.Instance.Publish(new Event_Dorm_MaillEventTrigger());
                Assert.True(Triggers.WasCompleted("UT_Mail_Parcel"));
                Assert.Equal(new[] { "DeskLamp" }, data.commoditySaveData.readyGotList);
                Assert.Equal(1, SingletonEntity<DormCommodityContext>.Instance.GetNeedVerifyCount());
            }
            finally
            {
                // Leaves the dorm even when an assert fails.
                game.Publish(new Event_DormOut());
            }
        }
    }
}
