using UnityEngine;

/// <summary>
/// An enemy's health: each hit takes one point, and at none the enemy dies and is counted.
/// </summary>
public abstract class Enemy : MonoBehaviour, IDamagable
{
    [SerializeField] private int health = 1; //amount of health

    public void Damage()
    {
        health -= 1;
        if(health <= 0)
        {
            Killed();
            Destroy(gameObject);
        }
    }

    //count the kill for this kind of enemy
    protected abstract void Killed();
}
