// The start: does the engine's part of loading scenes (each built here in code, art left blank) and
// of the gamepad (sticks and keys from standard input), and runs frames on the stand-in in stubs/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes {

    static void Main()
    {
        Register();
        Engine.Begin();

        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', 2);
            if (w.Length < 2)
                continue;
            if (w[0] == "key")
            {
                Engine.Keys.Add(w[1]);
                Engine.Tick(1 / 60f);
                Engine.Keys.Remove(w[1]);
            }
            else if (w[0] == "wait")
            {
                for (int i = 0; i < Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 60) && !Engine.Quit; i++)
                    Engine.Tick(1 / 60f);
                Console.WriteLine(SceneManager.GetActiveScene().name + ": left " + GameObject.Find("PlayerL").transform.position + ", right " + GameObject.Find("PlayerR").transform.position);
            }
            else if (w[0] == "photo")
            {
                GameObject.Find("Screen").GetComponent<WebcamPhotoCamera>().TakePhoto(w[1]);
            }
            else
            {
                Engine.Axes[w[0]] = float.Parse(w[1], CultureInfo.InvariantCulture);
            }
        }
    }

    public static void Register()
    {
        Engine.Scenes = new List<(string, Action)> { ("Level1", Level1), ("Menu", Menu) };
    }

    // Sets serialized fields, private ones too, as Unity does from the scene file.
    public static T Set<T>(T c, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo f = null;
            for (Type t = c.GetType(); f == null; t = t.BaseType)
                f = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            f.SetValue(c, f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, fields[i + 1]) : fields[i + 1]);
        }
        return c;
    }

    static GameObject Make(string name, float x, float z, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, 0, z);
        return g;
    }

    // A piece standing on a 2 x 1 x 2 box, a trigger unless told otherwise.
    static T Piece<T>(string name, float x, float z, bool trigger = true) where T : Component, new()
    {
        GameObject g = Make(name, x, z);
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.isTrigger = trigger;
        box.size = new Vector3(2, 1, 2);
        return g.AddComponent<T>();
    }

    // Both scenes: the players at (-1.5, 0, 0) and (1.5, 0, 0), tied by the chain, the camera and the reset keys.
    static void Players()
    {
        Transform players = new GameObject("Players").transform;
        GameObject link = Engine.Prefab(new GameObject("Link"));
        link.tag = "Bungee";
        link.AddComponent<Rigidbody>();
        link.AddComponent<ConfigurableJoint>();

        GameObject[] p = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            p[i] = Make(i == 0 ? "PlayerL" : "PlayerR", i * 3 - 1.5f, 0, players);
            GameObject model = Make("Model", i * 3 - 1.5f, 0, p[i].transform);
            p[i].tag = model.tag = "Player";
            model.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
            p[i].AddComponent<Rigidbody>();
            p[i].AddComponent<BoxCollider>();
            p[i].AddComponent<LineRenderer>();
            p[i].AddComponent<ConfigurableJoint>();
            Set(p[i].AddComponent<Player>(), "leftJoy", i == 0, "playerModel", model);
            Set(p[i].AddComponent<ResetLevelBelowY>(), "y", -10f);
            Set(p[i].AddComponent<PlayerAnim>(), "anim", model.AddComponent<Animator>());
        }
        Set(p[0].AddComponent<BungeeMaker>(), "otherPlayer", p[1].transform, "link", link, "unlit", new Material());

        GameObject cam = new GameObject("Main Camera");
        cam.transform.position = new Vector3(0, 10, -8);
        cam.AddComponent<Camera>();
        Set(new GameObject("CameraRig").AddComponent<CamTrack>(), "cam", cam, "give", p[0].transform, "take", p[1].transform);
        new GameObject("Reset").AddComponent<ResetGame>();
    }

    // A door plate at (x, 0, z) for who (0 left, 1 right, 2 both), its door at (x, 0, z + 2).
    static Door DoorPlate(string name, float x, float z, int who, GameObject colliderToSpawn)
    {
        GameObject door = Make(name + "Door", x, z + 2);
        door.AddComponent<BoxCollider>();
        door.AddComponent<Animation>();
        Door plate = Piece<Door>(name, x, z);
        Make("PressurePad", x, z, plate.transform).AddComponent<MeshRenderer>();
        Make("PressureBlock", x, z, plate.transform).AddComponent<MeshRenderer>();
        plate.gameObject.AddComponent<Animation>();
        plate.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "Click" };
        return Set(plate, "whoCanTrigger", who, "DoorObjMine", door, "colliderToSpawn", colliderToSpawn,
            "PlatePressedMat", new Material { name = "Pressed" }, "PlateActivatedMat", new Material { name = "Activated" });
    }

    // Two exits at (-3, 0, -5) for the left player and (3, 0, -5) for the right, partners of each other.
    static void Exits(string level)
    {
        NextLevel l = Set(Piece<NextLevel>("ExitL", -3, -5), "LevelToLoad", level);
        NextLevel r = Set(Piece<NextLevel>("ExitR", 3, -5), "LevelToLoad", level, "whoCanTrigger", 1);
        l.parntersNextLevel = r;
        r.parntersNextLevel = l;
    }

    static void Level1()
    {
        Players();
        Exits("Menu");

        Door l = DoorPlate("PlateL", -3, 5, 0, null);
        Door r = DoorPlate("PlateR", 3, 5, 1, null);
        Set(l, "PartnersPlate", r, "DoorObjTheirs", GameObject.Find("PlateRDoor"));
        Set(r, "PartnersPlate", l, "DoorObjTheirs", GameObject.Find("PlateLDoor"));
        GameObject bridge = Make("Bridge", -3, 14);
        bridge.AddComponent<BoxCollider>().enabled = false;
        DoorPlate("Plate", -3, 10, 2, bridge);

        GameObject focus = Make("Focus", 3, 12);
        focus.AddComponent<MeshRenderer>();
        focus.AddComponent<BoxCollider>();
        Set(Piece<PressurePlate>("PressurePlate", 3, 10), "whoCanTrigger", 2, "focusObject", focus, "shouldCreate", true);

        Piece<MagicFloor>("MagicFloor", -3, 15, false).gameObject.AddComponent<MeshRenderer>();
        SoundTriggerEnter sound = Piece<SoundTriggerEnter>("SoundTrigger", 3, 15);
        sound.gameObject.AddComponent<AudioSource>();
        Set(sound, "EnterSound", new AudioClip { name = "Enter" }, "ExitSound", new AudioClip { name = "Exit" }, "VolumeScale", 0.5f);

        GameObject splash = Engine.Prefab(new GameObject("Splash"));
        splash.tag = "Splash";
        Set(Piece<WaterSplash>("Water", -3, 20), "splash", splash);
        Make("Screen", 3, 20).AddComponent<MeshRenderer>().gameObject.AddComponent<WebcamPhotoCamera>();

        Piece<LeverMenu>("Lever", -3, 25, false);
        Piece<ChainBreaker>("ChainBreaker", 3, 25);
        Set(Piece<KillBox>("KillBox", 0, 30), "whoCanTrigger", 2, "LevelToLoad", "Level1");
    }

    static void Menu()
    {
        Players();
        Exits("Level1");

        GameObject music = new GameObject("Music");
        music.AddComponent<AudioSource>().clip = new AudioClip { name = "Theme" };
        music.AddComponent<DonDestroyMeOnLoad>();
        Set(Piece<LeverMenu>("Quit", 0, 5, false), "isQuit", true);
    }
}
