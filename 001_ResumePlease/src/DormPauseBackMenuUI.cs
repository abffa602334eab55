/*
 * Adds nothing to MenuUI; it gives the dorm back menu its own component type.
 */
using ResumePlease.UI.Start;

public class DormPauseBackMenuUI : MenuUI
{
}
