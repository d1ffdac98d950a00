// A plain stand-in for the Unity engine: the frame loop; the host runs frames, presses keys, holds axes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Host
{
    internal static List<GameObject> objects = new();
    internal static HashSet<KeyCode> keys = new();
    internal static Dictionary<string, float> axes = new();
    static List<(Object obj, float due)> destroys = new();
    static List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new();
    // Scaled seconds since the host began.
    static float now;

    // GetKeyDown is true during the next frame.
    public static void PressKey(KeyCode key) => keys.Add(key);

    public static void HoldAxis(string axisName, float value) => axes[axisName] = value;

    public static void Frame(float dt)
    {
        Time.deltaTime = dt * Time.timeScale;
        now += Time.deltaTime;
        List<GameObject> live = Live();
        Wake(live);
        foreach (MonoBehaviour b in Behaviours(live).Where(b => b.enabled && !b.started))
        {
            b.started = true;
            Send(b, "Start");
        }
        foreach (Rigidbody rb in live.Select(g => g.GetComponent<Rigidbody>()).Where(rb => rb != null))
        {
            // Bodies move by velocity alone in this stub, with no gravity, drag or push-back on
            // contact, unlike Unity's Rigidbody, which falls under gravity by default.
            rb.position += rb.velocity * Time.deltaTime;
        }
        Physics.Contacts(live);
        Behaviours(live).Where(b => b.enabled && b.started).ToList().ForEach(b => Send(b, "Update"));
        routines.RemoveAll(r => !r.owner);
        foreach (var r in routines.Where(r => now >= r.due).ToList())
        {
            routines.Remove(r);
            Step(r.owner, r.routine);
        }
        foreach (var d in destroys.Where(d => now >= d.due).ToList())
        {
            destroys.Remove(d);
            d.obj.destroyed = true;
            (d.obj as GameObject)?.Family().ToList().ForEach(g => g.destroyed = true);
        }
        keys.Clear();
        if (SceneManager.pending != null)
        {
            objects.ForEach(g => g.destroyed = true);
            destroys.Clear();
            routines.Clear();
            SceneManager.Load();
        }
        objects.RemoveAll(g => g.destroyed);
    }

    internal static List<GameObject> Live() => objects.Where(g => g.Alive && g.activeInHierarchy).ToList();

    internal static void Destroy(Object obj, float t) => destroys.Add((obj, now + t));

    internal static void Wake(IEnumerable<GameObject> family)
    {
        foreach (MonoBehaviour b in Behaviours(family.Where(g => g.activeInHierarchy)).Where(b => !b.awoken))
        {
            b.awoken = true;
            Send(b, "Awake");
        }
    }

    // Runs a coroutine to its next yield, and has it resume when its wait is over.
    internal static void Step(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            routines.Add((owner, routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    internal static void SendAll(GameObject g, string message, object arg) => Behaviours(new[] { g }).ForEach(b => Send(b, message, arg));

    static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects) => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

    // Calls a message by name, private ones included; as in Unity, an exception is printed and the frame goes on.
    static void Send(MonoBehaviour b, string message, params object[] args)
    {
        try
        {
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine(e.InnerException);
        }
    }
}
