/*
 * Singleton debug helper that builds a global debug panel once, hides it at once, and toggles it
 * with F10 in Update. Its internal methods feed synthetic interview results into LevelManager:
 * each record has no character, is marked as inspected, and gets its accuracy from LevelManager
 * before being enqueued. EndTime finishes the office timer and pauses the clock through the same
 * singleton.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Level;
using ResumePlease.UI;
using UnityEngine;
using GardeRen.Core;
using GardeRen.Core.Singletons;

namespace ResumePlease
{
    public class GameDebugManager : SingletonEntity<GameDebugManager>
    {
        private DebugPanel _debugPanel;
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            AddComponent<UpdateComponent>();
            _debugPanel = (DebugPanel)SingletonEntity<GameUIManager>.Instance.AddGlobalPanel(UIPanelEnum.Debug);
            // The panel is hidden right after it is created, so the first F10 press shows it.
            _debugPanel.OnExit();
        }
        public override void Update()
        {
            base.Update();

            if (Input.GetKeyDown(KeyCode.F10))
            {
                // The panel's Enable flag decides whether this press hides or shows it.
                if (_debugPanel.Enable)
                {
                    _debugPanel.OnExit();
                }
                else
                {
                    _debugPanel.OnEnter();
                }
            }
        }

        internal void DoFaultInterview10()
        {
            for (int i = 0; i < 10; i++) DoFaultInterview();
        }
        internal void DoFaultInterview()
        {
            InterviewRecord record = new InterviewRecord();
            record.character = null;
            record.resultType = InterviewRecord.ResultType.PerfectionHire;

            // This second assignment overwrites PerfectionHire, so the queued record carries
            // PerfectionTrash.
            record.resultType = InterviewRecord.ResultType.PerfectionTrash;
            // Accuracy is computed only after the final resultType is set, so it reflects that
            // type.
            record.accurate = LevelManager.Instance.CheckRecordIsAccurate(record);
            record.inspectComplete = true;
            // The record is added to LevelManager's queue, with character left null.
            LevelManager.Instance.interviewRecordQueue.Enqueue(record);
        }
        internal void DoRightInterview10()
        {
            for (int i = 0; i < 10; i++) DoRightInterview();
        }
        internal void DoRightInterview()
        {
            InterviewRecord record = new InterviewRecord();
            record.character = null;
            record.resultType = InterviewRecord.ResultType.PerfectionHire;

            // The type is set to PerfectionHire again, so the accuracy check sees PerfectionHire.
            record.resultType = InterviewRecord.ResultType.PerfectionHire;
            record.accurate = LevelManager.Instance.CheckRecordIsAccurate(record);
            record.inspectComplete = true;
            LevelManager.Instance.interviewRecordQueue.Enqueue(record);
        }

        /// <summary>
        /// Ends the office day as the clock running out does.
        /// </summary>
        internal void EndTime()
        {
            LevelManager.Instance.officeTimer.Finsh(true);
            LevelManager.Instance.PauseClock();
        }
    }
}
