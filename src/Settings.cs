using UnityEngine;
using UnityEngine.SceneManagement;

public class Settings : MonoBehaviour
{
    public GameObject settingsMenu; // settings panel

    public void OpenSettings()
    {
        settingsMenu.SetActive(true); // open settings panel
        // A timeScale of 0 stops physics and deltaTime-based timers, including the level Timer.
        Time.timeScale = 0f; // freeze game
    }

    public void CloseSettings()
    {
        settingsMenu.SetActive(false); // close settings panel
        Time.timeScale = 1f;// unfreeze game
    }

    public void MainMenuButton(){
        // timeScale survives the scene load, so it must be restored first.
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    }
    public void ExitGame()
    {
        Application.Quit(); // quit game
    }

    
}
