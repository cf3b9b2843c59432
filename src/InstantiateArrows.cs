using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InstantiateArrows : MonoBehaviour
{
    public bool deployArrows { get; set; }

    public static InstantiateArrows instance;

    [SerializeField] GameObject arrowGameObject;

    float minX = 96f, maxX = 115f;

    AudioManager audioManager;
    Coroutine deployArrowsBackToFalse;

    private void Awake()
    {
        // Only the first spawner registers as instance; later copies still spawn but can't be
        // reached through it.
        if(InstantiateArrows.instance == null)
        {
            InstantiateArrows.instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        audioManager = FindObjectOfType<AudioManager>();
        //invoke the deploy arrows method every 0.3 seconds
        InvokeRepeating("DeployArrows", 1f, 0.3f); //wait one second before running
    }

    // Update is called once per frame
    void Update()
    {

    }

    void StartSpawningArrows()
    {
        audioManager.Play("FlyingArrow");

        GameObject arrow = Instantiate(arrowGameObject);
        // Float Random.Range can return any x from 96 to 115 inclusive.
        float x = Random.Range(minX, maxX);
        arrow.transform.position = new Vector2(x, transform.position.y); //place spawned arrow at the spawner's height
        if(deployArrowsBackToFalse == null)
        {
            deployArrowsBackToFalse = StartCoroutine(DeployArrowsBackToFalse()); //one reset a wave, timed from its first arrow
        }
    }

    /// <summary>
    /// Called by name from InvokeRepeating, so renaming this method silently stops all spawning.
    /// </summary>
    void DeployArrows()
    {
        if(deployArrows)
        {
            StartSpawningArrows();
        }
    }

    IEnumerator DeployArrowsBackToFalse()
    {
        yield return new WaitForSeconds(5f); //wait 5 seconds
                                             //after wait time, set back to false
        deployArrows = false;
        deployArrowsBackToFalse = null;
    }
}
