/*
 * Calls Damage once on any object entering this trigger whose collider has an IDamagable
 * component.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        IDamagable damagableObject = collision.GetComponent<IDamagable>();
        if(damagableObject != null)
        {
            damagableObject.Damage();
        }
    }
}
