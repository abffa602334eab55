/*
 * A simpler pause menu toggled when Escape is released, read through the legacy Input class. It
 * shows or hides PausedMenuUI, sets the time scale to 0 or 1, and tracks its state in its own
 * static flag, separate from the interview pause flag. SaveMenu and BackToMainMenu unpause before
 * they change scene or panels.
 */
using ResumePlease;
using ResumePlease.Interview;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using GardeRen.Core;
using GardeRen.Core.Singletons;

public class PausedMenuScript : MonoBehaviour
{
    public static bool GameIsPaused = false;
    public GameObject PausedMenuUI;

    // Update is called once per frame
    void Update()
    {
        // GetKeyUp fires on release, once for each press.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (GameIsPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }

        }

    }

    public void Resume()
    {
        PausedMenuUI.SetActive(false);
        Time.timeScale = 1f;
        GameIsPaused = false;

    }

    public void Pause()
    {
        PausedMenuUI.SetActive(true);
        Time.timeScale = 0f;
        GameIsPaused = true;

    }

    public void SaveMenu()
    {
        // The time scale is global and persists across scene loads, so it is reset before loading.
        Time.timeScale = 1f;
        GameIsPaused = false;
        SceneManager.LoadScene("SaveMenu");
    }
    public void QuitGame()
    {
        Application.Quit();
    }

    public void BackToMainMenu()
    {
        // Unpausing here keeps a zero time scale from carrying into the main menu.
        Time.timeScale = 1f;
        GameIsPaused = false;
        if (SingletonEntity<InterviewManager>.HasInstance())
        {
            // Inside the loading panel's callback, the panels are disposed and the interview
            // manager is destroyed before the Start panel is pushed and the loader hides.
            ResumePlease.UI.LoadingPanel.Instance.Show(() =>
            {
                SingletonEntity<GameUIManager>.Instance.DisposeAllPanel();
                SingletonEntity<InterviewManager>.DestroyInstance();
                SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Start);
                ResumePlease.UI.LoadingPanel.Instance.Hide();
            });
        }
        else
        {
            // The same Game-scene reload path as in the interview pause menu.
            SingletonEntity<GameSceneManager>.Instance.LoadScene("Game", () =>
            {
                SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Start);
            }, () =>
            {
                SingletonEntity<ResumePlease.DormSystem.DormContext>.DestroyInstance();
            });
        }
    }
}
