using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's scene, or places a few objects, and runs frames of the stand-in.
public class GameTests
{
    public GameTests()
    {
        Scenes.Hook();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        foreach (string axis in new[] { "Horizontal", "Vertical", "Mouse X" })
        {
            Host.HoldAxis(axis, 0);
        }
        Load("Empty");
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Run(0.01f);
    }

    static void Run(float seconds)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            Host.Frame(1 / 60f);
        }
    }

    static void Press(KeyCode key)
    {
        Host.PressKey(key);
        Run(0.01f);
    }

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
    static string Scene() => SceneManager.GetActiveScene().name;

    [Fact]
    public void MainMenuFreesTheCursorUnlocksLevel1PlaysAndExits()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Load("MainMenu");
        Run(0.1f);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(1, PlayerPrefs.GetInt("Level1"));
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.buttons["Exit"]();
        Assert.True(quit);
        Scenes.buttons["Play"]();
        Run(0.1f);
        Assert.Equal("SelectionMap", Scene());
    }

    [Fact]
    public void GateSpinsTurnsItsLabelAndLoadsItsLevelWhileALockedGateStaysShut()
    {
        PlayerPrefs.SetInt("Level1", 1);
        Load("SelectionMap");
        GameObject.Find("Player").transform.position = new Vector3(10, 0, 0);
        Run(1);
        Assert.Equal(45, GameObject.Find("GateLevel1").transform.rotation.eulerAngles.y, 1);
        Assert.Equal(-0.7f, GameObject.Find("LabelLevel1").transform.forward.x, 1);
        Assert.Equal("Blocked", Find<MeshRenderer>("GateLevel2").material.name);
        Assert.Equal("SelectionMap", Scene());
        GameObject.Find("Player").transform.position = Vector3.zero;
        Host.HoldAxis("Vertical", 1);
        Run(1);
        Assert.Equal("Level1", Scene());
    }

    [Fact]
    public void TheTextCountsSpawnedDronesAndVictoryUnlocksTheNextLevelAndGoesHome()
    {
        Load("Level2");
        Run(0.1f);
        Assert.Equal("Enemies left: 6", Find<Text>("MapWinner").text);
        Load("Level1");
        Find<CannonScript>("Cannon").Hurt(100);
        Run(1.1f);
        Assert.Equal("Victory!", Find<Text>("MapWinner").text);
        Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
        Run(2.8f);
        Assert.Equal("Level1", Scene());
        Run(0.3f);
        Assert.Equal("SelectionMap", Scene());
    }

    [Fact]
    public void PlayerFliesTurnsAndStartsAgainWhenHurtToDeath()
    {
        Load("SelectionMap");
        PlayerControllerScript player = Find<PlayerControllerScript>("Player");
        Host.HoldAxis("Horizontal", -1);
        Run(0.5f);
        Assert.Equal(-5, player.transform.position.x, 1);
        Host.HoldAxis("Horizontal", 0);
        Host.HoldAxis("Mouse X", 1);
        Run(0.5f);
        Assert.Equal(240, player.transform.rotation.eulerAngles.y, 0);
        player.Hurt(1);
        Assert.Equal(2, player.health);
        player.Hurt(2);
        Run(0.02f);
        Assert.True(player == null);
        Assert.Equal("SelectionMap", Scene());
    }

    [Fact]
    public void BulletHurtsThePlayerAndOnceDeflectedKillsItsShooter()
    {
        Load("Level1");
        Run(2);
        BulletScript bullet = All<BulletScript>().Single();
        float z = bullet.transform.position.z;
        Run(0.5f);
        Assert.Equal(z - 5, bullet.transform.position.z, 1);
        // Out of reach, the deflection misses.
        Find<PlayerControllerScript>("Player").deflectReach = 2;
        Press(KeyCode.Mouse0);
        Find<PlayerControllerScript>("Player").deflectReach = 10;
        Press(KeyCode.Mouse0);
        Run(3);
        Assert.Equal(0, Find<CannonScript>("Cannon").enemyHealth);
        Assert.Equal(3, Find<PlayerControllerScript>("Player").health);
        Run(1.5f);
        Assert.Equal(2, Find<PlayerControllerScript>("Player").health);
    }
}
