/*
 * Drives step-by-step tutorials. BaseDormTutorial keeps an ordered list of steps, each a pair of
 * enter and exit actions. TutorialStart lets the subclass fill the list and enters step 0, and
 * NextStep exits the current step and enters the next, ending the tutorial after the last.
 * DormTutorialDay1, built on BaseTutorial, starts with one step on the dorm panel that waits for a
 * click on the screen object. That click appends the screen-panel steps, each showing a tutorial
 * window with the panel's mask; some wait for a specific button or object click before advancing.
 */
using ResumePlease;
using ResumePlease.DormSystem.UI;
using ResumePlease.Interview.Tutorials;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen.UI;

public class TutorialStep
{
    public Action inAction;
    public Action outAction;
}
public abstract class BaseDormTutorial
{
    public Action tutorialEndAction;
    protected List<TutorialStep> tutorialSteps = new List<TutorialStep>();
    protected int currentStep;
    public abstract void DoTutorialStart();
    public abstract void DoTutorialEnd();
    public void TutorialStart()
    {
        DoTutorialStart();
        currentStep = 0;
        // DoTutorialStart must add at least one step, or indexing step 0 throws.
        tutorialSteps[currentStep].inAction();
    }
    public void TutorialEnd()
    {
        DoTutorialEnd();
        tutorialEndAction?.Invoke();
    }

    public void NextStep()
    {
        // Both actions of every step are invoked without a null check, so each must be set;
        // calling NextStep again after the last step would index past the list.
        tutorialSteps[currentStep].outAction();
        currentStep++;
        if (currentStep < tutorialSteps.Count)
        {
            tutorialSteps[currentStep].inAction();
        }
        else
        {
            TutorialEnd();
        }
    }

    public void AddStep(Action inAction, Action outAction)
    {
        var step = new TutorialStep();
        step.inAction = inAction;
        step.outAction = outAction;
        tutorialSteps.Add(step);
    }
}


public class DormTutorialDay1 : BaseTutorial
{
    DormPanelUI _dormPanelUI;
    /// <summary>
    /// Looks the panel up from the UI manager on first use and caches it; if the panel is missing
    /// or of another type, the lookup repeats on each access.
    /// </summary>
    DormPanelUI dormPanelUI
    {
        get
        {
            if (_dormPanelUI == null)
            {
                _dormPanelUI = SingletonEntity<GameUIManager>.Instance.GetPanel(UIPanelEnum.Dorm) as DormPanelUI;
            }
            return _dormPanelUI;
        }
    }
    DormScreenPanelUI _screenPanelUI;
    DormScreenPanelUI screenPanelUI
    {
        get
        {
            if (_screenPanelUI == null)
            {
                _screenPanelUI = SingletonEntity<GameUIManager>.Instance.GetPanel(UIPanelEnum.DormScreen) as DormScreenPanelUI;
            }
            return _screenPanelUI;
        }
    }
    public override void DoTutorialStart()
    {
        AddStep(inAction: () =>
        {
            dormPanelUI.tutorialWindowUIComponent.BindTutorial(this);
            dormPanelUI.tutorialWindowUIComponent.gameObject.SetActive(true);
            dormPanelUI.tutorialMaskUIComponent.Show();
            // The screen-panel steps are appended only now, before NextStep, so the step after
            // this one exists by the time the tutorial advances.
            dormPanelUI.tutorialMaskUIComponent.WaitForClickGameObject(dormPanelUI.screenObject.triggerRange, () => { AddScreenPanelSteps(); NextStep(); });
        },
        outAction: () =>
        {
            dormPanelUI.tutorialWindowUIComponent.gameObject.SetActive(false);
            dormPanelUI.tutorialMaskUIComponent.Hide();
        }
        );
    }
    public override void DoTutorialEnd()
    {
    }
    private void AddScreenPanelSteps()
    {
        AddStep(screenPanelUI.tutorial2);
        AddStep(screenPanelUI.tutorial3);
        // The Bill and Mail button lookups run when these steps are added, not when they are
        // shown, and throw if the list has no button of that type.
        AddStep(screenPanelUI.tutorial4, screenPanelUI.dormHomeBtnList.Find(item => item.btnType == DormHomeBtnType.Bill).btn.button);
        AddStep(screenPanelUI.tutorial5);
        AddStep(screenPanelUI.tutorial6);
        AddStep(screenPanelUI.tutorial7);
        AddStep(screenPanelUI.tutorial8, screenPanelUI.backButton);
        AddStep(screenPanelUI.tutorial9, screenPanelUI.dormHomeBtnList.Find(item => item.btnType == DormHomeBtnType.Mail).btn.button);
        AddStep(screenPanelUI.tutorial10);
        AddStep(screenPanelUI.tutorial11);
        AddStep(screenPanelUI.tutorial12);
        AddStep(screenPanelUI.tutorial13, screenPanelUI.backButton);
        AddStep(screenPanelUI.tutorial17, screenPanelUI.quitButton);
    }
    private void ShowTutorialWindows(TutorialWindowUIComponent tutorial)
    {
        tutorial.BindTutorial(this);
        tutorial.gameObject.SetActive(true);
    }
    private void HideTutorialWindows(TutorialWindowUIComponent tutorial)
    {
        tutorial.gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds no click wait, so advancing from this step is left to the window that BindTutorial
    /// hands this tutorial.
    /// </summary>
    private void AddStep(TutorialWindowUIComponent tutorialWindowUI)
    {
        AddStep(inAction: () =>
        {
            ShowTutorialWindows(tutorialWindowUI);
            screenPanelUI.mask.Show();
        },
        outAction: () =>
        {
            HideTutorialWindows(tutorialWindowUI);
            screenPanelUI.mask.Hide();
        }
        );
    }
    /// <summary>
    /// Same as the plain step, but the mask advances the tutorial when the given button is clicked.
    /// </summary>
    private void AddStep(TutorialWindowUIComponent tutorialWindowUI, Button waitForClickButton)
    {
        AddStep(inAction: () =>
        {
            ShowTutorialWindows(tutorialWindowUI);
            screenPanelUI.mask.Show();
            screenPanelUI.mask.WaitForClickButton(waitForClickButton, () => NextStep());
        },
        outAction: () =>
        {
            HideTutorialWindows(tutorialWindowUI);
            screenPanelUI.mask.Hide();
        }
        );
    }
    private void AddStep(TutorialWindowUIComponent tutorialWindowUI, GameObject clickGameObject)
    {
        AddStep(inAction: () =>
        {
            ShowTutorialWindows(tutorialWindowUI);
            screenPanelUI.mask.Show();
            screenPanelUI.mask.WaitForClickGameObject(clickGameObject, () => NextStep());
        },
        outAction: () =>
        {
            HideTutorialWindows(tutorialWindowUI);
            screenPanelUI.mask.Hide();
        }
        );
    }
}
