using System.Linq;
using System.Reflection;
using GardeRen.Core.Singletons;
using ResumePlease;
using ResumePlease.UI.SecondaryRight;
using ResumePlease.UI.Start;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.UiDriver;

namespace Game.Tests
{
    /// <summary>The generic UI behaviours on the title, the load list and the interview screen.</summary>
    [Collection("Game")]
    public class UiBehaviourTests
    {
        private static GameUIManager UI => SingletonEntity<GameUIManager>.Instance;

        private static void SetDeviceKind(InputDeviceKind kind) =>
            typeof(GameInputController).GetMethod("SetDeviceKind", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(GameInputController.Instance, new object[] { kind });

        [Fact]
        public void SettingTabsKeepOnePageOn()
        {
            var panel = ((StartUIPanel)Top).settingPanel.transform;
            panel.gameObject.SetActive(true);
            string[] Pages() => new[] { "normalPage", "shortcutPage", "languagePage" }.Where(p => panel.Find(p).gameObject.activeSelf).ToArray();
            Assert.Equal(new[] { "normalPage" }, Pages());
            Click(panel.Find("tabs/languageTab").gameObject);
            Click(panel.Find("tabs/languageTab").gameObject);
            Assert.Equal(new[] { "languagePage" }, Pages());
            Click(panel.Find("tabs/normalTab").gameObject);
            panel.gameObject.SetActive(false);
        }

        [Fact]
        public void LoadListScrollStaysInItsBounds()
        {
            var list = UI.PushPanel(UIPanelEnum.Load).GetComponent<DIYscroll>();
            list.content.sizeDelta = new Vector2(100, 700);
            list.content.anchoredPosition = new Vector2(0, -50);
            Player.Frame();
            Assert.Equal(0f, list.content.anchoredPosition.y);
            list.content.anchoredPosition = new Vector2(0, 900);
            Player.Frame();
            Assert.Equal(600f, list.content.anchoredPosition.y);
            UI.PopPanel();
        }

        [Fact]
        public void RubyTextSitsAboveItsBody()
        {
            var bubble = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Interview/InterviewerBubble"));
            var ruby = bubble.GetComponentInChildren<TMPRubyText>();
            ruby.SetText("あ<r=か>漢</r>い");
            Player.Frame();
            var main = ruby.GetComponent<TextMeshProUGUI>();
            var top = main.transform.Find("rubyText").GetComponent<TextMeshProUGUI>();
            Assert.Equal(("あ漢い", "か", true), (main.text, top.text, top.gameObject.activeSelf));
            var glyph = main.textInfo.characterInfo[1];
            Assert.Equal(new Vector3((glyph.bottomLeft.x + glyph.topRight.x) / 2, glyph.topLeft.y + 2), top.transform.localPosition);
            Assert.Equal(main.fontSize * 0.4f, top.fontSize);
            UnityEngine.Object.Destroy(bubble);
        }

        [Fact]
        public void InterviewWidgetsFocusLoopScrollAndSwitch()
        {
            var game = SingletonEntity<GameManager>.Instance;
            game.NewGame(GameModeEnum.Normal, true, false);
            Player.RunSeconds(2);
            var panel = Top.transform;
            try
            {
                // The tutorial group turns its first entry on when it comes back with none on.
                var tutorial = panel.Find("SecondaryPanel/RightPanel/Tutorial").gameObject;
                tutorial.SetActive(false);
                foreach (var toggle in tutorial.GetComponentsInChildren<Toggle>(true)) toggle.isOn = false;
                tutorial.SetActive(true);
                Assert.True(tutorial.transform.Find("ClockInEntry").GetComponent<Toggle>().isOn);

                // A wiki entry shows its highlight while the pointer is over it.
                Click(panel.Find("SecondaryPanel/RightPanel/WikiTab").gameObject);
                var entry = panel.GetComponentInChildren<WikiEntryToggle>().gameObject;
                entry.GetComponent<ToggleStateObject>().OnPointerEnter(null);
                Assert.True(entry.transform.Find("highlight").gameObject.activeSelf);
                entry.GetComponent<ToggleStateObject>().OnPointerExit(null);
                Assert.False(entry.transform.Find("highlight").gameObject.activeSelf);

                var wiki = panel.GetComponentInChildren<MultiTemplate>(true);
                Assert.Equal("ViewB", wiki.SetActiveTemplate(1).name);
                Assert.Equal((false, 1), (wiki.Templates[0].activeSelf, wiki.Current));

                // The warning light holds, then fades out.
                var light = panel.Find("warningLight").GetComponent<Image>();
                light.gameObject.SetActive(true);
                Player.RunSeconds(3.5f);
                Assert.Equal(1f, light.color.a);
                Player.RunSeconds(2);
                Assert.InRange(light.color.a, 0.3f, 0.7f);
                light.gameObject.SetActive(false);

                // The dot follows the conversation's scrollbar handle, whose size is kept fixed.
                var bar = panel.Find("Conversation/Scrollbar");
                panel.Find("Conversation").GetComponent<ConversationUpdate>().ScrollToBottom();
                Player.Frame();
                Assert.Equal((0f, 0.2f), (bar.GetComponent<Scrollbar>().value, bar.GetComponent<Scrollbar>().size));
                Assert.Equal(-160f, bar.Find("dot").localPosition.y, 3);
                panel.Find("Conversation").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
                Player.Frame();
                Assert.Equal(160f, bar.Find("dot").localPosition.y, 3);

                // With a gamepad, the pause settings take the focus and give it back to their button; the dropdown applies
                // the listed size.
                var size = (Screen.width, Screen.height);
                Press(KeyCode.Escape);
                SetDeviceKind(InputDeviceKind.Gamepad);
                Click(panel.Find("PauseMenu/Menu/settingBtn").gameObject);
                Assert.Equal("musicSlider", EventSystem.current.currentSelectedGameObject.name);
                var resolution = panel.Find("PauseMenu/Menu/Setting/resolution").GetComponent<TMP_Dropdown>();
                Assert.Equal("1366 x 768", resolution.options[2].text);
                resolution.value = 2;
                Assert.Equal((1366, 768), (Screen.width, Screen.height));
                Click(panel.Find("PauseMenu/Menu/Setting/closeButton").gameObject);
                Assert.Equal("settingBtn", EventSystem.current.currentSelectedGameObject.name);
                Screen.SetResolution(size.width, size.height, Screen.fullScreen);
            }
            finally
            {
                SetDeviceKind(InputDeviceKind.Keyboard);
                Time.timeScale = 1f;
                PausedMenuInterview.GameIsPaused = false;
                game.ToStart();
                Player.RunSeconds(2);
                SingletonEntity<GameSaveManager>.Instance.NewGameData();
            }
        }
    }
}
