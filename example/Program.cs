// The example that does the Unity engine's part: it runs the frames and feeds typed commands.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Makes float.TryParse read "0.5" with a dot, and makes timeScale print the same way on
        // every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        bool quit = false;
        // Application.Quit only sets this flag, so the loop stops before running the next line it
        // reads.
        Application.quitting += () => quit = true;
        Scenes.Hook();
        SceneManager.LoadScene("MainMenu");
        // Hook has to run before this. LoadScene only records the name, and this first "wait 0"
        // still runs one frame, because Max(1, 0) is 1. The MainMenu is built at the end of that
        // frame, so the first status line already shows it.
        string line = "wait 0";
        // ReadLine gives null at the end of input, which ends the loop just as a quit does.
        while (!quit && line != null)
        {
            // Empty words are dropped, so a blank line has no first word and is reported as
            // unknown.
            if (!Run(line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)))
            {
                System.Console.WriteLine("unknown: " + line);
            }
            GameObject player = GameObject.FindGameObjectWithTag("Player"), winner = GameObject.Find("MapWinner");
            System.Console.WriteLine(SceneManager.GetActiveScene().name
                + (player ? " | player " + player.transform.position + " health " + player.GetComponent<PlayerControllerScript>().health : "")
                + (winner ? " | " + winner.GetComponent<Text>().text : "")
                + " | timeScale " + Time.timeScale + " | cursor " + Cursor.lockState);
            line = System.Console.ReadLine();
        }
    }

    /// <summary>
    /// Returns false for an unknown verb or for arguments that don't parse. Axis, set and look
    /// return at once, while wait, key and click fall through to run frames.
    /// </summary>
    static bool Run(string[] words)
    {
        // Names may hold spaces ("Mouse X"); a value is the last word.
        string arg = string.Join(" ", words.Skip(1)), name = string.Join(" ", words.Skip(1).SkipLast(1));
        float value = 0;
        switch (words.FirstOrDefault())
        {
            // For "wait 1.5", value is 1.5 and the loop below runs Round(90) = 90 frames.
            case "wait" when float.TryParse(arg, out value):
                break;
            case "key" when System.Enum.TryParse(arg, out KeyCode key):
                Host.PressKey(key);
                break;
            // For "axis Mouse X 0.5", name is "Mouse X" and value is 0.5. The axis stays held,
            // with no frame run, until another axis command changes it.
            case "axis" when float.TryParse(words.Last(), out value):
                Host.HoldAxis(name, value);
                return true;
            // GameObject.Find sees only active objects, so a button under an inactive parent, such
            // as the hidden pause menu, can't be clicked.
            case "click" when Scenes.buttons.ContainsKey(arg) && GameObject.Find(arg):
                Scenes.buttons[arg]();
                break;
            case "set" when name == "Slider" && float.TryParse(words.Last(), out value):
                GameObject.Find("Slider").GetComponent<Slider>().value = value;
                // Setting value calls nothing, so PauseScript.SliderUpdated is called directly.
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
            default:
                return false;
        }
        // A wait runs its frames; a key or a click takes one.
        for (int i = 0; i < System.Math.Max(1, System.Math.Round(value * 60)); i++)
        {
            // Each frame is 1/60 s before timeScale, so while paused (timeScale 0) frames run but
            // game time does not advance.
            Host.Frame(1 / 60f);
        }
        return true;
    }
}
