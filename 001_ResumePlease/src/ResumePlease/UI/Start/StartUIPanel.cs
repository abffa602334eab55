/*
 * Main menu panel. OnStart wires the buttons: start opens the mode chooser, and each mode button
 * hides the chooser and starts a new game using the skip-tutorial and keep-level toggles.
 * InitButtons enables continue and load only when save slots exist, and enables endless only after
 * the game is cleared. It runs on start, after a demo-save migration, and on every enter. Entering
 * also subscribes to language changes, sets the menu music and enables navigation after a short
 * delay. Opening Load records whether the background video was playing and pauses it.
 * ResumeBackgroundVideoAfterLoad restarts the video only if it had been playing.
 */
using DG.Tweening;
using ResumePlease;
using ResumePlease.UI.Common;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using GardeRen;
using GardeRen.Core;
using GardeRen.Localization;
using GardeRen.UI;

namespace ResumePlease.UI.Start
{
    public class StartUIPanel : GameUIPanelBhv
    {
        public MigrateDemoSavesMenu migrateDemoSavesMenu;
        public Button continueBtn;
        public Button start;
        public Button load;
        public Button setting;
        public Button exit;
        public Button cGButton;
        public Button endlessButton;
        public GameObject modePanel;
        public Button easyMode;
        public Button normalMode;
        public Button pieceworkMode;
        public GameObject settingPanel;
        public Toggle skipTutorialToggle;
        public Toggle keepLevelToggleToggle;
        public VideoPlayer _backgroundVideoPlayer;
        /// <summary>
        /// Set by PrepareBackgroundVideoPauseForLoad and cleared only by
        /// ResumeBackgroundVideoAfterLoad.
        /// </summary>
        private bool _shouldResumeBackgroundVideo;

        public bool ReadyToSelect { get; set; }

        public override void OnStart()
        {
            base.OnStart();
            start.onClick.AddListener(() =>
            {
                modePanel.SetActive(true);
            });
            cGButton.onClick.AddListener(() =>
            {
                GameUIManager.Instance.PushPanel(UIPanelEnum.CGPanel);
            });

            easyMode.onClick.AddListener(() =>
            {
                modePanel.SetActive(false);
                GameManager.Instance.NewGame(GameModeEnum.Easy, skipTutorialToggle.isOn, keepLevelToggleToggle.isOn);
            });
            normalMode.onClick.AddListener(() =>
            {
                modePanel.SetActive(false);
                GameManager.Instance.NewGame(GameModeEnum.Normal, skipTutorialToggle.isOn, keepLevelToggleToggle.isOn);
            });
            // Piecework visibility is set only here, from the cleared-game flag at OnStart.
            // InitButtons does not update it.
            pieceworkMode.gameObject.SetActive(GameSaveManager.Instance.PlayerData.hasClearedGame);
            pieceworkMode.onClick.AddListener(() =>
            {
                modePanel.SetActive(false);
                GameManager.Instance.NewGame(GameModeEnum.Piecework, skipTutorialToggle.isOn, keepLevelToggleToggle.isOn);
            });

            //继续
            continueBtn.onClick.AddListener(ToContinue);
            //通过存档数量控制显示
            InitButtons();
            //读档
            load.onClick.AddListener(ToLoad);
            //设置
            setting.onClick.AddListener(ToSet);
            //退出
            exit.onClick.AddListener(ToExit);

            if (GameSaveManager.Instance.CanMigrateDemoSaves())
            {
                // Accepting migrates the demo saves, reloads the game and refreshes the buttons,
                // since the slot count may have changed. Declining saves the player data.
                migrateDemoSavesMenu.Show(() =>
                {
                    GameSaveManager.Instance.MigrateDemoSaves();
                    GameManager.Instance.ReloadGame();
                    InitButtons();
                }, () =>
                {
                    GameSaveManager.Instance.SavePlayerData();
                });
            }
        }

        private void InitButtons()
        {
            // With no slots, continue and load are disabled. Their child texts also stop taking
            // raycasts, and get them back in the else branch.
            if (GameSaveManager.Instance.PlayerData.soltHeadDatas.Count == 0)
            {
                continueBtn.interactable = false;
                load.interactable = false;
                foreach (var text in load.GetComponentsInChildren<TMP_Text>())
                {
                    text.raycastTarget = false;
                }
                foreach (var text in continueBtn.GetComponentsInChildren<TMP_Text>())
                {
                    text.raycastTarget = false;
                }
            }
            else
            {
                continueBtn.interactable = true;
                load.interactable = true;
                foreach (var text in load.GetComponentsInChildren<TMP_Text>())
                {
                    text.raycastTarget = true;
                }
                foreach (var text in continueBtn.GetComponentsInChildren<TMP_Text>())
                {
                    text.raycastTarget = true;
                }
            }

            // Endless stays disabled until the player has cleared the game.
            if (!GameSaveManager.Instance.PlayerData.hasClearedGame)
            {
                endlessButton.interactable = false;
                foreach (var text in endlessButton.GetComponentsInChildren<TMP_Text>())
                {
                    text.raycastTarget = false;
                }
            }
            else
            {
                endlessButton.interactable = true;
                foreach (var text in endlessButton.GetComponentsInChildren<TMP_Text>())
                {
                    text.raycastTarget = true;
                }
            }
        }

