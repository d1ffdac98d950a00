/*
 * Stationary shooter: while the player is within attackRadius, it turns to face them. It fires a
 * bullet from projectileLocationPrefab every attackInterval seconds while alive.
 */
using UnityEngine;

public class SpiderEnemyScript : Enemy
{
    public float alertRadius;
    public float attackRadius;
    public float attackInterval;
    public Transform projectileLocationPrefab;
    public GameObject enemyProjectile;
    private float timer;
    // Start is called before the first frame update
    void Awake()
    {
        targetObject = GameObject.FindGameObjectWithTag("Player").transform;
        rb = GetComponent<Rigidbody>();
        // Starting at the full interval delays the first shot by that long.
        timer = attackInterval;
    }

    // Update is called once per frame
    void Update()
    {
        if(!targetObject)
        {
            return;
        }
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
        if((targetObject.position - rb.position).magnitude <= attackRadius)
        {
            transform.rotation = Quaternion.LookRotation((targetObject.position - rb.position).normalized);
            // Pins the object to its parent's origin and keeps only yaw, so aiming turns it
            // horizontally.
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
            if (timer <= 0 && enemyHealth > 0)
            {
                Shoot();
            }
        }
    }

    void Shoot()
    {
        GameObject bullet = Instantiate(enemyProjectile, projectileLocationPrefab.position, Quaternion.identity);
        // Aims from the muzzle rather than the body; parent lets the bullet ignore this collider
        // until it is deflected.
        bullet.GetComponent<BulletScript>().direction = (targetObject.position - projectileLocationPrefab.position).normalized;
        bullet.GetComponent<BulletScript>().parent = gameObject;
        timer = attackInterval;
    }
}
