/*
 * Sends the player's name and score to a remote data endpoint as a new document. PostScore starts
 * getName, which reads the input field text and the static PlayerScore.score, then runs PostIt
 * within the same coroutine to build and post the insert request; the result is only logged.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;

public class Post_Score : MonoBehaviour
{
    private string postUri = "/action/insertOne"; //documents | action/find | /action/insertOne
    [SerializeField] private string dataApiUrl = "https://data.mongodb-api.com/app/YOUR_APP_ID/endpoint/data/v1"; //Data API base address
    private string name;
    private static int score;
    private static int level;
    public GameObject submitButton;
    public GameObject successMessage;

    [SerializeField] private string EnterSceneLevel;

    public GameObject TMP_InputField_Name;

    // Below is all our code
    IEnumerator PostIt()
    {
        string APIKey = "YOUR_API_KEY";
        // EnterSceneLevel goes both into the collection name and, unquoted, into the level value,
        // so it must be numeric text. With EnterSceneLevel "2", name Ann and score 150 the
        // document is {"name": "Ann", "score": 150, "level": 2} in collection level-2;
        // JsonConvert.ToString quotes and escapes the name.
        string charjson = "{ \"dataSource\": \"learning-node\", \"database\": \"leaderboards\", \"collection\": \"level-" + this.EnterSceneLevel + 
            "\", \"document\": {\"name\": " + JsonConvert.ToString(name) + ", \"score\": " + score.ToString() + ", \"level\": " + this.EnterSceneLevel + "}}";
        
        Debug.Log("post JSON (with level): " + charjson);
        string uri = dataApiUrl + postUri; //remove documents and add ../action/find | ../action/InsertOne

        using (UnityWebRequest www = UnityWebRequest.Post(uri, charjson, "application/json"))
        {
            www.SetRequestHeader("Content-Type", "application/json");
            www.SetRequestHeader("apiKey", APIKey);

            // Request and wait for the desired page.
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log(www.error);
            }
            else
            {
                string result = www.downloadHandler.text;
            }

            www.Dispose();
        }
    }

    IEnumerator getName()
    {
        name = TMP_InputField_Name.GetComponent<TMP_InputField>().text;
        score = PlayerScore.score;
        // Yielding the enumerator makes Unity run PostIt to its end before getName finishes.
        yield return PostIt();
    }

    public void PostScore()
    {
        StartCoroutine(getName());
    }

    /// <summary>
    /// Toggles the two objects without looking at whether the post succeeded.
    /// </summary>
    public void removeSubmitButton() {
        submitButton.SetActive(false);
        successMessage.SetActive(true);
    }
}
