// A plain stand-in for the Unity engine: scenes.
using System;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

public enum LoadSceneMode
{
    Single
}

public static class SceneManager
{
    static Scene active;
    internal static string pending;

    // The host builds each scene here.
    public static event Action<Scene, LoadSceneMode> sceneLoaded;

    public static Scene GetActiveScene() => active;

    // Takes effect at the end of the frame.
    public static void LoadScene(string sceneName) => pending = sceneName;

    internal static void Load()
    {
        active = new Scene { name = pending };
        pending = null;
        sceneLoaded?.Invoke(active, LoadSceneMode.Single);
    }
}
