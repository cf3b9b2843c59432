/*
 * Destroys an arrow when it hits something tagged Ground or Enemy, or after three seconds if it
 * hits neither.
 */
using UnityEngine;

public class FlyingArrowScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Invoke("DestroyGameobject", 3f);
    }

    void OnCollisionEnter2D(Collision2D collision){
        if(collision.gameObject.tag == "Ground" || collision.gameObject.tag == "Enemy"){
            Destroy(gameObject);
        }
    }

    void DestroyGameobject(){
        Destroy(gameObject);
    }
}
