/*
 * Menu whose empty Awake override means the base Awake never runs.
 */
using UnityEngine.EventSystems;

namespace ResumePlease.UI.Start
{
    public class ModeSelectUI : MenuUI
    {
        protected override void Awake()
        {
        }
    }
}
