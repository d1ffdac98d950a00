/*
 * Moves a projectile by hand along a set direction. It damages the player until it is deflected
 * and damages enemies after that. It removes itself on walls, on mines, on a hit, or after ten
 * seconds. Spawners set direction and parent right after Instantiate, before Start reads them.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    private Rigidbody rb;
    /// <summary>
    /// Set only by Deflected; it flips both the travel direction and which tag takes damage.
    /// </summary>
    private bool friendly = false;
    public float bulletSpeed;
    public Vector3 direction;
    public GameObject parent;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        Destroy(gameObject, 10);
    }

    private void Start()
    {
        Physics.IgnoreCollision(GetComponent<Collider>(), parent.GetComponent<Collider>());
        // The extra 90 degree turn about X after the look rotation lays the object's local up axis
        // along direction.
        transform.rotation = Quaternion.LookRotation(direction) * Quaternion.Euler(90, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (!friendly)
        {
            rb.position = rb.position + (direction * Time.deltaTime * bulletSpeed);
        }
        else if (friendly)
        {
            if(parent)
            {
                // Turns collision with the shooter back on so a deflected bullet can hit the
                // object that fired it.
                Physics.IgnoreCollision(GetComponent<Collider>(), parent.GetComponent<Collider>(), false);
            }
            rb.position = rb.position + ((-direction) * Time.deltaTime * bulletSpeed);
        }
    }

    public void Deflected()
    {
        friendly = true;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Walls and mines are checked before friendliness, so any bullet stops at walls and sets
        // off mines.
        if(collision.gameObject.tag == "wall")
        {
            Destroy(gameObject);
        }
        else if(collision.gameObject.tag == "Mine")
        {
            collision.gameObject.GetComponent<MineScript>().Explode();
            Destroy(gameObject);
        }
        else if (!friendly)
        {
            if (collision.gameObject.tag == "Player")
            {
                collision.gameObject.GetComponent<PlayerControllerScript>().Hurt(1);
                Destroy(gameObject);
            }
        }
        else
        {
            if (collision.gameObject.tag == "Enemy")
            {
                collision.gameObject.GetComponent<Enemy>().Hurt(100);
                Destroy(gameObject);
            }
        }
    }
}
