/*
 * Button handlers that load the game scene or the start scene, restore normal time scale, or quit
 * the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{

    public void StartGame()
    {
        SceneManager.LoadScene("SampleScene");
    }

    public void PauseGame()
    {
        SceneManager.LoadScene("start_scene");
    }

    public void ResumeGame()
    {
        Time.timeScale = 1f;
    }

    public void EndGame()
    {
        // Quitting has no effect inside the Unity editor.
        Application.Quit();
    }
}
