// The example that does the Unity engine's part: it builds each scene when it loads, with the fields,
// names and tags that a scene sets in the inspector.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Fills each newly loaded scene with objects built in code. The scene name picks the set, and the
/// helpers give each object its name, tag, collider and component fields.
/// </summary>
public static class Scenes
{
    // The active scene's buttons, pressed by name.
    public static Dictionary<string, Action> buttons = new();

    public static void Hook()
    {
        // Removing the handler first keeps a single subscription, so calling Hook twice still
        // builds each scene once.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
    }

    static void Build(Scene scene, LoadSceneMode mode)
    {
        // The table starts empty on each load, because the old entries call scripts of the scene
        // being replaced.
        buttons.Clear();
        if (scene.name == "MainMenu")
        {
            GameObject menu = Make("Menu", Vector3.zero);
            MainMenuScript m = menu.AddComponent<MainMenuScript>();
            Button("Play", menu, m.LoadMap1);
            Button("Exit", menu, m.Exit);
            return;
        }
        // Every scene except MainMenu gets the pause object and the player. Any name not matched
        // below, Level2 included, gets the full level with crawler, drone factory, mine and boss.
        Player();
        if (scene.name == "SelectionMap")
        {
            Gate("Level1", new Vector3(0, 0, 10));
            Gate("Level2", new Vector3(10, 0, 0));
            return;
        }
        // A 100 by 100 floor centred at y -5.5 with height 1, so its top is at y -5.
        Wall(new Vector3(0, -5.5f, 0), new Vector3(100, 1, 100));
        GameObject winner = Make("MapWinner", Vector3.zero);
        winner.AddComponent<MapWinnerScript>().enemiesLeft = winner.AddComponent<Text>();
        GameObject tuning = Make("Tuning", Vector3.zero);
        // Five input fields under Tuning, named Field1 to Field5 from their index and holding 8,
        // 10, 5, 10 and 1. Program's set command writes to them by name.
        tuning.AddComponent<TuningScript>().fields = new[] { "8", "10", "5", "10", "1" }.Select((v, i) =>
        {
            InputField f = Make("Field" + (i + 1), Vector3.zero, 0, tuning).AddComponent<InputField>();
            f.text = v;
            return f;
        }).ToArray();
        if (scene.name == "Level1")
        {
            // It fires at the player along its up axis.
            CannonScript cannon = Enemy<CannonScript>("Cannon", new Vector3(0, 0, 30));
            // Turning -90 degrees about x takes the up axis from +y to -z, toward the player's
            // start at the origin.
            cannon.transform.rotation = Quaternion.Euler(-90, 0, 0);
            // Make sets the parent before the position, so z 28 is a world position 2 units in
            // front of the cannon, on the player's side.
            cannon.spawnLocation = Make("Muzzle", new Vector3(0, 0, 28), 0, cannon.gameObject).transform;
            cannon.bullet = Bullet();
            cannon.interval = 3;
            return;
        }
        // A ledge for the crawler, the spider riding it.
        Wall(new Vector3(-15, 0, 10), new Vector3(4, 1, 20));
        GameObject crawler = Make("WallCrawler", new Vector3(-15, 1, 5));
        crawler.AddComponent<WallCrawlingScript>();
        SpiderEnemyScript spider = Enemy<SpiderEnemyScript>("Spider", crawler.transform.position, 1, crawler);
        spider.gameObject.AddComponent<Rigidbody>();
        spider.attackRadius = spider.alertRadius = 30;
        spider.attackInterval = 1;
        spider.projectileLocationPrefab = Make("SpiderMuzzle", new Vector3(-15, 2.5f, 5), 0, spider.gameObject).transform;
        spider.enemyProjectile = Bullet();

        DroneFactoryScript factory = Enemy<DroneFactoryScript>("DroneFactory", new Vector3(20, 0, 30));
        factory.spawnLocation = Make("Hatch", new Vector3(20, 0, 27), 0, factory.gameObject).transform;
        factory.interval = 5;
        // Kept inactive, this drone takes no frames or contacts itself; the factory gets it as its
        // drone.
        FlyingEnemyScript drone = Enemy<FlyingEnemyScript>("Drone", Vector3.zero, 1);
        drone.gameObject.SetActive(false);
        drone.gameObject.AddComponent<Rigidbody>();
        // The drone now has two boxes: the solid size-1 box from Enemy and this trigger of size 6.
        Trigger(drone.gameObject, 6);
        drone.movementSpeed = 5;
        drone.acceleration = 10;
        factory.drone = drone.gameObject;

        // The mine, tagged Mine, likewise has a solid box of size 1 and a trigger of size 10.
        GameObject mine = Make("Mine", new Vector3(0, 0, 15), 1, null, "Mine");
        Trigger(mine, 10);
        mine.AddComponent<MeshRenderer>();
        MineScript ms = mine.AddComponent<MineScript>();
        ms.partSys = mine.AddComponent<ParticleSystem>();
        ms.speed = 5;

        OrbBossScript boss = Enemy<OrbBossScript>("OrbBoss", new Vector3(0, 10, 40));
        boss.rotationSpeed = 30;
        // Two cores as children of the boss at y 10, one 3 below it and one 3 above, each with a
        // size-2 box and 100 health.
        boss.cores = new[] { 7, 13 }.Select(y => Enemy<CoreScript>("Core", new Vector3(0, y, 40), 2, boss.gameObject)).ToList();
    }

