/*
 * Interview pause menu; all its behaviour comes from MenuUI.
 */
using ResumePlease.UI.Start;
using UnityEngine;

public class InterviewPausedMenuUI : MenuUI
{
}
