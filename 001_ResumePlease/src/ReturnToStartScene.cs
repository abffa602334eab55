/*
 * Loads the StartMenu scene by name when ReturnToStart is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReturnToStartScene : MonoBehaviour
{
    public void ReturnToStart()
    {
        SceneManager.LoadScene("StartMenu");
    }

}
