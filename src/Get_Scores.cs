/*
 * Fetches leaderboard entries for levels 1 and 2 from a remote data endpoint and shows the top
 * five names and scores of each level in TextMeshPro fields. On Start, RenderLeaderboard runs
 * GetLeaderboard for level 1, waits for it to finish and fills the level 1 fields, then repeats
 * this for level 2. A separate GET request to a second address runs alongside and only logs its
 * outcome. GetLeaderboard posts a find query, pulls name, score and level arrays out of the
 * response with GetValuesFromJson, pairs them by index into Score objects, puts each into level1
 * or level2, and re-sorts both lists in descending score order. DisplayScores reads only from
 * those sorted lists.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine.Networking;
using System.Net.Http;
using System.Threading.Tasks;

public class Get_Scores : MonoBehaviour
{
    /// <summary>
    /// Path of the query action, appended to dataApiUrl in GetLeaderboard to form the request
    /// address.
    /// </summary>
    private string postUri = "/action/find"; //documents | action/find | /action/insertOne
    /// <summary>
    /// Serialized, so a value set in the inspector replaces this initializer.
    /// </summary>
    [SerializeField] private string dataApiUrl = "https://data.mongodb-api.com/app/YOUR_APP_ID/endpoint/data/v1"; //Data API base address
    /// <summary>
    /// Only read by the logging GET request started in Start.
    /// </summary>
    [SerializeField] private string activityUrl = "https://www.boredapi.com/api/activity/";

    // And this is the data that is echoed back into the console
    private List<string> names = new List<string>();
    /// <summary>
    /// Appended to after every successful fetch, so once both requests finish they hold the entries
    /// of both levels in arrival order.
    /// </summary>
    private List<int> scores = new List<int>();
    private List<int> levels = new List<int>();
    /// <summary>
    /// level1 holds entries whose level is 1 and level2 holds entries with any other level; both
    /// lists are re-sorted by score, highest first, at the end of every GetLeaderboard call.
    /// </summary>
    private List<Score> level1 = new List<Score>();
    private List<Score> level2 = new List<Score>();
    
     //For Interface
    public TMP_Text name_1_Level_1;
    /// <summary>
    /// Five name and score slots per level, with slot 1 showing the highest score; a slot with no
    /// matching entry keeps whatever text it already had.
    /// </summary>
    public TMP_Text name_2_Level_1;
    public TMP_Text name_3_Level_1;
    public TMP_Text name_4_Level_1;
    public TMP_Text name_5_Level_1;
    public TMP_Text score_1_Level_1;
    public TMP_Text score_2_Level_1;
    public TMP_Text score_3_Level_1;
    public TMP_Text score_4_Level_1;
    public TMP_Text score_5_Level_1;
    public TMP_Text name_1_Level_2;
    public TMP_Text name_2_Level_2;
    public TMP_Text name_3_Level_2;
    public TMP_Text name_4_Level_2;
    public TMP_Text name_5_Level_2;
    public TMP_Text score_1_Level_2;
    public TMP_Text score_2_Level_2;
    public TMP_Text score_3_Level_2;
    public TMP_Text score_4_Level_2;
    public TMP_Text score_5_Level_2;

    /// <summary>
    /// Static, so it is shared by every instance; each GetValuesFromJson call overwrites it with
    /// the document count of the response it parsed, so after both fetches it holds the level 2
    /// count.
    /// </summary>
    public static int numberOfScores;

    // Start is called before the first frame update
    // Start is also like Unity's default Start Methods
    void Start()
    {
        // Both coroutines start in the same frame and run independently; the activity request does
        // not wait for the leaderboard.
        StartCoroutine(RenderLeaderboard());
        StartCoroutine(GetRequest(activityUrl));
    }

    // Web Request is a Unity Method for registering server responses
    IEnumerator GetRequest(string uri)
    {
        // The using block disposes the request once the coroutine resumes after the send and
        // leaves the block.
        using (UnityWebRequest webRequest = UnityWebRequest.Get(uri))
        {
            // Request and wait for the desired response
            yield return webRequest.SendWebRequest();

            // The log label is the text after the last '/' in the address.
            string[] pages = uri.Split('/');
            int page = pages.Length - 1;

            // Connection and data processing errors share one message, protocol errors get an HTTP
            // prefix, and any other result value logs nothing.
            switch (webRequest.result)
            {
                case UnityWebRequest.Result.ConnectionError:
                case UnityWebRequest.Result.DataProcessingError:
                    Debug.LogError(pages[page] + ": Error: " + webRequest.error);
                    break;
                case UnityWebRequest.Result.ProtocolError:
                    Debug.LogError(pages[page] + ": HTTP Error: " + webRequest.error);
                    break;
                case UnityWebRequest.Result.Success:
                    Debug.Log(pages[page] + ":\nReceived: " + webRequest.downloadHandler.text);
                    break;
            }
        }
    }

    // Lets see what happens here
    async Task TestXMLRequestAsync()
    {
        Debug.Log("running XML request test");
        Uri uri = new Uri($"http://www.bing.com");
        using (HttpClient httpClient = new HttpClient())
        {
            // Exceptions from the request are caught and discarded, so only a successful request
            // writes to the log.
            try
            {
                var result = await httpClient.GetStringAsync(uri);

                Debug.Log("success: request outputs: " + result);
            }
            catch (System.Exception)
            {
            }
        }
    }

    // Below is all our code
    IEnumerator GetLeaderboard(int lvl)
    {
        // The level number picks the collection name, so lvl 2 queries the collection "level-2".
        string level = lvl.ToString();
        string APIKey = "YOUR_API_KEY";
        // The body names the data source, database and collection and carries no filter field.
        string charjson = "{ \"dataSource\": \"learning-node\", \"database\": \"leaderboards\", \"collection\": " + "\"level-" + level + "\"}";
        string uri = dataApiUrl + postUri; //remove documents and add ../action/find | ../action/InsertOne

        using (UnityWebRequest www = UnityWebRequest.Post(uri, charjson, "application/json"))
        {
            www.SetRequestHeader("Content-Type", "application/json");
            www.SetRequestHeader("apiKey", APIKey);

            www.SetRequestHeader("Access-Control-Allow-Credentials", "true");
            www.SetRequestHeader("Access-Control-Allow-Headers", "Accept, X-Access-Token, X-Application-Name, X-Request-Sent-Time");
            www.SetRequestHeader("Access-Control-Allow-Origin", "*"); // Use * in development, something like https://YOUR_REALM_APP_ID.us-east-1.aws.realm.mongodb.com when releasing
            www.SetRequestHeader("Access-Control-Allow-Methods", "POST, GET, OPTIONS");

            // Request and wait for the desired page.
            yield return www.SendWebRequest();

            // On failure only the error is logged and the lists are left unchanged, yet
            // SortByScore still runs and RenderLeaderboard still displays whatever the lists
            // already hold.
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log(www.error);
            }
            else
            {
                string result = www.downloadHandler.text;
                Debug.Log("\nReceived: (result string)" + result);

                // Each call parses the whole response again and returns one slot per document; a
                // document lacking the key leaves the default value, null for names and 0 for
                // score or level.
                string[] names = GetValuesFromJson<string>(result, "name");
                int[] scores = GetValuesFromJson<int>(result, "score");
                int[] levels = GetValuesFromJson<int>(result, "level");

                // Inside this block the local arrays shadow the fields, so this. is needed to
                // reach the field lists.
                foreach (string s in names) {
                    this.names.Add(s);
                }
                foreach (int s in scores) {
                    this.scores.Add(s);
                }
                foreach (int l in levels) {
                    this.levels.Add(l);
                }

                // Entries are paired by position; the three arrays always have the same length
                // because each is sized from the same documents array. With documents {A, 50, 1}
                // and {B, 80, 2}, A goes to level1 and B to level2; a document with no level reads
                // as 0 and also lands in level2.
                int i = 0;
                foreach (string n in names) {
                    int s = scores[i];
                    int l = levels[i];
                    Score score = new Score(n, s, l);
                    if(score.GetLevel() == 1) {
                        level1.Add(score);
                    }
                    else {
                        level2.Add(score);
                    }
                    i++;
                }
            }

            www.Dispose();
        }

        // Runs after every request, successful or not, sorting both lists each time.
        SortByScore();
    }

    /// <summary>
    /// Expects the response root to be an object with a "documents" array; each matching value is
    /// converted to T with JToken.Value&lt;T&gt;.
    /// </summary>
    private T[] GetValuesFromJson<T>(string json, string keyword) {
        JArray foundValue = JObject.Parse(json)["documents"] as JArray;
        T[] entries = new T[foundValue.Count];
        for (int i = 0; i < foundValue.Count; i++) {
            if((foundValue[i] as JObject).TryGetValue(keyword, out var value)) {
                entries[i] = value.Value<T>();
            }
        }

        // Set once per call, so the three calls made for one response all write the same count.
        numberOfScores = foundValue.Count;
        return entries;
    }

    /// <summary>
    /// Holds one leaderboard row; values are set only through the constructor and read through the
    /// getters.
    /// </summary>
    private class Score {
        private string name;
        private int score;
        private int level;
        public Score(string name, int score, int level) {
            this.name = name;
            this.score = score;
            this.level = level;
        }
        public void OutputContents() {
            Debug.Log("Name: " + name
                + "\tScore: " + score
                + "\tLevel: " + level);
        }

        public int GetScore() {
            return score;
        }
        public string GetName() {
            return name;
        }
        public int GetLevel() {
            return level;
        }
    }
    
    /// <summary>
    /// Comparing b to a instead of a to b gives descending order, so scores 40, 90, 70 become 90,
    /// 70, 40. List.Sort is not stable, so entries with equal scores may end up in any order.
    /// </summary>
    private static void SortScoresDescending(List<Score> scores)
    {
        // Sort the scores in descending order based on the .score object
        scores.Sort(delegate(Score a, Score b) { return b.GetScore().CompareTo(a.GetScore()); });
    }

    private void SortByScore() {
        SortScoresDescending(level1);
        SortScoresDescending(level2);
    }
    // This sets the interface with the corerct values, using switches
    private void DisplayScores(int level)
    {
        // Level 1 reads from level1; any other level number reads from level2.
        if(level == 1) {
            Debug.Log("Retrieving Level 1 Scores");
            // Mathf.Min caps the case at five. With 7 entries case 5 fills all five slots; with 2
            // entries slots 1 and 2 are filled and slots 3 to 5 are left unchanged; case 0 changes
            // nothing.
            switch(Mathf.Min(level1.Count, 5))
            {
                case 0:
                break;

                case 1:
                    name_1_Level_1.text = level1[0].GetName();
                    score_1_Level_1.text = level1[0].GetScore().ToString();
                    break;

                case 2:
                    name_1_Level_1.text = level1[0].GetName();
                    score_1_Level_1.text = level1[0].GetScore().ToString();

                    name_2_Level_1.text = level1[1].GetName();
                    score_2_Level_1.text = level1[1].GetScore().ToString();
                    break;

                case 3:
                    name_1_Level_1.text = level1[0].GetName();
                    score_1_Level_1.text = level1[0].GetScore().ToString();

                    name_2_Level_1.text = level1[1].GetName();
                    score_2_Level_1.text = level1[1].GetScore().ToString();

                    name_3_Level_1.text = level1[2].GetName();
                    score_3_Level_1.text = level1[2].GetScore().ToString();
                    break;

                case 4:
                    name_1_Level_1.text = level1[0].GetName();
                    score_1_Level_1.text = level1[0].GetScore().ToString();

                    name_2_Level_1.text = level1[1].GetName();
                    score_2_Level_1.text = level1[1].GetScore().ToString();

                    name_3_Level_1.text = level1[2].GetName();
                    score_3_Level_1.text = level1[2].GetScore().ToString();

                    name_4_Level_1.text = level1[3].GetName();
                    score_4_Level_1.text = level1[3].GetScore().ToString();
                    break;

                case 5:
                    name_1_Level_1.text = level1[0].GetName();
                    score_1_Level_1.text = level1[0].GetScore().ToString();

                    name_2_Level_1.text = level1[1].GetName();
                    score_2_Level_1.text = level1[1].GetScore().ToString();

                    name_3_Level_1.text = level1[2].GetName();
                    score_3_Level_1.text = level1[2].GetScore().ToString();

                    name_4_Level_1.text = level1[3].GetName();
                    score_4_Level_1.text = level1[3].GetScore().ToString();

                    name_5_Level_1.text = level1[4].GetName();
                    score_5_Level_1.text = level1[4].GetScore().ToString();
                    break;
            }
        }
        else {
            Debug.Log("Retrieving Level 2 Scores");
            // Same capping as for level 1, applied to the level2 list and the level 2 fields.
            switch(Mathf.Min(level2.Count, 5))
            {
                case 0:
                break;

                case 1:
                    name_1_Level_2.text = level2[0].GetName();
                    score_1_Level_2.text = level2[0].GetScore().ToString();
                    break;

                case 2:
                    name_1_Level_2.text = level2[0].GetName();
                    score_1_Level_2.text = level2[0].GetScore().ToString();

                    name_2_Level_2.text = level2[1].GetName();
                    score_2_Level_2.text = level2[1].GetScore().ToString();
                    break;

                case 3:
                    name_1_Level_2.text = level2[0].GetName();
                    score_1_Level_2.text = level2[0].GetScore().ToString();

                    name_2_Level_2.text = level2[1].GetName();
                    score_2_Level_2.text = level2[1].GetScore().ToString();

                    name_3_Level_2.text = level2[2].GetName();
                    score_3_Level_2.text = level2[2].GetScore().ToString();
                    break;

                case 4:
                    name_1_Level_2.text = level2[0].GetName();
                    score_1_Level_2.text = level2[0].GetScore().ToString();

                    name_2_Level_2.text = level2[1].GetName();
                    score_2_Level_2.text = level2[1].GetScore().ToString();

                    name_3_Level_2.text = level2[2].GetName();
                    score_3_Level_2.text = level2[2].GetScore().ToString();

                    name_4_Level_2.text = level2[3].GetName();
                    score_4_Level_2.text = level2[3].GetScore().ToString();
                    break;

                case 5:
                    name_1_Level_2.text = level2[0].GetName();
                    score_1_Level_2.text = level2[0].GetScore().ToString();

                    name_2_Level_2.text = level2[1].GetName();
                    score_2_Level_2.text = level2[1].GetScore().ToString();

                    name_3_Level_2.text = level2[2].GetName();
                    score_3_Level_2.text = level2[2].GetScore().ToString();

                    name_4_Level_2.text = level2[3].GetName();
                    score_4_Level_2.text = level2[3].GetScore().ToString();

                    name_5_Level_2.text = level2[4].GetName();
                    score_5_Level_2.text = level2[4].GetScore().ToString();
                    break;
            }
        }
    }
    // Want to render the leaderboard once the API is done
    IEnumerator RenderLeaderboard()
    {
        // Yielding the started coroutine waits until GetLeaderboard has finished, so DisplayScores
        // sees the sorted data of that fetch, and the level 2 request is sent only after level 1
        // has been displayed.
        yield return StartCoroutine(GetLeaderboard(1));
        DisplayScores(1);

        yield return StartCoroutine(GetLeaderboard(2));
        DisplayScores(2);
    }
}
