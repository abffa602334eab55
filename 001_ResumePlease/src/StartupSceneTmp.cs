/*
 * Loads the scene named BootScene from a coroutine started in Start, after it yields null twice to
 * wait two frames.
 */
using System.Collections;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartupSceneTmp : MonoBehaviour
{
    private static readonly Stopwatch Watch = Stopwatch.StartNew();
    
    void Start()
    {
        StartCoroutine(LoadNextScene());
    }

    private IEnumerator LoadNextScene()
    {
        // 等待一帧
        yield return null;
        // 再等待一帧
        yield return null;
        // 載入 BootScene
        UnityEngine.SceneManagement.SceneManager.LoadScene("BootScene");
    }
}
