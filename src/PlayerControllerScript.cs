/*
 * Flies the player: the mouse axes turn it, and the Vertical and Horizontal axes move it along its
 * own forward and right. A left click deflects a bullet hit by a ray within deflectReach. Escape
 * toggles a pause that stops game time, shows pauseMenu and frees the cursor, and Hurt reloads the
 * active scene once health reaches zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerControllerScript : MonoBehaviour
{
    public float sensitivity;
    public float flyingSpeed;
    public int health;
    // How far ahead a bullet can be deflected.
    public float deflectReach;
    public GameObject pauseMenu;
    private bool paused;

    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        // GetInt gives 0 for a key never set, and a sensitivity of 0 leaves the mouse unable to
        // turn the player.
        sensitivity = PlayerPrefs.GetInt("Sensitivity");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            paused = !paused;
            pauseMenu.SetActive(paused);
            // A timeScale of 0 makes deltaTime 0, so movement stops while paused.
            Time.timeScale = paused ? 0 : 1;
            Cursor.lockState = paused ? CursorLockMode.None : CursorLockMode.Locked;
            Cursor.visible = paused;
            if (!paused)
            {
                // The pause menu's slider may have changed the stored sensitivity.
                sensitivity = PlayerPrefs.GetInt("Sensitivity");
            }
        }
        // A free cursor means the pause menu or the tuning panel is open.
        if (Cursor.lockState != CursorLockMode.Locked)
        {
            return;
        }
        transform.rotation *= Quaternion.Euler(-Input.GetAxis("Mouse Y") * sensitivity, Input.GetAxis("Mouse X") * sensitivity, 0);
        // With Vertical at 1, flyingSpeed 10 and a 1/60 s frame, the player moves 1/6 of a unit
        // forward.
        transform.position += (transform.forward * Input.GetAxis("Vertical") + transform.right * Input.GetAxis("Horizontal")) * flyingSpeed * Time.deltaTime;
        RaycastHit hit;
        if (Input.GetKeyDown(KeyCode.Mouse0) && Physics.Raycast(transform.position, transform.forward, out hit, deflectReach))
        {
            BulletScript bullet = hit.collider.GetComponent<BulletScript>();
            if (bullet)
            {
                bullet.Deflected();
            }
        }
    }

    public void Hurt(int damage)
    {
        health -= damage;
        if (health <= 0)
        {
            // Health may go below zero. The reload builds a fresh player, whose health the scene
            // sets to 3.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
