/*
 * Pause menu actions: reset the time scale, set a default mouse sensitivity of 8 when none is
 * stored, load or reload scenes, and save the slider value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseScript : MonoBehaviour
{
    public Slider sens;

    private void Start()
    {
        Time.timeScale = 1;
        if (PlayerPrefs.GetInt("Sensitivity") == 0 || !PlayerPrefs.HasKey("Sensitivity"))
        {

            PlayerPrefs.SetInt("Sensitivity", 8);
            GameObject.Find("Slider").GetComponent<Slider>().value = 8;
        }
    }

    public void LoadMap(string which) {
        SceneManager.LoadScene(which);
    }

    public void Reload()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void SliderUpdated()
    {
        // The slider's float is truncated, so 7.9 is saved as 7.
        PlayerPrefs.SetInt("Sensitivity", (int) sens.value);
    }
}
