using System;
using GardeRen.Core.Singletons;
using GardeRen.Localization;
using ResumePlease;
using ResumePlease.Interview;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.Helpers;
using ResumePlease.UI.Start;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.UiDriver;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The title screen's Setting menu, key rebinding, language, audio and cursor; each test puts back what it changes.</summary>
    [Collection("Game")]
    public class SettingsTests : IDisposable
    {
        private static GameSettingManager Settings => SingletonEntity<GameSettingManager>.Instance;
        private static GameLocalizationManager Localization => SingletonEntity<GameLocalizationManager>.Instance;

        /// <summary>The title screen with its Setting menu open on the given page.</summary>
        private static Transform OpenSetting(string page)
        {
            var title = (StartUIPanel)Top;
            Click(title.setting.gameObject);
            // Tabs are named "<page>Tab" and pages "<page>Page".
            Click(title.settingPanel.transform.Find("tabs/" + page + "Tab").gameObject);
            return title.settingPanel.transform.Find(page + "Page");
        }

        private static string Text(Transform t, string path) => t.Find(path).GetComponent<TMP_Text>().text;

        public void Dispose()
        {
            var title = (StartUIPanel)Top;
            // Runs after every test, including those that never opened the menu, and requires the
            // panel to end up closed.
            Click(title.settingPanel.transform.Find("closeButton").gameObject);
            Assert.False(title.settingPanel.activeSelf);
        }

        [Fact]
        public void DisplaySettingsAreAppliedKeptAndUsedForDates()
        {
            var page = OpenSetting("normal").GetComponent<NormalSettingPageMenuUI>();
            int published = 0;
            Action<Event_DataFormatChanged> onChanged = _ => published++;
            SingletonEntity<GameManager>.Instance.Subscribe(onChanged);

            // Resolution index 3 is 1600x900; index 2, restored below, is 1920 wide.
            page.resolution.value = 3;
            page.fullscreen.isOn = false;
            page.dateFormatDrop.value = 2;

            Assert.Equal((1600, 900, false), (Screen.width, Screen.height, Screen.fullScreen));
            // Fullscreen is stored as 0 or 1.
            Assert.Equal(("1600x900", 0, 2), (PlayerPrefs.GetString("Resolution"), PlayerPrefs.GetInt("Fullscreen"), PlayerPrefs.GetInt("DateTimeFormat")));
            // Only the date format change publishes; resolution and fullscreen do not.
            Assert.Equal(1, published);
            // Format index 2 is month-day-year.
            Assert.Equal(DateTimeHelper.GetDateTime(2).ToString("MM-dd-yyyy"), DateTimeHelper.GetDateString(2));

            // The handler is removed before the values are restored.
            SingletonEntity<GameManager>.Instance.UnSubscribe(onChanged);
            page.resolution.value = 2;
            page.fullscreen.isOn = true;
            page.dateFormatDrop.value = 0;
            Assert.Equal((1920, true), (Screen.width, Screen.fullScreen));
        }

        [Fact]
        public void UnknownStoredDateFormatFallsBackToTheFirst()
        {
            // 9 is past the known formats, so Setup falls back to index 0, year-month-day.
            PlayerPrefs.SetInt("DateTimeFormat", 9);
            Settings.Setup();
            Assert.Equal(0, Settings.GetDateTimeFormatIndex(Settings.currentDateFormat));
            Assert.Equal(DateTimeHelper.GetDateTime(1).ToString("yyyy-MM-dd"), DateTimeHelper.GetDateString(1));
            // Puts the stored format back to the default for the tests that follow.
            PlayerPrefs.SetInt("DateTimeFormat", 0);
        }

        [Fact]
        public void LanguageButtonChangesShownLabelsAndFonts()
        {
            var page = OpenSetting("language");
            var title = Top.transform;
            var before = Localization.CurrentLanguage;

            page.GetComponent<LanguageFontSettings>().japaneseButton.onClick.Invoke();

            Assert.Equal(Language.Japanese, Localization.CurrentLanguage);
            Assert.Equal("Japanese", PlayerPrefs.GetString("Language"));
            var label = title.Find("setting/Text").GetComponent<TMP_Text>();
            Assert.Equal(GameLocalizationManager.GetTranslation("UI", "Start_Setting"), label.text);
            Assert.NotEqual("Setting", label.text);
            // The Japanese font is picked by its "_Japanese" name suffix.
            Assert.EndsWith("_Japanese", label.font.name);

            Localization.SetCurrentLanguage(before);
            Assert.Equal("Setting", label.text);
        }

        [Fact]
        public void KeyRebindShowsTheKeyIsKeptAndResets()
        {
            var row = OpenSetting("shortcut").Find("nextPage").GetComponent<KeyBindTable>();
            var saved = SingletonEntity<GameSaveManager>.Instance.PlayerData.inputKeyBindings;

            row.BindButton.onClick.Invoke();
            Assert.Equal("Press a key (Esc cancels)", Text(row.transform, "bind/Text"));
            // A frame lets the rebinding start before the key is pressed.
            Player.Frame();
            Press(KeyCode.K);

            Assert.Equal("K", Text(row.transform, "bind/Text"));
            // Overrides are stored as a control path per action, then per device.
            Assert.Equal("/Keyboard/k", saved["NextPage"]["Keyboard"]);
            Assert.True(row.ResetButton.gameObject.activeSelf);

            row.ResetButton.onClick.Invoke();
            Assert.Equal("E", Text(row.transform, "bind/Text"));
            // Reset restores the default E and removes the keyboard override entry.
            Assert.False(saved["NextPage"].ContainsKey("Keyboard"));
            Assert.False(row.ResetButton.gameObject.activeSelf);
        }

        [Fact]
        public void EscapeCancelsARebindAndLeavesTheBinding()
        {
            var row = OpenSetting("shortcut").Find("previousPage").GetComponent<KeyBindTable>();
            var action = GameInputController.Instance.PlayerInput.UI.PreviousPage;

            row.BindButton.onClick.Invoke();
            Player.Frame();
            Press(KeyCode.Escape);

            Assert.Equal("Q", Text(row.transform, "bind/Text"));
            // A cancelled rebind writes no entry for the action.
            Assert.False(SingletonEntity<GameSaveManager>.Instance.PlayerData.inputKeyBindings.ContainsKey("PreviousPage"));
            // The action is enabled again after the cancel.
            Assert.True(action.enabled);
            // The Escape went to the rebinding, not to the close button's Cancel action.
            Assert.True(row.gameObject.activeInHierarchy);
        }

        [Fact]
        public void AudioPlaysTitleMusicKeepsVolumesAndRefusesAnUnknownTag()
        {
            var audio = GameAudioManager.Instance;
            Assert.Equal("Audio/BGM/MainMenu", audio.bgmSource.clip.name);
            Assert.True(audio.bgmSource.isPlaying);

            var slider = OpenSetting("normal").Find("audio/musicSlider").GetComponent<Slider>();
            slider.value = 0.5f;
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("MusicVolumePref"));
            Resources.Load<AudioMixer>("AudioAssets/Main").GetFloat("MusicVolume", out var dB);
            // 20·log10(0.5) ≈ −6.02 dB, to two decimal places.
            Assert.Equal(-6.02f, dB, 2);
            // Restores full music volume.
            slider.value = 1f;

            // A switch during the pause's fade stops that fade with it: the new track plays at full volume.
            audio.PauseBgm();
            Player.RunSeconds(0.5f);
            audio.SwitchBgm(BGMTagEnum.Interview, false);
            Player.RunSeconds(0.5f);
            Assert.Equal(1f, audio.bgmSource.volume);
            audio.SwitchBgm(BGMTagEnum.MainMenu, false);

            audio.PlaySoundEffect(AudioTagEnum.Tip1);
            Assert.Equal("Audio/SFX/Tip1", audio.sfxSource.LastOneShot.name);
            // Assert.Throws needs exactly Exception, not a subclass.
            Assert.Throws<Exception>(() => audio.PlaySoundEffect(AudioTagEnum.None));
        }

        [Fact]
        public void TitleButtonHighlightsWithSounds()
        {
            var title = (StartUIPanel)Top;
            var sound = title.GetComponentInChildren<SoundManager>();
            Player.RunSeconds(0.6f);

            PointerSimulator.Click(title.setting.gameObject);

            Assert.True(title.setting.transform.Find("highlight").gameObject.activeSelf);
            Assert.Equal(sound.btnClick, sound.buttonSound.LastOneShot);
            Assert.True(title.settingPanel.activeSelf);
        }

        [Fact]
        public void CursorShowsCanSelectOverAQAFieldAndDrawsItInGame()
        {
            var field = new GameObject("field");
            field.AddComponent<QADocumentFieldBhv>();
            // The field is placed directly under the pointer, with nothing else there.
            EventSystem.PointerTargets.Clear();
            EventSystem.PointerTargets.Add(field);
            CursorManager.Instance.SetInspectState(InspectState.QA);
            CursorManager.Instance.SetVimCursorState(true);

            // The cursor updates over frames, not at once.
            Player.RunSeconds(0.2f);
            Assert.Equal("Cursors/QA_CanSelect", Cursor.current.name);
            // In game the system pointer is off, and the mode's sprite is drawn at the pointer.
            var drawn = CursorManager.Instance.GetComponentInChildren<Image>();
            Assert.Equal(("Cursors/QA_CanSelect", Input.mousePosition), (drawn.sprite.name, drawn.transform.position));

            CursorManager.Instance.SetVimCursorState(false);
            CursorManager.Instance.SetInspectState(InspectState.Basic);
            EventSystem.PointerTargets.Clear();
            Object.Destroy(field);
            // One frame lets the cursor go back to the basic default once the field is gone.
            Player.Frame();
            Assert.Equal("Cursors/Basic_Default", Cursor.current.name);
        }
    }
}
