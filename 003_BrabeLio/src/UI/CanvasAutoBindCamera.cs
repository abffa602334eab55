using UnityEngine;
using UnityEngine.SceneManagement;

namespace BrabeLio.UI
{
    /// <summary>
    /// Keeps a camera-space canvas bound to the main camera, again after every scene load.
    /// </summary>
    public class CanvasAutoBindCamera : MonoBehaviour
    {
        private void OnEnable()
        {
            Bind();
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        private void OnDisable()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            Bind();
        }

        private void Bind()
        {
            var canvas = GetComponent<Canvas>();
            if (canvas != null) canvas.worldCamera = Camera.main;
        }
    }
}
