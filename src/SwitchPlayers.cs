/*
 * Toggles which of two player objects is active, moving the newly active one to a spawn point and
 * carrying health across. SwitchCharacter, called from PlayerSwapPortal, flips whichPlayerIsOn
 * between MAIN and SECOND, activates player1 or player2, moves it to currentPos and copies
 * playerHealth from the outgoing damagePlayer to the incoming one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SwitchPlayers : MonoBehaviour
{
    public GameObject player1;
    public GameObject player2;
    [HideInInspector]
    public int whichPlayerIsOn = (int)eSwitchPlayers.MAIN;
    private PlayerSwapPortal playerSwapPortal;

    /// <summary>
    /// Target position for every swap; Update replaces it when the active scene's build index is 4.
    /// </summary>
    Vector2 currentPos = new Vector2(73.96f, 13f);

    private damagePlayer playerHealth;
    private damagePlayer playerHealth2;

    [HideInInspector]
    public GameObject playerObject1;
    [HideInInspector]
    public GameObject playerObject2;

    //Change player spawn in level 1 (fish)
    Scene currentScene;
    private void Awake()
    {
        currentScene = SceneManager.GetActiveScene();
        playerSwapPortal = FindObjectOfType<PlayerSwapPortal>();

        playerHealth = FindObjectOfType<damagePlayer>();

        //get player objects
        playerObject1 = transform.GetChild(0).gameObject;
        playerObject2 = transform.GetChild(1).gameObject;
    }

    // Start is called before the first frame update
    void Start()
    {
        player1.gameObject.SetActive(true);
        player2.gameObject.SetActive(false);

        // Replaces the reference found in Awake; SwitchCharacter needs both health references, so
        // it must not run before Start.
        playerHealth = playerObject1.GetComponent<damagePlayer>();
        playerHealth2 = playerObject2.GetComponent<damagePlayer>();
    }

    // Update is called once per frame
    void Update()
    {
       if(currentScene.buildIndex == 4)
        {
            currentPos = new Vector2(52f, -4.25f);
        }
    }

    public void SwitchCharacter()
    {
        // Any value other than MAIN or SECOND matches no case, and nothing changes.
        switch(whichPlayerIsOn)
        {

            case (int)eSwitchPlayers.MAIN:
                    whichPlayerIsOn = (int)eSwitchPlayers.SECOND;
                    player1.gameObject.SetActive(false);
                    player2.gameObject.SetActive(true);
                    player2.transform.position = currentPos;
                    playerHealth2.playerHealth = playerHealth.playerHealth;
                    break;
            case (int)eSwitchPlayers.SECOND:
                    whichPlayerIsOn = (int)eSwitchPlayers.MAIN;
                    player1.gameObject.SetActive(true);
                    player2.gameObject.SetActive(false);
                    player1.transform.position = currentPos;
                    playerHealth.playerHealth = playerHealth2.playerHealth;
                    break;

        }
    }

}
