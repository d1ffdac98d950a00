// A plain stand-in for the Unity engine: raycasts and contacts between axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct RaycastHit
{
    public Collider collider;
    public Vector3 normal;
    public Vector3 point;
    public float distance;
}

public static class Physics
{
    static HashSet<(Collider, Collider)> ignored = new();
    static HashSet<(Collider, Collider)> touching = new();

    public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
    {
        foreach (var pair in new[] { (collider1, collider2), (collider2, collider1) })
        {
            _ = ignore ? ignored.Add(pair) : ignored.Remove(pair);
        }
    }

    // The nearest box entered within maxDistance; triggers count, a box holding the origin doesn't.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = new RaycastHit();
        Vector3 d = direction.normalized;
        foreach (BoxCollider c in Colliders(Host.Live()))
        {
            float near = float.NegativeInfinity, far = hitInfo.collider is null ? maxDistance : hitInfo.distance;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float t1 = (c.min[i] - origin[i]) / d[i], t2 = (c.max[i] - origin[i]) / d[i];
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    axis = i;
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > 0 && near <= far)
            {
                float s = -Math.Sign(d[axis]);
                hitInfo = new RaycastHit { collider = c, distance = near, point = origin + d * near, normal = new Vector3(axis == 0 ? s : 0, axis == 1 ? s : 0, axis == 2 ? s : 0) };
            }
        }
        return hitInfo.collider is object;
    }

    // Enter messages for boxes that began to overlap, exit ones for triggers that ceased.
    internal static void Contacts(List<GameObject> live)
    {
        List<BoxCollider> all = Colliders(live);
        var now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < all.Count; i++)
        {
            for (int j = i + 1; j < all.Count; j++)
            {
                BoxCollider a = all[i], b = all[j];
                // Any two enabled boxes on different objects report contacts in this stub, with or
                // without a Rigidbody, and solid boxes are not pushed apart. Unity sends these
                // messages only when one side has a Rigidbody.
                if (a.gameObject != b.gameObject && !ignored.Contains((a, b)) && Enumerable.Range(0, 3).All(k => a.min[k] < b.max[k] && b.min[k] < a.max[k]))
                {
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        Tell(a, b, a.isTrigger || b.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter");
                    }
                }
            }
        }
        // This stub sends no OnCollisionExit and no Stay messages, all of which Unity sends.
        foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p) && all.Contains(p.Item1) && all.Contains(p.Item2) && (p.Item1.isTrigger || p.Item2.isTrigger)))
        {
            Tell(a, b, "OnTriggerExit");
        }
        touching = now;
    }

    static List<BoxCollider> Colliders(List<GameObject> live) => live.SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c.enabled).ToList();

    static void Tell(Collider a, Collider b, string message)
    {
        foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) })
        {
            Host.SendAll(self.gameObject, message, message == "OnCollisionEnter" ? new Collision { gameObject = other.gameObject } : other);
        }
    }
}