        protected override GameObject GetFirstSelected()
        {
            // Continue is selected first when there is a save to continue, otherwise start.
            if (continueBtn.interactable)
            {
                return continueBtn.gameObject;
            }
            else
            {
                return start.gameObject;
            }
        }

        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);
            // Slots may have been deleted in the Load panel since OnStart.
            InitButtons();
            GameLocalizationManager.Instance.Subscribe<Event_LanguageChange>(LanguageChange);
            GameAudioManager.Instance.SwitchBgm(BGMTagEnum.MainMenu, true);
            // Navigation is enabled and the first control selected after a 0.1 second wait.
            StartCoroutine(EnableNavigationAfterDelay());
        }

        private IEnumerator<WaitForSeconds> EnableNavigationAfterDelay()
        {
            yield return new WaitForSeconds(.1f);
            CursorManager.Instance.SetVimCursorState(false);
            GameInputController.Instance.SetUiNavigateEnabled(true);
            TrySelectFirstOne();
        }

        public override void OnExit()
        {
            base.OnExit();
            // Mirrors the subscription in OnEnter, so language changes are ignored while the panel
            // is exited.
            GameLocalizationManager.Instance.UnSubscribe<Event_LanguageChange>(LanguageChange);
        }

        private void LanguageChange(Event_LanguageChange change)
        {
            // Only LocalizationTextUIComponent children are refreshed, each with false passed in.
            Componets.ForEach(item =>
            {
                if (item is LocalizationTextUIComponent component)
                {
                    component.UpdateLocalization(false);
                }
            });
        }

        private void ToContinue()
        {
            GameAudioManager.Instance.SwitchBgm(BGMTagEnum.None, true);
            // Loads the slot at index 0. The button is only interactable when the list is
            // non-empty.
            var soltHeadData = GameSaveManager.Instance.PlayerData.soltHeadDatas[0];
            GameManager.Instance.LoadGame(soltHeadData.id);
        }

        private void ToLoad()
        {
            EventSystem.current.SetSelectedGameObject(null);//防止按钮按下被折叠的选中状态覆盖
            // The playing state is recorded before the Load panel is pushed, and the video is
            // paused after it is pushed.
            PrepareBackgroundVideoPauseForLoad();
            // 读档是主菜单里的子界面跳转，不走 QuitPanel，否则会把 Start 当成队列底层背景清掉
            GameUIManager.Instance.PushPanelKeepCurrentAsBackground(UIPanelEnum.Load);
            ApplyBackgroundVideoPauseForLoad();
        }

        private void ToSet()
        {
            settingPanel.SetActive(true);
        }

        /// <summary>
        /// Applies the same continue-or-start rule as GetFirstSelected, but sets the selection
        /// directly.
        /// </summary>
        public void SelectButton()
        {
            if (continueBtn.interactable)
            {
                EventSystem.current.SetSelectedGameObject(continueBtn.gameObject);
            }
            else
            {
                EventSystem.current.SetSelectedGameObject(start.gameObject);
            }
        }

        public void ToExit()
        {
            // In the Unity Editor this call has no effect.
            Application.Quit();
        }

        /// <summary>
        /// 记录进入读档前背景视频是否真的在播放，并在打开读档界面时冻结主菜单画面
        /// </summary>
        private void PrepareBackgroundVideoPauseForLoad()
        {
            if (_backgroundVideoPlayer == null)
            {
                _shouldResumeBackgroundVideo = false;
                return;
            }
            // A video that was already paused records false, so returning from Load will not start
            // it.
            _shouldResumeBackgroundVideo = _backgroundVideoPlayer.isPlaying;
        }

        /// <summary>
        /// 读档界面打开后需要停住视频，但不能清掉恢复标记，后续还要判断是否继续播放
        /// </summary>
        private void ApplyBackgroundVideoPauseForLoad()
        {
            if (_backgroundVideoPlayer == null)
            {
                return;
            }
            _backgroundVideoPlayer.Pause();
        }

        /// <summary>
        /// 读档界面被顶掉并准备销毁时，恢复视频后单次清理记录，避免影响后续打开读档的判断
        /// </summary>
        public void ResumeBackgroundVideoAfterLoad()
        {
            if (_backgroundVideoPlayer == null)
            {
                return;
            }
            // Resumes only if the video was playing when Load opened. The flag is then cleared so
            // the next Load visit records afresh.
            if (!_shouldResumeBackgroundVideo)
            {
                return;
            }

            _backgroundVideoPlayer.Play();
            _shouldResumeBackgroundVideo = false;
        }
    }
}
