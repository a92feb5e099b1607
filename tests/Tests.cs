using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh on the start's own scenes, lets the players drop in, then plays
// frames through the stand-in's engine.
public class Tests {
    StringWriter log = new StringWriter();

    public Tests()
    {
        Console.SetOut(log);
        Scenes.Register();
        Engine.Begin();
        Run(1.1f);
    }

    static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
            Engine.Tick(1 / 60f);
    }

    static GameObject Go(string name) => GameObject.Find(name);

    static string Active => SceneManager.GetActiveScene().name;

    // Places a player on a piece or a point, and runs a frame.
    static void Put(string player, string piece) => Put(player, Go(piece).transform.position);

    static void Put(string player, Vector3 at)
    {
        Go(player).transform.position = at;
        Engine.Tick(1 / 60f);
    }

    static void Press(string key)
    {
        Engine.Keys.Add(key);
        Engine.Tick(1 / 60f);
        Engine.Keys.Remove(key);
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Run(1.1f);
    }

    // Both players onto their exits, then the wait for the next scene and its drop.
    static void Finish()
    {
        Put("PlayerL", "ExitL");
        Put("PlayerR", "ExitR");
        Run(2.1f);
    }

    [Fact]
    public void PlayerDropsInThenMovesByItsOwnStick()
    {
        Engine.Begin();
        Engine.Tick(1 / 60f);
        Assert.True(Go("PlayerL").GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(20 * 59 / 60f, Go("PlayerL").transform.position.y, 3);
        Run(1);
        Assert.Equal(0, Go("PlayerL").transform.position.y, 3);

        Engine.Axes["HorizontalL"] = 1;
        Engine.Axes["VerticalR"] = -1;
        Engine.Tick(1 / 60f);
        Assert.Equal(500 / 60f, Go("PlayerL").GetComponent<Rigidbody>().velocity.x, 3);
        Assert.Equal(-1.5f + 500 / 3600f, Go("PlayerL").transform.position.x, 3);
        Assert.Equal(-500 / 60f, Go("PlayerR").GetComponent<Rigidbody>().velocity.z, 3);
        Assert.Equal(1, Go("PlayerL").transform.Find("Model").transform.forward.x, 3);
        Assert.Equal(-1, Go("PlayerR").transform.Find("Model").transform.forward.z, 3);
        Engine.Tick(1 / 30f);
        Assert.Equal(500 / 60f, Go("PlayerL").GetComponent<Rigidbody>().velocity.x, 3);
    }

    [Fact]
    public void AnimatorMovesFromATenthOfAUnitASecond()
    {
        Animator anim = Go("PlayerL").transform.Find("Model").GetComponent<Animator>();
        Engine.Axes["HorizontalL"] = 0.02f;
        Engine.Tick(1 / 60f);
        Assert.True(anim.GetBool("Moving"));
        Engine.Axes["HorizontalL"] = 0.01f;
        Engine.Tick(1 / 60f);
        Assert.False(anim.GetBool("Moving"));
    }

    [Fact]
    public void ChainJoinsThePlayersAndItsLineReddensUnderStrain()
    {
        GameObject[] links = GameObject.FindGameObjectsWithTag("Bungee");
        Assert.Equal(12, links.Length);
        Assert.Same(Go("PlayerL").GetComponent<Rigidbody>(), links[0].GetComponent<Joint>().connectedBody);
        Assert.Same(links[10].GetComponent<Rigidbody>(), links[11].GetComponent<Joint>().connectedBody);
        Assert.Same(links[11].GetComponent<Rigidbody>(), Go("PlayerR").GetComponent<Joint>().connectedBody);
        Assert.Equal(1, links[0].transform.forward.x, 3);

        LineRenderer line = Go("PlayerL").GetComponent<LineRenderer>();
        Assert.Equal(13, line.positionCount);
        Assert.Equal(-1.375f, line.GetPosition(0).x, 3);
        Assert.Equal(1.125f, line.GetPosition(12).x, 3);
        Assert.Equal(Color.green, line.material.color);
        Put("PlayerL", new Vector3(-10, 0, 0));
        Assert.Equal(Color.red, line.material.color);
    }

    [Fact]
    public void CameraFollowsTheMidpointAndWidensWithTheGap()
    {
        Camera cam = Go("Main Camera").GetComponent<Camera>();
        Assert.Equal(60, cam.fieldOfView, 3);
        Put("PlayerR", new Vector3(4.5f, 0, 0));
        Run(3);
        Assert.Equal(1.5f, Go("CameraRig").transform.position.x, 3);
        Assert.Equal(1.5f, cam.transform.position.x, 2);
        Assert.Equal(10, cam.transform.position.y, 2);
        Assert.Equal(80, cam.fieldOfView, 1);
    }

    [Fact]
    public void PlateAloneOpensItsDoor()
    {
        Put("PlayerL", "Plate");
        Assert.Contains("Animation: Plate Press x1", log.ToString());
        Assert.Contains("Sound: Plate plays Click", log.ToString());
        Assert.Contains("Animation: PlateDoor", log.ToString());
        Assert.False(Go("PlateDoor").GetComponent<Collider>().enabled);
        Assert.True(Go("Bridge").GetComponent<Collider>().enabled);
        Assert.Equal("Activated", Go("Plate").transform.Find("PressurePad").GetComponent<Renderer>().material.name);
        Assert.Equal("Activated", Go("Plate").transform.Find("PressureBlock").GetComponent<Renderer>().material.name);
        Put("PlayerL", new Vector3());
        Assert.DoesNotContain("Press x-1", log.ToString());
    }

    [Fact]
    public void PressurePlateShowsItsFocusOnlyWhileStoodOn()
    {
        GameObject focus = Go("Focus");
        Assert.False(focus.GetComponent<MeshRenderer>().enabled);
        Put("PlayerR", "PressurePlate");
        Assert.True(focus.GetComponent<MeshRenderer>().enabled);
        Assert.True(focus.GetComponent<BoxCollider>().enabled);
        Put("PlayerR", new Vector3());
        Assert.False(focus.GetComponent<MeshRenderer>().enabled);
        Assert.False(focus.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void OnlyAColliderCarryingPlayerTriggers()
    {
        Go("PlayerL").transform.Find("Model").transform.position = Go("PlateL").transform.position;
        Engine.Tick(1 / 60f);
        Assert.DoesNotContain("entered", log.ToString());
        Put("PlayerL", "PlateL");
        Assert.Contains("Player left entered: PlateL", log.ToString());
    }

    [Fact]
    public void KillBoxBreaksTheChainAndReloadsAfterTheWait()
    {
        GameObject player = Go("PlayerL");
        Put("PlayerL", "KillBox");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bungee"));
        Assert.False(Go("PlayerL").GetComponent<LineRenderer>().enabled);
        Assert.False(Go("PlayerR").GetComponent<LineRenderer>().enabled);
        Run(1.9f);
        Assert.True(player);
        Run(0.2f);
        Assert.False(player);
        Assert.Equal("Level1", Active);
    }

    [Fact]
    public void BothExitsEndTheLevelAndKeepItsTime()
    {
        Put("PlayerL", "ExitL");
        Run(2);
        Assert.Equal("Level1", Active);
        Assert.True(Go("Link 0"));

        Put("PlayerR", "ExitR");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bungee"));
        Assert.False(Go("PlayerL").GetComponent<BungeeMaker>().enabled);
        Assert.False(Go("PlayerL").GetComponent<LineRenderer>().enabled);
        Assert.InRange(PlayerPrefs.GetFloat("Level1"), 3.1f, 3.2f);
        Assert.Contains("New Highscore: " + PlayerPrefs.GetFloat("Level1"), log.ToString());
        Run(1.1f);
        Assert.Equal("Menu", Active);
    }

    [Fact]
    public void ChainBreakerFreesAPlayerAndSinksIt()
    {
        Put("PlayerR", Go("ChainBreaker").transform.position + new Vector3(0, 0, 1));
        Rigidbody rb = Go("PlayerR").GetComponent<Rigidbody>();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bungee"));
        Assert.False(Go("PlayerR").GetComponent<Player>().enabled);
        Assert.False(Go("CameraRig").GetComponent<CamTrack>().enabled);
        Assert.True(rb.velocity.z < 0 && rb.velocity.x == 0 && rb.velocity.y == 0);
        Engine.Tick(1 / 60f);
        Assert.Equal(-25 / 60f, Go("PlayerR").transform.position.y, 3);
    }

    [Fact]
    public void MagicFloorIsRedUntilEveryPlayerHasLeft()
    {
        Material floor = Go("MagicFloor").GetComponent<Renderer>().material;
        Put("PlayerL", "MagicFloor");
        Put("PlayerR", "MagicFloor");
        Assert.Equal(Color.red, floor.color);
        Put("PlayerL", new Vector3());
        Engine.Tick(1 / 60f);
        Assert.Equal(Color.red, floor.color);
        Put("PlayerR", new Vector3(3, 0, 0));
        Engine.Tick(1 / 60f);
        Assert.Equal(Color.white, floor.color);
    }

    [Fact]
    public void LeverLoadsTheMenuAndTheMenusLeverQuits()
    {
        Put("PlayerL", "Lever");
        Run(0.9f);
        Assert.Equal("Level1", Active);
        Run(0.2f);
        Assert.Equal("Menu", Active);
        Run(1.1f);
        Put("PlayerL", "Quit");
        Run(1.1f);
        Assert.True(Engine.Quit);
        Assert.Contains("Application: quit", log.ToString());
    }

    [Fact]
    public void BackspaceReloadsTheSceneAndBackquoteGoesToTheFirst()
    {
        Load("Menu");
        GameObject player = Go("PlayerL");
        Press("Backspace");
        Assert.False(player);
        Assert.Equal("Menu", Active);
        Press("`");
        Assert.Equal("Level1", Active);
    }

    [Fact]
    public void FallingToYReloadsTheScene()
    {
        GameObject player = Go("PlayerR");
        Put("PlayerR", new Vector3(1.5f, -9.9f, 0));
        Assert.True(player);
        Put("PlayerR", new Vector3(1.5f, -10, 0));
        Assert.False(player);
        Assert.Equal("Level1", Active);
    }

    [Fact]
    public void SoundTriggerPlaysOnEnterAndExit()
    {
        Put("PlayerR", "SoundTrigger");
        Assert.Contains("Sound: SoundTrigger plays Enter at 0.5", log.ToString());
        Put("PlayerR", new Vector3());
        Assert.Contains("Sound: SoundTrigger plays Exit at 0.5", log.ToString());
    }

    [Fact]
    public void WaterSplashesOnceWhereTheFirstPlayerEnters()
    {
        Put("PlayerL", "Water");
        GameObject splash = Assert.Single(GameObject.FindGameObjectsWithTag("Splash"));
        Assert.Equal(20, splash.transform.position.z, 3);
        Put("PlayerR", "Water");
        Assert.Single(GameObject.FindGameObjectsWithTag("Splash"));
    }

    [Fact]
    public void MusicLivesOnAndKeepsItsFirstCopy()
    {
        Load("Menu");
        GameObject music = Go("Music");
        Load("Level1");
        Assert.True(music);
        Load("Menu");
        Assert.Same(music, Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "Music"));
    }

    [Fact]
    public void WebcamShowsOnTheScreenAndSavesAPhoto()
    {
        Assert.IsType<WebCamTexture>(Go("Screen").GetComponent<Renderer>().material.mainTexture);
        string file = Path.GetTempFileName();
        Go("Screen").GetComponent<WebcamPhotoCamera>().TakePhoto(file);
        byte[] png = File.ReadAllBytes(file);
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
        Assert.Equal(64, png[19]);
        Assert.Equal(48, png[23]);
    }

    [Fact]
    public void TriggersTakeOnlyTheirSide()
    {
        Put("PlayerR", "PlateL");
        Put("PlayerL", "PlateR");
        Assert.DoesNotContain("entered", log.ToString());
        Put("PlayerL", "PressurePlate");
        Assert.Contains("Player left entered: PressurePlate", log.ToString());
    }

    [Fact]
    public void PartnerDoorsOpenOnlyWithBothPlatesOccupied()
    {
        Put("PlayerL", "PlateL");
        Assert.True(Go("PlateLDoor").GetComponent<Collider>().enabled);
        Put("PlayerL", new Vector3());
        Assert.Contains("Animation: PlateL Press x-1", log.ToString());
        Put("PlayerL", "PlateL");
        Put("PlayerR", "PlateR");
        Assert.False(Go("PlateLDoor").GetComponent<Collider>().enabled);
        Assert.False(Go("PlateRDoor").GetComponent<Collider>().enabled);
        Assert.Contains("Animation: PlateLDoor", log.ToString());
        Assert.Contains("Animation: PlateRDoor", log.ToString());
    }

    [Fact]
    public void ASlowerFinishKeepsTheBestTime()
    {
        Finish();
        float best = PlayerPrefs.GetFloat("Level1");
        Finish();
        Assert.Equal("Level1", Active);
        Run(1);
        Finish();
        Assert.Equal(best, PlayerPrefs.GetFloat("Level1"));
        Assert.Equal(2, log.ToString().Split("New Highscore").Length - 1);
    }

    [Fact]
    public void SoundTriggerIsSilentWithoutAClip()
    {
        Scenes.Set(Go("SoundTrigger").GetComponent<SoundTriggerEnter>(), "EnterSound", null);
        Put("PlayerR", "SoundTrigger");
        Assert.DoesNotContain("Sound: SoundTrigger", log.ToString());
    }
}
