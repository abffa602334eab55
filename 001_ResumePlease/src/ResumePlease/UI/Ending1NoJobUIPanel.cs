/*
 * Ending screen with two buttons wired in Awake: the first quits the application, and the second
 * loads the opening scene through the scene manager with no callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI
{
    public class Ending1NoJobUIPanel : MonoBehaviour
    {
        public Button button1;
        public Button button2;
        private void Awake()
        {
            button1.onClick.AddListener(() =>
            {
                Application.Quit();
            });
            
            button2.onClick.AddListener(() =>
            {
                SingletonEntity<GameSceneManager>.Instance.LoadScene("OpeningScene", null, null);
            });
        }
    }
}
