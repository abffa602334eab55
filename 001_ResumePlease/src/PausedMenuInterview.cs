/*
 * Runs the pause menu during interviews. The UI Pause action toggles pause unless exactly one
 * secondary panel is showing, in which case it closes the panels instead. Pausing freezes time,
 * turns off the Interview input map, shows the cursor and enables UI navigation. It also disables
 * the enabled drag components under the interview panel and records them, so that Resume turns
 * back on only those. While only the right panel is open, Update shows a blank area, and a left
 * click inside that area closes the panels.
 */
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using System.Collections.Generic;
using ResumePlease;
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using ResumePlease.UI;
using ResumePlease.UI.Interview;
using ResumePlease.UI.Interview.SecondaryPanel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using BrabeLio;


public class PausedMenuInterview : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by all instances; OpenPause reads it to choose between Pause and
    /// Resume.
    /// </summary>
    public static bool GameIsPaused = false;
    public GameObject PausedMenuUI;
    public SecondaryPanelUI secondaryPanelUI;

    private InputAction _pauseAction;

    // 右侧关闭区域（空白 Panel 的 RectTransform）
    [Header("Right Close Area")]
    public RectTransform rightCloseArea;
    /// <summary>
    /// Records only the drags that Pause turned off, so drags that were already disabled stay
    /// disabled after Resume.
    /// </summary>
    private readonly List<ResumePlease.UI.Common.DragControllerUIComponent> _disabledDocumentDrags =
        new List<ResumePlease.UI.Common.DragControllerUIComponent>();


    private void Awake()
    {
        // The handler added here is removed in OnDestroy; without that removal, the action would
        // still call OpenPause on a destroyed component.
        _pauseAction = GameInputController.Instance.PlayerInput.UI.Pause;
        if (_pauseAction != null)
        {
            _pauseAction.performed += OpenPause;
        }

        backToMainMenuBtn.onClick.AddListener(BackToMainMenu);
        resumeBtn.onClick.AddListener(Resume);
        // The settings object is only shown here; Pause hides it again.
        settingBtn.onClick.AddListener(() => { settingGameobj.SetActive(true); });
    }

    [SerializeField] private Button backToMainMenuBtn;
    [SerializeField] private Button resumeBtn;
    [SerializeField] private Button settingBtn;
    [SerializeField] private GameObject settingGameobj;

    private void OnDestroy()
    {
        if (_pauseAction != null)
        {
            _pauseAction.performed -= OpenPause;
        }
    }

    private void OpenPause(InputAction.CallbackContext context)
    {
        // ★ 中文：先判断是否需要“只关右侧”，同时 Esc 不再做别的事（不会返回 InterviewUI）
        bool leftShowing  = secondaryPanelUI && secondaryPanelUI.IsLeftPanelShowing();
        bool rightShowing = secondaryPanelUI && secondaryPanelUI.IsRightPanelShowing();
        // The XOR is true when exactly one panel is showing; with both or neither showing, Esc
        // falls through to toggling pause.
        bool onlyOneShowing = leftShowing ^ rightShowing; // 只有其中一个打开

        if (onlyOneShowing)
        {
            // ★ 中文：发送右侧面板关闭事件
            SingletonEntity<InterviewManager>.Instance.Publish(new UIEvent_SecondaryRightPanelSetState
            {
                toShow = false
            });
            if (secondaryPanelUI)
            {
                // Both panels are hidden locally, even when the left one was the one showing.
                secondaryPanelUI.SetPanelState(false, false);
            }
            return; // ★ 关键：只关右侧，直接返回
        }

        // 已暂停就 Resume，没暂停就 Pause
        if (GameIsPaused)
        {
            Resume();
        }
        else
        {
            Pause();
        }
    }
    /// <summary>
    /// This polling runs even while paused, because Update does not depend on time scale.
    /// </summary>
    private void Update()
    {
        //is right panel open, and no other stuff open

        if (ShouldCloseRightOnly())
        {
            //active close right panel area
            //leftclick close right panel

            // ★ 中文：允许右侧打开时出现点击空白区关闭
            if (rightCloseArea != null && !rightCloseArea.gameObject.activeSelf)
            {
                rightCloseArea.gameObject.SetActive(true);
            }

            // ★ 中文：仅当右侧面板打开时检测左键，且点击位置在 rightCloseArea 内就关闭右侧
            if (rightCloseArea != null && rightCloseArea.gameObject.activeSelf &&
                InputCompat.LeftClickDown() && ClickedInsideRightCloseArea())
            {
                // The click closes both panels and then hides the blank area in the same frame.
                if (secondaryPanelUI)
                    secondaryPanelUI.SetPanelState(false, false);

                // ★ 中文：关闭后也把空白区藏起来
                rightCloseArea.gameObject.SetActive(false);
            }
        }
        else
        {
            //deactive close right panel area
            if (rightCloseArea != null && rightCloseArea.gameObject.activeSelf)
            {
                // The area is hidden as soon as the right-only state ends, for example when the
                // left panel opens.
                rightCloseArea.gameObject.SetActive(false);
            }

        }
        
    }
    /// <summary>
    /// True only when the right panel is showing and the left panel is not.
    /// </summary>
    private bool ShouldCloseRightOnly()
    {
        var leftOpen = secondaryPanelUI.IsLeftPanelShowing();
        var rightOpen = secondaryPanelUI.IsRightPanelShowing();
        return !leftOpen && rightOpen;
    }

    /// <summary>
    /// With a null camera, the rectangle test treats the pointer as plain screen coordinates, which
    /// matches a Screen Space Overlay canvas.
    /// </summary>
    private bool ClickedInsideRightCloseArea()
    {
        if (rightCloseArea == null)
        {
            return false;
        }

        // ★ 中文：使用 InputCompat.PointerPos() 判断鼠标是否在空白区域内（屏幕坐标）
        return RectTransformUtility.RectangleContainsScreenPoint(
            rightCloseArea,
            InputCompat.PointerPos(),
            null
        );
    }
    public void Resume()
    {
        // The drags are restored before the menu hides and time resumes.
        RestoreInterviewDocumentDrag();
        PausedMenuUI.SetActive(false);
        // A scale of 1 restarts scaled time, along with the coroutines and Invoke calls waiting on
        // it.
        Time.timeScale = 1f;
        GameIsPaused = false;
        SingletonGlobalBehaviour<GameInputController>.Instance.PlayerInput.Interview.Enable();

        // 进游戏关闭鼠标
        CursorManager.Instance.SetVimCursorState(true);
        SingletonGlobalBehaviour<GameInputController>.Instance.SetUiNavigateEnabled(false);
    }

    public void Pause()
    {
        // The drags are turned off first, so documents cannot be moved behind the menu.
        DisableInterviewDocumentDrag();
        settingGameobj.SetActive(false);
        PausedMenuUI.SetActive(true);
        // A zero time scale halts scaled time, but Update still runs, so the Pause action can
        // still resume.
        Time.timeScale = 0f;
        GameIsPaused = true;
        SingletonGlobalBehaviour<GameInputController>.Instance.PlayerInput.Interview.Disable();

        // 暂停界面显示鼠标
        CursorManager.Instance.SetVimCursorState(false);
        SingletonGlobalBehaviour<GameInputController>.Instance.SetUiNavigateEnabled(true);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    private void BackToMainMenu()
    {
        // Resuming first restores the time scale, input and drags before the scene or panel
        // changes.
        Resume();
        if (SingletonEntity<InterviewManager>.HasInstance())
        {
            // Custom modes go to the interview settlement instead of straight to the main menu.
            if (LevelManager.Instance.LevelConfig.customModeType != CustomModeType.NONE)
            {
                SingletonEntity<InterviewManager>.Instance.Settlement();
            }
            else
            {
                SingletonEntity<GameManager>.Instance.ToMainMenu();
            }
        }
        else
        {
            // With no interview manager, the Game scene is loaded; of the two callbacks, one
            // pushes the Start panel and the other destroys the dorm context singleton, and
            // LoadScene decides when each runs.
            SingletonEntity<GameSceneManager>.Instance.LoadScene("Game", () =>
            {
                SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Start);
            }, () =>
            {
                SingletonEntity<ResumePlease.DormSystem.DormContext>.DestroyInstance();
            });
        }
    }

    private void DisableInterviewDocumentDrag()
    {
        // Each pause starts a fresh record.
        _disabledDocumentDrags.Clear();

        var interviewPanel = SingletonEntity<GameUIManager>.Instance.GetPanel(UIPanelEnum.Interview) as InterviewUIPanel;
        if (interviewPanel == null)
        {
            return;
        }

        // Passing true also finds drags on inactive children.
        var drags = interviewPanel.GetComponentsInChildren<ResumePlease.UI.Common.DragControllerUIComponent>(true);
        foreach (var drag in drags)
        {
            // Drags that are already disabled are left out, so Resume will not enable them.
            if (!drag.enabled)
            {
                continue;
            }

            drag.enabled = false;
            _disabledDocumentDrags.Add(drag);
        }
    }

    private void RestoreInterviewDocumentDrag()
    {
        for (var i = 0; i < _disabledDocumentDrags.Count; ++i)
        {
            var drag = _disabledDocumentDrags[i];
            // Unity's null check also skips drags that were destroyed while the game was paused.
            if (drag == null)
            {
                continue;
            }

            drag.enabled = true;
        }

        _disabledDocumentDrags.Clear();
    }
}
