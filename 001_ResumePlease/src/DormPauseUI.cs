/*
 * Dorm pause menu. Enabling it stops time and swaps gameplay input for UI navigation, and
 * disabling it restores both. Its buttons close the menu, open settings, or open a confirm dialog
 * that resumes play and loads the Game scene with the Start panel.
 */
using ResumePlease;
using ResumePlease.DormSystem;
using ResumePlease.UI.Start;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen;
using GardeRen.Core.Singletons;
using GardeRen.Localization;
using GardeRen.UI;
using BrabeLio;
using BrabeLio.UI;

public class DormPauseUI : MenuUI
{
    public GameObject backConfirm;

    public Button backButton;

    public Button toStartPanelButton;
    public Button toStartConfirmButton;
    public Button toStartCancelButton;

    public GameObject settingPanel;
    public Button settingBtn;


    public override void OnCmpAwake()
    {
        base.OnCmpAwake();

        // Deactivating runs OnDisable, which calls Resume.
        backButton.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });

        toStartPanelButton.onClick.AddListener(() =>
        {
            backConfirm.SetActive(true);
        });

        settingBtn.onClick.AddListener(() =>
        {
            settingPanel.SetActive(true);
        });

        toStartConfirmButton.onClick.AddListener(() =>
        {
            // Time scale and input are restored before the load starts, instead of waiting for
            // OnDisable.
            Resume();
            GameSceneManager.Instance.LoadScene(
                "Game", loadCompleteCallBack: () =>
                {
                    GameUIManager.Instance.PushPanel(UIPanelEnum.Start);
                },
                readyLoadCallBack: () =>
                {
                    // Panels and the dorm context are disposed in readyLoadCallBack, and the Start
                    // panel is pushed in loadCompleteCallBack.
                    GameUIManager.Instance.DisposeAllPanel();
                    DormContext.DestroyInstance();
                }
            );
        });

        toStartCancelButton.onClick.AddListener(() =>
        {
            // Hides both the dialog and the menu, so cancelling also leaves the pause menu, and
            // OnDisable resumes play.
            backConfirm.SetActive(false);
            gameObject.SetActive(false);
        });
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Each opening starts with the settings panel closed.
        settingPanel.SetActive(false);
        Pause();
    }
    /// <summary>
    /// Touches only global state. Disabling the Interview and Dorm maps keeps gameplay input from
    /// acting while paused.
    /// </summary>
    static void Pause()
    {
        // UI表示時：タイムスケール停止
        Time.timeScale = 0;

        GameInputController.Instance.PlayerInput.Interview.Disable();
        GameInputController.Instance.PlayerInput.Dorm.Disable();
        CursorManager.Instance.SetVimCursorState(false);
        GameInputController.Instance.SetUiNavigateEnabled(true);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Resume();
    }

    /// <summary>
    /// Reverses Pause. The time scale is set to 1.0 rather than to any saved value.
    /// </summary>
    void Resume()
    {
        // UI非表示時：タイムスケール再開
        Time.timeScale = 1.0f;
        GameInputController.Instance.PlayerInput.Interview.Enable();
        GameInputController.Instance.PlayerInput.Dorm.Enable();
        CursorManager.Instance.SetVimCursorState(true);
        GameInputController.Instance.SetUiNavigateEnabled(false);
    }
}
