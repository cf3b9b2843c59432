/*
 * Counts timeRemaining down by frame time while running and shows it as mm:ss. When it reaches
 * zero, it stops the timer and activates the game-over screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public float timeRemaining = 10f;
    public bool timerIsRunning;
    public Text timeText;
    public GameObject gameOverScreen;
    
    void Start(){
        timerIsRunning = true;
    }

    // Update is called once per frame
    void Update(){
        if(timerIsRunning){
            if(timeRemaining > 0f){
                timeRemaining -= Time.deltaTime;
                DisplayTime(timeRemaining);
            }else{
                Debug.Log("Time has run out!");
                // The last subtraction usually goes slightly below zero, so the value is clamped.
                timeRemaining = 0;
                timerIsRunning = false;
                gameOverScreen.SetActive(true);
            }
        }
    }

    void DisplayTime(float timeToDisplay){
        // Adding one second rounds the display up: 9.3 s shows 00:10, 0.2 s shows 00:01, and 59.5
        // s shows 01:00.
        timeToDisplay += 1;

        float minutes = Mathf.FloorToInt(timeToDisplay / 60f);
        float seconds = Mathf.FloorToInt(timeToDisplay % 60f);

        timeText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }
}
