/*
 * Flying enemy that waits until a ray shows the player in line of sight. It then accelerates
 * toward them, pushes away from nearby enemies and caps its speed. It goes idle again when a wall
 * blocks the ray. Nearby enemies come from trigger enter and exit events.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyingEnemyScript: Enemy
{
    public float acceleration;
    public float attackRadius;
    private bool seeEnemy = false;
    private List<GameObject> repulsions = new List<GameObject>();

    public void Awake()
    {
        targetObject = GameObject.FindGameObjectWithTag("Player").transform;
        rb = GetComponent<Rigidbody>();
    }

    public void Update()
    {
        // Looks at the player's position mirrored through itself, so forward points directly away:
        // at (0,0,0) with the player at (0,0,5) it looks at (0,0,-5).
        transform.LookAt(2 * this.transform.position - targetObject.position);
        RaycastHit hit = new RaycastHit();
        Vector3 dir = (targetObject.position - this.transform.position).normalized;
        if (!seeEnemy)
        {
            if(Physics.Raycast(this.transform.position, dir, out hit, 2000))
            {
                if(hit.collider.gameObject.tag == "Player")
                {
                    seeEnemy = true;
                }
            }

        }
        else
        {
            rb.velocity += dir * Time.deltaTime * acceleration; 
            // Destroyed enemies read as null and are dropped before their transforms are read.
            repulsions.RemoveAll(item => item == null);
            foreach (GameObject g in repulsions)
            {
                rb.velocity += ((g.transform.position - this.transform.position).normalized) * -1 * Time.deltaTime * acceleration;
            }
            
            // Clamping after all pushes keeps speed at or below movementSpeed.
            if (rb.velocity.magnitude > movementSpeed)
            {
                rb.velocity = rb.velocity.normalized * movementSpeed;
            }

            if (Physics.Raycast(this.transform.position, dir, out hit, 2000))
            {
                if (hit.collider.gameObject.tag == "wall")
                {
                    seeEnemy = false;
                }
            }
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Enemy")
        {
            repulsions.Add(other.gameObject);
            
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Enemy" && repulsions.Contains(other.gameObject))
        {
            repulsions.Remove(other.gameObject);
        }
    }
}
