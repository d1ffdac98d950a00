/*
 * Debug tuning panel toggled by K. The first press slows time to 0.01 and frees the cursor for
 * editing fields. The next press restores time, locks the cursor and applies the field values to
 * the player and enemies.
 */
using UnityEngine;
using UnityEngine.UI;

public class TuningScript : MonoBehaviour
{
    public InputField[] fields;

    private void Start()
    {
        foreach(InputField i in fields)
        {
            i.keyboardType = TouchScreenKeyboardType.NumberPad;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.K))
        {
            // Any time scale other than exactly 1 takes the apply branch.
            if(Time.timeScale == 1)
            {
                Time.timeScale = 0.01f;
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
            else
            {
                Time.timeScale = 1;
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
                // fields must hold five entries: sensitivity, flying speed, flying enemy speed,
                // spider bullet speed and spider interval. float.Parse throws on empty or
                // non-numeric text.
                GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControllerScript>().sensitivity = float.Parse(fields[0].text);
                GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControllerScript>().flyingSpeed = float.Parse(fields[1].text);
                foreach(GameObject g in GameObject.FindGameObjectsWithTag("Enemy"))
                {
                    if (g.GetComponent<FlyingEnemyScript>())
                    {
                        g.GetComponent<FlyingEnemyScript>().movementSpeed = float.Parse(fields[2].text);
                    }
                    else if(g.GetComponent<SpiderEnemyScript>())
                    {
                        // Changes bulletSpeed on the object Shoot instantiates from, so later
                        // spider bullets copy the new speed.
                        g.GetComponent<SpiderEnemyScript>().enemyProjectile.GetComponent<BulletScript>().bulletSpeed = float.Parse(fields[3].text);
                        g.GetComponent<SpiderEnemyScript>().attackInterval = float.Parse(fields[4].text);
                    }
                }
            }
        }
    }
}
