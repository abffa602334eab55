/*
 * Loads scenes behind the loading panel. Setup must run first because it caches the panel.
 * LoadScene stores the target and the completion callback, then shows the panel with a ready
 * callback. ReadyLoad starts the load and subscribes OnSceneLoaded, which unsubscribes itself,
 * runs the completion callback and hides the panel. Only one load is tracked: a second LoadScene
 * before the first finishes overwrites the stored name and callback.
 */
using ResumePlease.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using GardeRen.Core.Singletons;

namespace ResumePlease
{
    public class GameSceneManager : SingletonEntity<GameSceneManager>
    {
        private LoadingPanel _loadingPanel;
        private string _loadSceneName;
        private System.Action _loadCompleteCallBack;


        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
        }

        public void Setup()
        {
            _loadingPanel = LoadingPanel.Instance;
        }

        private void ReadyLoad()
        {
            SceneManager.LoadScene(_loadSceneName);
            // Subscribing after LoadScene still works, because SceneManager.LoadScene completes on
            // a later frame.
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        public void LoadScene(string scene, System.Action loadCompleteCallBack = null, System.Action readyLoadCallBack = null)
        {
            if (readyLoadCallBack != null)
            {
                // Appending puts ReadyLoad after the caller's callback in the delegate chain, so
                // the caller's work runs before the scene load starts.
                readyLoadCallBack += ReadyLoad;
            }
            else
            {
                readyLoadCallBack = ReadyLoad;
            }

            _loadCompleteCallBack = loadCompleteCallBack;
            _loadSceneName = scene;
            _loadingPanel.Show(readyLoadCallBack);
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            _loadCompleteCallBack?.Invoke();
            _loadingPanel.Hide();
        }
    }
}
