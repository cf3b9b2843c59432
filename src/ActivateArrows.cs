/*
 * Sets the deployArrows flag on the shared InstantiateArrows instance when something tagged
 * "Arrow" hits this object; Awake also looks up an InstantiateArrows in the scene.
 */
using UnityEngine;

public class ActivateArrows : MonoBehaviour
{
    InstantiateArrows instantiateArrows;
    void Awake(){
        instantiateArrows = FindObjectOfType<InstantiateArrows>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnCollisionEnter2D(Collision2D collision){
        if(collision.gameObject.tag == "Arrow"){
            InstantiateArrows.instance.deployArrows = true;
        }
    }
}
