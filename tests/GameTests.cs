/*
 * Runs the game's scenes in-process under xUnit and checks menus, level unlocking, player
 * movement, enemies, pause and tuning by stepping simulated frames. Each test starts from the
 * MainMenu scene with cleared PlayerPrefs, normal time and released input axes. Tests then load a
 * scene, move objects or press keys, advance time with Run and assert on scene objects. Scene
 * loads, key presses and Hurt calls only show their effect after at least one frame. The tests
 * share static engine state, so they must not run at the same time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one and undoes
    /// what earlier tests left in prefs, time scale and held axes.
    /// </summary>
    public GameTests()
    {
        Scenes.Hook();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Host.HoldAxis("Horizontal", 0);
        Host.HoldAxis("Mouse X", 0);
        // Load steps one frame, so MainMenu is the active scene when a test body begins.
        Load("MainMenu");
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // The single frame lets the scene switch take effect, so GameObject lookups that follow
        // see the new scene's objects.
        Run(0);
    }

    // Whole frames of 1/60 s, at least one.
    static void Run(float seconds)
    {
        // Fractional frame counts round up: 0.5 s gives 30 frames, and 0.02 s gives 0.02 × 60 =
        // 1.2, so i takes 0 and 1, which is 2 frames.
        for (int i = 0; i < System.Math.Max(1, seconds * 60); i++)
        {
            Host.Frame(1 / 60f);
        }
    }

    static void Press(KeyCode key)
    {
        Host.PressKey(key);
        // The extra frame lets the scripts read the key in their update before the test asserts.
        Run(0);
    }

    /// <summary>
    /// Assert.Equal calls below that pass a third integer round both values to that many decimals,
    /// so 45 matches any angle that rounds to 45.0.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
    static PlayerControllerScript Player() => Find<PlayerControllerScript>("Player");
    static string Scene() => SceneManager.GetActiveScene().name;

    [Fact]
    public void MainMenuStartsPlaysAndExits()
    {
        // The cursor is locked before the frame so the assertion shows the menu itself frees it.
        Cursor.lockState = CursorLockMode.Locked;
        Run(0);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(1, PlayerPrefs.GetInt("Level1"));
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.buttons["Exit"]();
        Assert.True(quit);
        // Play switches scenes only after the next frame.
        Scenes.buttons["Play"]();
        Run(0);
        Assert.Equal("SelectionMap", Scene());
    }

    [Fact]
    public void OpenGateSpinsAndLoadsItsLevelLockedOneIsShut()
    {
        PlayerPrefs.SetInt("Level1", 1);
        Load("SelectionMap");
        // After a second at (10, 0, 0) the open gate has turned 45 degrees. Level2's gate shows
        // the Blocked material because only Level1 was unlocked.
        Player().transform.position = new Vector3(10, 0, 0);
        Run(1);
        Assert.Equal(45, GameObject.Find("GateLevel1").transform.rotation.eulerAngles.y, 1);
        Assert.Equal(-0.7f, GameObject.Find("LabelLevel1").transform.forward.x, 1);
        Assert.Equal("Blocked", Find<MeshRenderer>("GateLevel2").material.name);
        Assert.Equal("SelectionMap", Scene());
        // Entering the gate at (0, 0, 9) loads Level1 within one frame.
        Player().transform.position = new Vector3(0, 0, 9);
        Run(0);
        Assert.Equal("Level1", Scene());
    }

    [Fact]
    public void WinningCountsDronesUnlocksAndGoesHome()
    {
        Load("Level2");
        Run(0.1f);
        Assert.Equal("Enemies left: 6", Find<Text>("MapWinner").text);
        Load("Level1");
        // Killing Level1's only enemy shows Victory within 1.1 s. The return to the hub comes
        // between 4.0 s (1.1 + 2.9) and 4.2 s after the kill.
        Find<CannonScript>("Cannon").Hurt(100);
        Run(1.1f);
        Assert.Equal("Victory!", Find<Text>("MapWinner").text);
        Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
        Run(2.9f);
        Assert.Equal("Level1", Scene());
        Run(0.2f);
        Assert.Equal("SelectionMap", Scene());
    }

    [Fact]
    public void PlayerFliesTurnsAndDiesIntoARestart()
    {
        Load("SelectionMap");
        PlayerControllerScript player = Player();
        // Half a second at axis -1 moves x by -5, so the player flies at 10 units per second. The
        // same rate is asserted as flyingSpeed in the tuning test.
        Host.HoldAxis("Horizontal", -1);
        Run(0.5f);
        Host.HoldAxis("Horizontal", 0);
        Host.HoldAxis("Mouse X", 1);
        Run(0.5f);
        Assert.Equal(-5, player.transform.position.x, 1);
        Assert.Equal(240, player.transform.rotation.eulerAngles.y, 1);
        // Health starts at 3, so these two hits bring it to 0. The frame after that destroys the
        // player, and Unity's bool conversion of a destroyed object is false.
        player.Hurt(1);
        Assert.Equal(2, player.health);
        player.Hurt(2);
        Run(0);
        Assert.False(player);
    }

    [Fact]
    public void BulletHurtsPlayerAndDeflectedKillsShooter()
    {
        Load("Level1");
        Run(2);
        Transform bullet = All<BulletScript>().Single().transform;
        // In 0.5 s the bullet moves 5 units toward -z, which is 10 units per second.
        float z = bullet.position.z;
        Run(0.5f);
        Assert.Equal(z - 5, bullet.position.z, 1);
        // With reach 2 the press has no effect at this distance. The second press, with reach 10,
        // sends the bullet back at the cannon. The player's health is still 3 three seconds later,
        // and a later bullet takes it to 2.
        Player().deflectReach = 2;
        Press(KeyCode.Mouse0);
        Player().deflectReach = 10;
        Press(KeyCode.Mouse0);
        Run(3);
        Assert.Equal(0, Find<CannonScript>("Cannon").enemyHealth);
        Assert.Equal(3, Player().health);
        Run(1.5f);
        Assert.Equal(2, Player().health);
    }

    [Fact]
    public void EnemyDeathHidesItExplodesAndRemovesIt()
    {
        // The object is built by hand with a collider, a child mesh and a particle system, so the
        // core's death sequence can be checked without a scene.
        GameObject orb = new GameObject("Orb");
        BoxCollider box = orb.AddComponent<BoxCollider>();
        MeshRenderer mesh = new GameObject("Mesh").AddComponent<MeshRenderer>();
        mesh.transform.parent = orb.transform;
        CoreScript core = orb.AddComponent<CoreScript>();
        core.partSys = orb.AddComponent<ParticleSystem>();
        core.Hurt(100);
        Assert.False(box.enabled || mesh.enabled);
        Assert.True(core.partSys.isPlaying);
        // Removal falls between 4.9 s and 5.1 s after death.
        Run(4.9f);
        Assert.True(orb);
        Run(0.2f);
        Assert.False(orb);
    }

    [Fact]
    public void CannonFiresUpEveryIntervalBulletsLast10SecondsWallsStopThem()
    {
        Load("Level1");
        // Identity rotation makes the cannon fire straight along +y.
        Find<CannonScript>("Cannon").transform.rotation = Quaternion.identity;
        Run(0.1f);
        Assert.Equal(Vector3.up, All<BulletScript>().Single().direction);
        Run(3);
        // Counts of 1, 2 and 3 at 0.1 s, 3.1 s and 10.1 s are consistent with new bullets arriving
        // and the first expiring once 10 s have passed.
        Assert.Equal(2, All<BulletScript>().Length);
        Run(7);
        Assert.Equal(3, All<BulletScript>().Length);
        Scenes.Wall(Vector3.forward * 30, new Vector3(50, 50, 1));
        Run(10);
        Assert.Empty(All<BulletScript>());
    }

    [Fact]
    public void SpiderFacesAndFiresAtPlayerUntilDead()
    {
        Load("Level2");
        // The crawler is switched off so the spider stays in place while it aims.
        Find<WallCrawlingScript>("WallCrawler").enabled = false;
        Player().transform.position = new Vector3(10, 1, 5);
        Run(1.1f);
        SpiderEnemyScript spider = Find<SpiderEnemyScript>("Spider");
        Assert.Equal(Vector3.zero, spider.transform.localPosition);
        // Precision 3 requires the spider to face almost exactly +x, toward the player at (10, 1,
        // 5).
        Assert.Equal(1, spider.transform.forward.x, 3);
        Assert.Single(All<BulletScript>());
        Run(1);
        Assert.Equal(2, All<BulletScript>().Length);
        spider.Hurt(100);
        // A dead spider fires nothing more during a gap that was long enough, alive, for a second
        // shot.
        Run(0.9f);
        Assert.Equal(2, All<BulletScript>().Length);
    }

    [Fact]
    public void FactorySpawnsDronesUntilDead()
    {
        Load("Level2");
        Run(0.02f);
        // Two frames (0.02 s) are enough for the first drone to appear at the spawn point.
        Assert.Equal(new Vector3(20, 0, 27), All<FlyingEnemyScript>().Single().transform.position);
        Run(5.1f);
        Assert.Equal(2, All<FlyingEnemyScript>().Length);
        Find<DroneFactoryScript>("DroneFactory").Hurt(100);
        Run(5);
        Assert.Equal(2, All<FlyingEnemyScript>().Length);
    }

    [Fact]
    public void DroneChasesPlayerInSight()
    {
        Load("Level2");
        Run(2);
        Rigidbody drone = All<FlyingEnemyScript>().Single().GetComponent<Rigidbody>();
        // Spawned at z = 27, the drone is below z = 25 after 2 s and moves at about 5 units per
        // second.
        Assert.InRange(drone.velocity.magnitude, 4.9f, 5.01f);
        Assert.True(drone.position.z < 25);
        // A wall between puts it to sleep.
        Scenes.Wall(drone.position - Vector3.forward * 2, new Vector3(50, 50, 1));
        Run(0.1f);
        // Equal velocities on two frames 0.1 s apart show it no longer steers.
        Vector3 velocity = drone.velocity;
        Run(0.1f);
        Assert.Equal(velocity, drone.velocity);
    }

    [Fact]
    public void OrbBossDiesWithItsCores()
    {
        Load("Level2");
        OrbBossScript boss = Find<OrbBossScript>("OrbBoss");
        boss.cores.ForEach(c => c.Hurt(100));
        Run(0.9f);
        // The boss is still at full health 0.9 s after its cores die, and at or below 0 by 1.1 s.
        Assert.Equal(100, boss.enemyHealth);
        Run(0.2f);
        Assert.True(boss.enemyHealth <= 0);
    }

    [Fact]
    public void MineHomesInAndExplodesOnThePlayer()
    {
        Load("Level2");
        Transform mine = GameObject.Find("Mine").transform;
        Player().transform.position = new Vector3(0, 0, 10);
        Run(0.5f);
        // The mine has not reached the player after 0.5 s. By 1 s it has hit once and hidden its
        // mesh.
        Assert.Equal(3, Player().health);
        Run(0.5f);
        Assert.Equal(2, Player().health);
        Assert.False(mine.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void CrawlerClimbsWallsAndEdges()
    {
        Scenes.Wall(Vector3.forward * 5, new Vector3(50, 50, 1));
        Transform crawler = new GameObject("Crawler").AddComponent<WallCrawlingScript>().transform;
        // The crawler starts at the origin facing 45 degrees between +x and +z, toward the wall at
        // z = 5.
        crawler.LookAt(new Vector3(1, 0, 1));
        Run(2);
        // After 2 s it lies on the wall with its up axis pointing to -z, and it still heads 45
        // degrees sideways.
        Assert.Equal(-1, crawler.up.z, 2);
        Assert.Equal(0.7f, crawler.forward.x, 1);
        Load("Level2");
        Run(1.6f);
        Assert.Equal(1, GameObject.Find("WallCrawler").transform.up.z, 1);
    }

    [Fact]
    public void PauseMenuPausesSetsSensitivityAndRestarts()
    {
        // A stored sensitivity of 0 still shows 8 on the slider.
        PlayerPrefs.SetInt("Sensitivity", 0);
        Load("SelectionMap");
        Run(0);
        Slider slider = Find<Slider>("Slider");
        Assert.Equal(8, slider.value);
        Press(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // A slider value of 5.9 becomes sensitivity 5, so the value is truncated, not rounded.
        slider.value = 5.9f;
        Find<PauseScript>("Pause").SliderUpdated();
        Press(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        PlayerControllerScript player = Player();
        Assert.Equal(5, player.sensitivity);
        Find<PauseScript>("Pause").Reload();
        Run(0);
        // Reload replaces the scene, so the old player reference reads as destroyed.
        Assert.False(player);
    }

    [Fact]
    public void TuningSlowsTimeAndAppliesNumbers()
    {
        Load("Level2");
        Run(0);
        InputField[] fields = Find<TuningScript>("Tuning").fields;
        fields[0].text = "";
        Press(KeyCode.K);
        // K toggles the tuning panel, which runs time at 1% while it is open.
        Assert.Equal(0.01f, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Press(KeyCode.K);
        // An empty field throws before any value is applied.
        Assert.Equal(10, Player().flyingSpeed);
        for (int i = 0; i < 5; i++)
        {
            // Fields 0 to 4 map in order to sensitivity, flying speed, drone speed, the spider's
            // bullet speed and the spider's attack interval.
            fields[i].text = "" + (i + 1);
        }
        Press(KeyCode.K);
        Press(KeyCode.K);
        SpiderEnemyScript spider = Find<SpiderEnemyScript>("Spider");
        Assert.Equal(new float[] { 1, 2, 3, 4, 5 }, new[] { Player().sensitivity, Player().flyingSpeed, All<FlyingEnemyScript>().Single().movementSpeed, spider.enemyProjectile.GetComponent<BulletScript>().bulletSpeed, spider.attackInterval });
    }

    [Fact]
    public void ExampleStartsIntoTheHub()
    {
        var output = new StringWriter();
        System.Console.SetOut(output);
        // Each input line is a command: click a named button, then advance 0.1 s.
        System.Console.SetIn(new StringReader("click Play\nwait 0.1"));
        Program.Main();
        // The third output line shows the active scene first, so it confirms Play reached the hub.
        Assert.StartsWith("SelectionMap | player", output.ToString().Split('\n')[2]);
    }
}
