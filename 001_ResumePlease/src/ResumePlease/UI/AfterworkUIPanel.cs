using System;
using System.Collections.Generic;
using ResumePlease;
using ResumePlease.DormSystem.UI.Assistant;
using ResumePlease.Interview;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using GardeRen.Utils;
using BrabeLio;

namespace ResumePlease.UI
{
    [Serializable]
    public class AfterworkSceneConfig
    {
        public AfterworkScene type;
        public GameObject scene;
    }
    public class AfterworkUIPanel : GameUIPanelBhv
    {
        [SerializeField] private List<AfterworkSceneConfig> afterworkSceneConfigs;
        [SerializeField] private DormAssistantDialogUIComponent dialog;

        /// <summary>
        /// Seconds the Hotel scene stays before the dorm loads, since the timer is advanced by
        /// Time.deltaTime; no other scene uses a timer.
        /// </summary>
        [SerializeField] private float duration = 0.5f;
        public override UIPanelEnum PanelType => UIPanelEnum.Afterwork;

        /// <summary>
        /// Null unless the current scene is Hotel; OnUpdate does nothing while it is null.
        /// </summary>
        private GameTimer afterworkTimer;
        /// <summary>
        /// Expects list[0] to be an AfterworkScene. An empty list, or a scene with no matching
        /// config, throws before any callback is attached.
        /// </summary>
        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);
            SingletonGlobalBehaviour<GameAudioManager>.Instance.SwitchWeatherSFX(WeatherSFXEnum.afterworkSFX, false);
            AfterworkScene scene = (AfterworkScene)list[0];
            var target = afterworkSceneConfigs.Find(c => c.type == scene);
            if (target == null)
            {
                throw new Exception($"No config found for afterwork scene {scene}");
            }
            
            SingletonEntity<BrabeLio.DialogSystem.DialogSystemManager>.Instance.startDialogCallback += DialogStart;
            SingletonEntity<BrabeLio.DialogSystem.DialogSystemManager>.Instance.dialogCompleteCallback += DialogComplete;

            // Hides every scene first so that only the chosen one stays visible; for example,
            // entering Hotel after another scene leaves only Hotel active.
            afterworkSceneConfigs.ForEach(c => c.scene.SetActive(false));
            target.scene.SetActive(true);
            
            // Cleared before the switch so a timer from an earlier entry cannot fire for a scene
            // that has no timer.
            afterworkTimer = null;
            switch (target.type)
            {
                case AfterworkScene.Hotel:
                    afterworkTimer = new GameTimer(duration, false);
                    break;
                default:
                    break;
            }
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        private void DialogStart(BrabeLio.DialogSystem.DialogSystemNodeGraph graph)
        {
            dialog.Show();
        }
        
        private void DialogComplete(){
            SingletonEntity<BrabeLio.DialogSystem.DialogSystemManager>.Instance.dialogCompleteCallback-=DialogComplete;
            ToDormScene();
        }
        
       
        public override void OnUpdate()
        {
            base.OnUpdate();
            if (afterworkTimer == null)
            {
                return;
            }
            afterworkTimer.UpdateAsFinish(Time.deltaTime, ToDormScene);
        }

        /// <summary>
        /// Detaches both dialog handlers before loading. In the load callback it disposes all
        /// panels and destroys the InterviewManager instance.
        /// </summary>
        private void ToDormScene()
        {
            SingletonEntity<BrabeLio.DialogSystem.DialogSystemManager>.Instance.startDialogCallback -= DialogStart;
            SingletonEntity<BrabeLio.DialogSystem.DialogSystemManager>.Instance.dialogCompleteCallback -= DialogComplete;
            SingletonEntity<GameSceneManager>.Instance.LoadScene("DormScene", null, () =>
            {
                SingletonEntity<GameUIManager>.Instance.DisposeAllPanel();
                SingletonEntity<InterviewManager>.DestroyInstance();
            });
        }
    }
}
