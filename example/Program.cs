// The example that does the Unity engine's part, not the engine: it loads the first scene, runs the
// frames, 60 a second, and feeds the player's typed commands, one a line.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Hook();
        SceneManager.LoadScene("MainMenu");
        Frames(1);
        System.Console.WriteLine(Status());
        string line;
        while (!quit && (line = System.Console.ReadLine()) != null)
        {
            if (!Run(line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)))
            {
                System.Console.WriteLine("unknown: " + line);
            }
            System.Console.WriteLine(Status());
        }
    }

    static bool Run(string[] words)
    {
        // A control's or axis's name may hold spaces ("Mouse X"); its value is the last word.
        string arg = string.Join(" ", words.Skip(1)), name = string.Join(" ", words.Skip(1).SkipLast(1));
        float value;
        switch (words.FirstOrDefault())
        {
            case "wait" when float.TryParse(arg, out value):
                Frames((int)System.Math.Round(value * 60));
                return true;
            case "key" when System.Enum.TryParse(arg, out KeyCode key):
                Host.PressKey(key);
                Frames(1);
                return true;
            case "axis" when float.TryParse(words.Last(), out value):
                Host.HoldAxis(name, value);
                return true;
            case "click" when Scenes.buttons.ContainsKey(arg) && GameObject.Find(arg):
                Scenes.buttons[arg]();
                Frames(1);
                return true;
            case "set" when name == "Slider" && float.TryParse(words.Last(), out value):
                GameObject.Find("Slider").GetComponent<Slider>().value = value;
                GameObject.Find("Pause").GetComponent<PauseScript>().SliderUpdated();
                return true;
            case "set" when name.StartsWith("Field") && GameObject.Find(name):
                GameObject.Find(name).GetComponent<InputField>().text = words.Last();
                return true;
            case "look":
                foreach (GameObject g in Object.FindObjectsOfType<GameObject>())
                {
                    System.Console.WriteLine(g.name + " " + g.tag + " " + g.transform.position);
                }
                return true;
        }
        return false;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame(1 / 60f);
        }
    }

    static string Status()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player"), winner = GameObject.Find("MapWinner");
        return SceneManager.GetActiveScene().name
            + (player ? " | player " + player.transform.position + " health " + player.GetComponent<PlayerControllerScript>().health : "")
            + (winner ? " | " + winner.GetComponent<Text>().text : "")
            + " | timeScale " + Time.timeScale + " | cursor " + Cursor.lockState;
    }
}
