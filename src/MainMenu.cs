/*
 * Menu buttons load the first level or the tutorial scene, show the leaderboard window, or quit
 * the application; pressing Escape also quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    void Start()
    {
     
    }
    void Awake()
    {
     
 
    }
    void Update(){
        // On Android the back button is reported as Escape, so it also quits from the menu.
        if(Input.GetKeyDown(KeyCode.Escape)){
            Application.Quit();
            
        }
    }
    public void ExitButton(){
        Application.Quit();
        Input.backButtonLeavesApp = true;
    }

    public void StartGame(){
        SceneManager.LoadScene("Level-1");
    }
    public GameObject LeaderboardsWindow;

	public void OpenLeaderboards()
	{
        LeaderboardsWindow.SetActive(true);
	}

    public void StartTutorial(){
        SceneManager.LoadScene("SampleScene");
    }
}
