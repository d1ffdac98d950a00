/*
 * Shared base for enemies, holding tuning values and the Hurt routine. On death it stops, hides
 * and stops colliding, then plays particles and is destroyed once they finish.
 */
using UnityEngine;

public abstract class Enemy : MonoBehaviour
{
    public float movementSpeed;
    public float enemyHealth;
    public float enemyDamage;
    public ParticleSystem partSys;

    protected Transform targetObject;
    protected Rigidbody rb;

    public void Hurt(int damage)
    {
        enemyHealth -= damage;
        if (enemyHealth <= 0)
        {
            movementSpeed = 0;
            GetComponent<Collider>().enabled = false;
            MeshRenderer r = GetComponent<MeshRenderer>();
            if(!r)
            {
                // Falls back to a child's renderer for enemies whose mesh sits on a child object.
                r = GetComponentInChildren<MeshRenderer>();
            }
            r.enabled = false;
            partSys.Play();
            Destroy(gameObject, partSys.main.duration);
        }
    }
}
