/*
 * Main menu: frees the cursor and marks Level1 unlocked so its gate opens. Its buttons open the
 * level selection scene or quit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour
{
    void Start()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        PlayerPrefs.SetInt("Level1", 1);
    }

    public void LoadMap1()
    {
        SceneManager.LoadScene("SelectionMap");
    }

    public void Exit()
    {
        Application.Quit();
    }
}
