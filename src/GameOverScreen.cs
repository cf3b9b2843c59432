/*
 * Freezes game time as soon as this screen starts, and restores normal time before loading either
 * the inspector-named scene or the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverScreen : MonoBehaviour
{
    [SerializeField] private string EnterSceneToRestartFrom;
    private void Start(){
        Time.timeScale = 0f;
    }

    public void RestartButton(){
        Time.timeScale = 1f;
        SceneManager.LoadScene(EnterSceneToRestartFrom);
    }

    public void MainMenuButton(){
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    }
}
