using UnityEngine;

public class damagePlayer : MonoBehaviour
{
    public int playerHealth; //amount of health
    public int potions;
    public bool canTakeDamage = true;
    private Color color;
    private SpriteRenderer sr;
    private Animator anim;
    private CapsuleCollider2D capsuleCol;
    private Rigidbody2D rb;
    public GameObject[] hearts;
    private bool dead;
    private int maxLife;
    public GameObject gameOverScreen;
    private float minHeight = -20;

    private AudioManager audioManager;

    //connect components to variables
    private void Awake()
    {
        capsuleCol = GetComponent<CapsuleCollider2D>();
        rb = GetComponent<Rigidbody2D>();

        audioManager = FindObjectOfType<AudioManager>();

    }

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();

        // Health starts at the heart count, so hearts[i] stands for health point i+1.
        playerHealth = hearts.Length;
        maxLife = playerHealth; //Setting max life, use for when player has max health

        sr = GetComponent<SpriteRenderer>(); //change player color of the character when hit, such as character flash if attacked by enemy
        color = sr.color;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame while dead, reapplying the disabled collider, static body and game-over
        // screen.
        if (dead)
        {
            capsuleCol.enabled = false;
            rb.bodyType = RigidbodyType2D.Static;

            gameOverScreen.SetActive(true);
        }

        OutOfScreen();
    }

    void DamageTaken()
    {
        // At 0 health, further hits are ignored, so the death sound and animation play once.
        if(playerHealth >= 1)
        {
            audioManager.Play("PainSound");
            playerHealth -= 1;
            

            sr.color = Color.red;
            Invoke("RevertPlayerColorBackToNormal", 0.2f);
            // After the decrement, playerHealth indexes the heart just lost: going from 3 to 2
            // hides hearts[2].
            hearts[playerHealth].gameObject.SetActive(false);

            if(playerHealth < 1)
            {
                audioManager.Play("PlayerDeath");

                playerHealth = 0;
                dead = true;
                anim.SetTrigger("isDead");
            }
        }
    }

    private void OutOfScreen()
    {
        // Falling below y = -20 sets dead without the death sound or animation, and leaves health
        // unchanged.
        if(transform.position.y < minHeight)
        {
            dead = true;
        }
    }

    // ---Player heals
    void Healed()
    {

        // The green flash plays even at full health, where no heart is restored.
        sr.color = Color.green;
        Invoke("RevertPlayerColorBackToNormal", 0.2f); //Invoke for heal color flash

        if(playerHealth < maxLife)
        {
            // Mirrors the damage order: show hearts[playerHealth], then increment, e.g. 1 shows
            // hearts[1] and becomes 2. The maxLife cap keeps the index in range.
            hearts[playerHealth].gameObject.SetActive(true);
            playerHealth += 1;
        }
    }

    void RevertPlayerColorBackToNormal()
    {
        sr.color = color;
    }

    //Test player collision with enemy and if they can take damage
    private void OnCollisionEnter2D(Collision2D collision)
    {
        //Check for enemy tag, timer if player can take hit
        if(collision.gameObject.tag == "Enemy" && canTakeDamage == true)
        {
            // With canTakeDamage false, enemy contact does nothing.
            DamageTaken();// call damage
        }

        //check potion collision
        if(collision.gameObject.tag == "Potion")
        {
            // The potion is counted and destroyed even when health is already full.
            audioManager.Play("PotionPickUp");
            potions = potions + 1;
            Healed();
            Destroy(collision.gameObject);
        }
    }
}