    /// <summary>
    /// The parent is set before the position because the position setter turns a world position
    /// into one local to the parent. A size of 0 adds no collider.
    /// </summary>
    static GameObject Make(string name, Vector3 position, float size = 0, GameObject parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent?.transform;
        g.transform.position = position;
        if (size > 0)
        {
            g.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
        }
        return g;
    }

    /// <summary>
    /// Finding the button by name works only while its parent is active, and a repeated name
    /// replaces the earlier action.
    /// </summary>
    static void Button(string name, GameObject parent, Action onClick)
    {
        Make(name, Vector3.zero, 0, parent);
        buttons[name] = onClick;
    }

    static void Player()
    {
        GameObject pause = Make("Pause", Vector3.zero);
        PauseScript p = pause.AddComponent<PauseScript>();
        p.sens = Make("Slider", Vector3.zero, 0, pause).AddComponent<Slider>();
        GameObject menu = Make("PauseMenu", Vector3.zero, 0, pause);
        Button("Restart", menu, p.Reload);
        Button("Hub", menu, () => p.LoadMap("SelectionMap"));
        // The menu starts hidden, so its buttons can only be clicked once PlayerControllerScript
        // shows it on Escape.
        menu.SetActive(false);
        PlayerControllerScript player = Make("Player", Vector3.zero, 1, null, "Player").AddComponent<PlayerControllerScript>();
        player.flyingSpeed = 10;
        player.health = 3;
        player.deflectReach = 10;
        player.pauseMenu = menu;
    }

    static void Gate(string level, Vector3 position)
    {
        GameObject gate = Make("Gate" + level, position);
        Trigger(gate, 4);
        gate.AddComponent<MeshRenderer>();
        MapGateScript g = gate.AddComponent<MapGateScript>();
        g.mapName = level;
        g.rotationSpeed = 45;
        g.canvas = Make("Label" + level, position + Vector3.up * 3, 0, gate);
        g.blockedMaterial = new Material { name = "Blocked" };
    }

    static void Trigger(GameObject g, float size)
    {
        BoxCollider c = g.AddComponent<BoxCollider>();
        c.size = new Vector3(size, size, size);
        c.isTrigger = true;
    }

    /// <summary>
    /// Make with size 1 adds the BoxCollider that GetComponent then resizes; walls are tagged with
    /// lowercase wall.
    /// </summary>
    public static void Wall(Vector3 position, Vector3 size)
    {
        Make("Wall", position, 1, null, "wall").GetComponent<BoxCollider>().size = size;
    }

    /// <summary>
    /// Every enemy is tagged Enemy and has a box of the given size, 100 health and a particle
    /// system lasting 1 second.
    /// </summary>
    static T Enemy<T>(string name, Vector3 position, float size = 2, GameObject parent = null) where T : Enemy, new()
    {
        GameObject g = Make(name, position, size, parent, "Enemy");
        g.AddComponent<MeshRenderer>();
        T e = g.AddComponent<T>();
        e.enemyHealth = 100;
        e.partSys = g.AddComponent<ParticleSystem>();
        e.partSys.main.duration = 1;
        return e;
    }

    // A prefab: kept out of the running scene, and copied by Instantiate.
    static GameObject Bullet()
    {
        GameObject b = Make("Bullet", Vector3.zero, 0.5f);
        // Being inactive, it neither moves nor collides while it waits to be copied.
        b.SetActive(false);
        b.AddComponent<Rigidbody>();
        b.AddComponent<BulletScript>().bulletSpeed = 10;
        return b;
    }
}
