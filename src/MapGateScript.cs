/*
 * A spinning gate that loads the scene named mapName when the player enters its trigger. mapName
 * is also the PlayerPrefs key that says whether that level is unlocked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapGateScript : MonoBehaviour
{
    public float rotationSpeed;
    public string mapName;
    public GameObject canvas;
    public Material blockedMaterial;
    private Transform player;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // GetInt gives 0 for a key never set, so a locked level shows the blocked material and
        // loses its collider, which keeps the trigger from loading it.
        if(PlayerPrefs.GetInt(mapName) == 0)
        {
            GetComponent<MeshRenderer>().material = blockedMaterial;
            GetComponent<Collider>().enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation *= Quaternion.Euler(0, rotationSpeed * Time.deltaTime, 0);
        canvas.transform.rotation = Quaternion.LookRotation((transform.position - player.position).normalized, player.transform.up);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            SceneManager.LoadScene(mapName);
        }
    }
}
