// A plain stand-in for the Unity engine: time, input, preferences and the application.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float timeScale = 1;
}

public enum KeyCode
{
    Escape,
    K,
    Mouse0
}

public static class Input
{
    public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
    /// <summary>
    /// An axis name that was never held gives 0 in this stub, unlike Unity, which throws for an
    /// axis that is not set up.
    /// </summary>
    public static float GetAxis(string axisName) => Host.axes.TryGetValue(axisName, out float v) ? v : 0;
}

public enum CursorLockMode
{
    None,
    Locked
}

public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible = true;
}

public enum TouchScreenKeyboardType
{
    Default,
    NumberPad
}

// Kept in memory for the run.
public static class PlayerPrefs
{
    static Dictionary<string, int> ints = new();

    public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
    public static void SetInt(string key, int value) => ints[key] = value;
    public static bool HasKey(string key) => ints.ContainsKey(key);
    public static void DeleteAll() => ints.Clear();
}

public static class Application
{
    // The host ends when this is raised.
    public static event Action quitting;

    public static void Quit() => quitting?.Invoke();
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}
