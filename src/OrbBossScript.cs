/*
 * Boss that spins about its X axis and prunes destroyed cores each frame. It takes 100 damage on
 * every frame its core list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrbBossScript : Enemy
{
    public List<CoreScript> cores;
    public float rotationSpeed;

    // Update is called once per frame
    void Update()
    {
        transform.rotation *= Quaternion.Euler(Vector3.right * rotationSpeed * Time.deltaTime);
        for(int i = 0; i < cores.Count; i++)
        {
            if(cores[i] == null)
            {
                cores.Remove(cores[i]);
                i--;
            }
        }

        if(cores.Count == 0)
        {
            Hurt(100);
        }
    }
}
