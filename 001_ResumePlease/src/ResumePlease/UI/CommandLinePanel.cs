/*
 * On its first OnEnter, runs a one-time console setup; a flag stops later entries from running it
 * again.
 */
using UnityEngine;
using GardeRen.UI;

namespace ResumePlease.UI
{
    public class CommandLinePanel : GameUIPanelBhv
    {
        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);
            if (!initDebugLogConsole)
            {
                InitDebugLogConsole();
                initDebugLogConsole = true;
            }
        }

        private bool initDebugLogConsole = false;
        private void InitDebugLogConsole()
        {
        }
    }
}
