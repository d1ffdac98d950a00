/*
 * Enemy that spawns a drone at spawnLocation every interval seconds while alive. It registers each
 * drone with the scene's MapWinner so victory waits for them too.
 */
using UnityEngine;

public class DroneFactoryScript : Enemy
{
    public Transform spawnLocation;
    public GameObject drone;
    public float interval;
    private float timer;
    private MapWinnerScript winner;

    private void Start()
    {
        // Needs an object named "MapWinner" in the scene, or this line throws.
        winner = GameObject.Find("MapWinner").GetComponent<MapWinnerScript>();
    }

    // Update is called once per frame
    void Update()
    {
        if (timer >= 0)
        {
            timer -= Time.deltaTime;
        }
        else if (enemyHealth > 0)
        {
            timer = interval;
            GameObject d = Instantiate(drone);
            d.transform.position = spawnLocation.position;
            winner.AddEnemy(d);
        }
    }
}
