/*
 * Tracks living enemies and shows how many remain. When none are left it unlocks the next level
 * and returns to the selection scene after three seconds. Spawners add new enemies through
 * AddEnemy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MapWinnerScript : MonoBehaviour
{
    private List<GameObject> enemies;
    public Text enemiesLeft;
    private bool victory;
    // Start is called before the first frame update
    void Start()
    {
        enemies = GameObject.FindGameObjectsWithTag("Enemy").ToList();
    }

    public void AddEnemy(GameObject en)
    {
        enemies.Add(en);
    }

    // Update is called once per frame
    void Update()
    {
        for(int i = 0; i < enemies.Count; i++)
        {
            // Destroyed enemies compare equal to null; i-- rechecks the slot that shifted into
            // place.
            if (enemies[i] == null)
            {
                enemies.Remove(enemies[i]);
                i--;
            }
        }

        if (victory)
        {
            enemiesLeft.text = "Victory!";
        }
        else
        {
            enemiesLeft.text = "Enemies left: " + enemies.Count();
        }
        if (enemies.Count <= 0)
        {
            // Takes the scene name after its fifth character as the level number: "Level3" gives
            // 3, which unlocks "Level4".
            string number = SceneManager.GetActiveScene().name.Substring(5);
            int level = int.Parse(number);
            PlayerPrefs.SetInt("Level"+(level+1), 1);
            StartCoroutine(GoHome());
            // The dummy keeps the count above zero so this block runs only once.
            enemies.Add(new GameObject("Dummy"));
        }
    }

    IEnumerator GoHome()
    {
        victory = true;
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene("SelectionMap");
    }
}
