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

        /// <summary>
        /// SetDeviceKind is non-public and reached by name, so renaming it breaks this at run time,
        /// not at compile time.
        /// </summary>
        private static void SetDeviceKind(InputDeviceKind kind) =>
            typeof(GameInputController).GetMethod("SetDeviceKind", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(GameInputController.Instance, new object[] { kind });

        [Fact]
        public void SettingTabsKeepOnePageOn()
        {
            var panel = ((StartUIPanel)Top).settingPanel.transform;
            panel.gameObject.SetActive(true);
            // Lists the active pages in a fixed order, so the comparison also catches two pages on
            // at once.
            string[] Pages() => new[] { "normalPage", "shortcutPage", "languagePage" }.Where(p => panel.Find(p).gameObject.activeSelf).ToArray();
            Assert.Equal(new[] { "normalPage" }, Pages());
            Click(panel.Find("tabs/languageTab").gameObject);
            // A second click on the selected tab must keep its page on rather than toggle it off.
            Click(panel.Find("tabs/languageTab").gameObject);
            Assert.Equal(new[] { "languagePage" }, Pages());
            // The normal tab is restored because the settings panel is shared with later tests.
            Click(panel.Find("tabs/normalTab").gameObject);
            panel.gameObject.SetActive(false);
        }

        [Fact]
        public void LoadListScrollStaysInItsBounds()
        {
            var list = UI.PushPanel(UIPanelEnum.Load).GetComponent<DIYscroll>();
            // The content is 700 tall, and the test expects the position to clamp to 0 below and
            // 600 above.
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
            // The base text keeps 漢 and the ruby text "か" goes to the child object.
            ruby.SetText("あ<r=か>漢</r>い");
            Player.Frame();
            var main = ruby.GetComponent<TextMeshProUGUI>();
            var top = main.transform.Find("rubyText").GetComponent<TextMeshProUGUI>();
            Assert.Equal(("あ漢い", "か", true), (main.text, top.text, top.gameObject.activeSelf));
            // Index 1 is 漢 in "あ漢い".
            var glyph = main.textInfo.characterInfo[1];
            // The ruby is centred over the glyph and sits 2 units above its top.
            Assert.Equal(new Vector3((glyph.bottomLeft.x + glyph.topRight.x) / 2, glyph.topLeft.y + 2), top.transform.localPosition);
            // The ruby uses 40% of the body size, so a body of 20 gives 8.
            Assert.Equal(main.fontSize * 0.4f, top.fontSize);
            UnityEngine.Object.Destroy(bubble);
        }

        [Fact]
        public void HoverZonesAndTheSlidingPanelHideWhatTheyShowed()
        {
            var root = new GameObject("hoverTest");
            var area = root.AddComponent<HoverInteractiveArea>();
            HoverInteractiveArea.HoverZone Zone(float x)
            {
                var rect = new GameObject("zone", typeof(RectTransform)).GetComponent<RectTransform>();
                rect.SetParent(root.transform);
                rect.position = new Vector3(x, 0);
                // With the default centre pivot the zones span -50..50 and 150..250, so x = 400 is
                // outside both.
                rect.sizeDelta = new Vector2(100, 100);
                var tooltip = new GameObject("tooltip");
                tooltip.transform.SetParent(root.transform);
                return new HoverInteractiveArea.HoverZone { zoneRect = rect, tooltipWindow = tooltip };
            }
            area.hoverZones = new[] { Zone(0), Zone(200) };
            void Move(float x, float seconds)
            {
                Input.mousePosition = new Vector3(x, 0);
                area.OnPointerMove(new PointerEventData(EventSystem.current) { position = new Vector2(x, 0) });
                Player.RunSeconds(seconds);
            }
            // Straight from one zone into the next: only the new zone's tooltip shows.
            Move(0, 0.3f);
            Move(200, 0.3f);
            Assert.Equal((false, true), (area.hoverZones[0].tooltipWindow.activeSelf, area.hoverZones[1].tooltipWindow.activeSelf));
            // Out and back in before the buffer ends: the tooltip stays.
            Move(400, 0.3f);
            // The pointer was away for only 0.3 s, which is shorter than the buffer, so the
            // tooltip must not hide.
            Move(200, 1f);
            Assert.True(area.hoverZones[1].tooltipWindow.activeSelf);
            // The mouse goes back to a fixed point so later tests don't start inside a zone.
            Input.mousePosition = new Vector3(960, 540, 0);

            // The sliding panel hides the background it showed once it has closed.
            var panel = new GameObject("panel", typeof(RectTransform)).AddComponent<UIopenclose>();
            panel.transform.SetParent(root.transform);
            panel.background = new GameObject("background");
            panel.background.transform.SetParent(root.transform);
            panel.Open();
            Player.RunSeconds(1);
            Assert.True(panel.background.activeSelf);
            panel.Close();
            Player.RunSeconds(1);
            Assert.False(panel.background.activeSelf);
            Object.Destroy(root);
        }

        [Fact]
        public void InterviewWidgetsFocusLoopScrollAndSwitch()
        {
            var game = SingletonEntity<GameManager>.Instance;
            game.NewGame(GameModeEnum.Normal, true, false);
            Player.RunSeconds(2);
            var panel = Top.transform;
            // The finally block undoes the pause, the device kind and the new game even when an
            // assert fails.
            try
            {
                // The tutorial group turns its first entry on when it comes back with none on.
                var tutorial = panel.Find("SecondaryPanel/RightPanel/Tutorial").gameObject;
                // The toggles are cleared while the group is inactive so that re-enabling it is
                // what turns the first entry on.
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
                // Switching templates deactivates the previous one and updates Current.
                Assert.Equal((false, 1), (wiki.Templates[0].activeSelf, wiki.Current));

                // The warning light holds, then fades out.
                var light = panel.Find("warningLight").GetComponent<Image>();
                light.gameObject.SetActive(true);
                Player.RunSeconds(3.5f);
                // At 3.5 s the light is still fully opaque, and by 5.5 s it is partway through the
                // fade.
                Assert.Equal(1f, light.color.a);
                Player.RunSeconds(2);
                Assert.InRange(light.color.a, 0.3f, 0.7f);
                light.gameObject.SetActive(false);

                // The dot follows the conversation's scrollbar handle, whose size is kept fixed.
                var bar = panel.Find("Conversation/Scrollbar");
                panel.Find("Conversation").GetComponent<ConversationUpdate>().ScrollToBottom();
                Player.Frame();
                Assert.Equal((0f, 0.2f), (bar.GetComponent<Scrollbar>().value, bar.GetComponent<Scrollbar>().size));
                // The dot sits at -160 at the bottom and +160 at the top, checked to 3 decimals.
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
                // The pause changes Time.timeScale and the static paused flag, and both outlive
                // this test.
                Time.timeScale = 1f;
                PausedMenuInterview.GameIsPaused = false;
                game.ToStart();
                Player.RunSeconds(2);
                // The save data is reset so later tests don't see this game's progress.
                SingletonEntity<GameSaveManager>.Instance.NewGameData();
            }
        }
    }
}
