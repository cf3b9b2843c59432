using UnityEngine;

public class ArrowProjectile : MonoBehaviour
{
    public float speed; //projectile speed
    [SerializeField] private float lifeTime; //projectile lifetime in seconds
    private float xSpeed;
    private Rigidbody2D rb;

    private PlayerMovement pMovement;
    private EnemyRat enemyRat;
    private EnemyBat enemyBat;
    private EnemyCrab enemyCrab;

    //find player location
    private void Awake()
    {
        //find player
        pMovement = FindObjectOfType<PlayerMovement>();
        // Direction is fixed once at spawn from the sign of the player's X scale, so a player
        // scaled to -1 sends the arrow left and later turns never steer it.
        xSpeed = pMovement.transform.localScale.x * speed;

        //enemies health and damage script
        enemyRat = FindObjectOfType<EnemyRat>();
        enemyBat = FindObjectOfType<EnemyBat>();
        enemyCrab = FindObjectOfType<EnemyCrab>();
    }

    /// <summary>
    /// Missed arrows destroy themselves after lifeTime seconds.
    /// </summary>
    private void Start()
    {
        //Invoke projectile destroy method
        Invoke("DestroyProjectile", lifeTime);
    }

    private void Update()
    {
        //Shoot projectile on X axis direction
        transform.Translate(Vector2.right * xSpeed * Time.deltaTime);
    }

    //Destroy projectile method
    private void DestroyProjectile()
    {
        Destroy(gameObject);
    }
}
