/*
 * Mine that chases the player while they stay inside its trigger. It explodes on touching the
 * player or an enemy, dealing 1 damage. Bullets can also set it off through Explode.
 */
using UnityEngine;

public class MineScript : MonoBehaviour
{
    public ParticleSystem partSys;
    private GameObject target;
    /// <summary>
    /// Units per second toward the target.
    /// </summary>
    public float speed;
    public Rigidbody body;

    // Update is called once per frame
    void Update()
    {
        if(target != null)
        {
            transform.position += (target.transform.position - transform.position).normalized * speed * Time.deltaTime;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            target = other.gameObject;
            Debug.Log("Player detected");
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (!target)
        {
            return;
        }
        if (other.tag == "Player")
        {
            target = null;
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        // Contact only counts once a target has been picked up, so an idle mine ignores
        // collisions.
        if(target == null)
        {
            return;
        }
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.GetComponent<PlayerControllerScript>().Hurt(1);
            Explode();
        } else if (collision.gameObject.tag == "Enemy")
        {
            collision.gameObject.GetComponent<Enemy>().Hurt(1);
            Explode();
        }
    }

    public void Explode()
    {
        partSys.Play();
        GetComponent<MeshRenderer>().enabled = false;
        GetComponent<Collider>().enabled = false;
        // Clearing target stops the chase in Update while the particles play before removal.
        target = null;
        Destroy(gameObject, partSys.main.duration);
    }
}
