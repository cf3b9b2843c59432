using UnityEngine;
using TMPro;

public class CoinPick : MonoBehaviour
{
    public int coin; //Amount of coins

    [SerializeField] private TextMeshProUGUI textCoins;

    private AudioManager audioManager;

    void Start()
    {
        audioManager = FindObjectOfType<AudioManager>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        //Access to the rings and pick up
        if(collision.gameObject.layer == 11) //Layer : Rings
        {
            // Only colliders on layer 11 get here; any other trigger is ignored.
            audioManager.Play("ring_inventory");

            //Add ring and update text
            coin = coin + 1; 
            // The label shows this component's own tally, counted up from the serialized coin
            // value.
            textCoins.text = coin.ToString(); 
            Destroy(collision.gameObject);
        }
    }
}
