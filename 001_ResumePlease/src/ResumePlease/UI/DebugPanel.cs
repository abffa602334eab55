/*
 * Connects five debug buttons to the matching GameDebugManager commands when the panel starts, so
 * each click runs one command directly.
 */
using GardeRen.UI;
using GardeRen.Core.Singletons;
using UnityEngine.UI;

namespace ResumePlease.UI
{
    public class DebugPanel : GameUIPanelBhv
    {
        /// <summary>
        /// One button per command of GameDebugManager
        /// </summary>
        public Button faultInterviewButton;
        public Button rightInterviewButton;
        public Button faultInterview10Button;
        public Button rightInterview10Button;
        public Button endTimeButton;

        /// <summary>
        /// Fetches the debug manager once and adds the listeners here without removing them, so
        /// every click calls methods on that same instance.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            var debug = SingletonEntity<GameDebugManager>.Instance;
            faultInterviewButton.onClick.AddListener(debug.DoFaultInterview);
            rightInterviewButton.onClick.AddListener(debug.DoRightInterview);
            faultInterview10Button.onClick.AddListener(debug.DoFaultInterview10);
            rightInterview10Button.onClick.AddListener(debug.DoRightInterview10);
            endTimeButton.onClick.AddListener(debug.EndTime);
        }
    }
}
