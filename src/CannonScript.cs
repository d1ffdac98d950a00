/*
 * Enemy that fires a bullet along its own up axis from spawnLocation every interval seconds while
 * it is alive.
 */
using UnityEngine;

public class CannonScript : Enemy
{
    public GameObject bullet;
    public Transform spawnLocation;
    public float interval;
    private float timer;

    private void Update()
    {
        // timer starts at 0, so the first shot comes on the frame after it drops below zero.
        if (timer >= 0)
        {
            timer -= Time.deltaTime;
        }
        else if (enemyHealth > 0)
        {
            timer = interval;
            GameObject b = Instantiate(bullet);
            b.transform.position = spawnLocation.position;
            b.GetComponent<BulletScript>().direction = this.transform.up;
            b.GetComponent<BulletScript>().parent = this.gameObject;
        }
    }
}
