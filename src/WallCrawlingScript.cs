/*
 * Moves an object forward at 25 units per second and carries it onto new surfaces. A wall ahead,
 * or an edge dropping away below, switches it into turning. While turning, its up axis eases
 * toward that surface's normal before walking resumes.
 */
using UnityEngine;

public class WallCrawlingScript : MonoBehaviour
{
    private float speed = 25f;
    private float rayLength = 5f;
    private bool isWalking = true;
    private Vector3 curNormal = Vector3.up;
    private Vector3 hitNormal = Vector3.zero;

    void Update()
    {
        if(isWalking)
        {
            RaycastHit hit = new RaycastHit();
            if(Physics.Raycast(transform.position, transform.forward, out hit, rayLength))
            {
                hitNormal = hit.normal;
                isWalking = false;
            }
            // No ground behind means an edge. A ray cast back from a point ahead of and below the
            // object then finds the outer face to wrap onto.
            if(!Physics.Raycast(transform.position + -transform.forward * 0.25f, -transform.up, out hit, rayLength))
            {
                if (Physics.Raycast(transform.position + transform.forward * 0.5f + -transform.up * 0.51f, -transform.forward, out hit, rayLength))
                {
                    Debug.Log("HitNormal " + hit.normal);
                    hitNormal = hit.normal;
                    isWalking = false;
                }
            }
            MoveForward();
        }
        else
        {
            // The lerp factor is 4 times the frame time, so at 0.02 s each frame closes 8% of the
            // gap.
            curNormal = Vector3.Lerp(curNormal, hitNormal, 4 * Time.deltaTime);
            // The current rotation is tilted onto the normal, so the heading carries over.
            transform.rotation = Quaternion.FromToRotation(transform.up, curNormal) * transform.rotation;

            if ((curNormal - hitNormal).sqrMagnitude < 0.001)
            {
                transform.rotation = Quaternion.FromToRotation(transform.up, hitNormal) * transform.rotation;
                isWalking = true;
            }
            
        }
    }

    private void MoveForward()
    {
        transform.position += transform.forward * speed * Time.deltaTime;
    }
}
