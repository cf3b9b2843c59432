/*
 * Shows or hides a leaderboard window with two level panels; opening always starts on the level 1
 * panel, and the level 2 button swaps to the other panel.
 */
using UnityEngine;

public class UI_Leaderboards_Buttons : MonoBehaviour
{
    public GameObject LeaderboardsWindow;
    public GameObject Level1Panel;
    public GameObject Level2Panel;

    public void MainMenuButton()
    {
        LeaderboardsWindow.SetActive(false);
    }

    public void OpenLeaderboards()
    {
        LeaderboardsWindow.SetActive(true);
        Level2Panel.SetActive(false);
        Level1Panel.SetActive(true);
    }

    public void OpenLevel2HighScores()
    {
        Level1Panel.SetActive(false);
        Level2Panel.SetActive(true);
    }
}
