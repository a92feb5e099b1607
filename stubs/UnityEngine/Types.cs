// A plain stand-in for the Unity engine: its values, components and services, with only the members
// that src/, the start and the tests call. The console is its screen and speaker.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator *(float f, Vector3 a) => a * f;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

        public static Vector3 MoveTowards(Vector3 from, Vector3 to, float maxDistance)
        {
            Vector3 d = to - from;
            return d.magnitude <= maxDistance ? to : from + d.normalized * maxDistance;
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2 {
        public float x, y;
        public static Vector2 zero => new Vector2();

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public static class Mathf {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color green => new Color(0, 1, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);

        public static Color Lerp(Color x, Color y, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return new Color(Mathf.Lerp(x.r, y.r, t), Mathf.Lerp(x.g, y.g, t), Mathf.Lerp(x.b, y.b, t), Mathf.Lerp(x.a, y.a, t));
        }
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public enum KeyCode { Backspace }

    public static class Input {
        public static float GetAxis(string axis) => Engine.Axes.TryGetValue(axis, out float v) ? v : 0;
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString());
        public static bool GetKeyDown(string key) => Engine.Keys.Contains(key) && !Engine.lastKeys.Contains(key);
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application {
        public static void Quit()
        {
            Console.WriteLine("Application: quit");
            Engine.Quit = true;
        }
    }

    public static class PlayerPrefs {
        internal static Dictionary<string, float> prefs = new Dictionary<string, float>();

        public static float GetFloat(string key) => prefs.GetValueOrDefault(key);
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
    }

    public class WaitForSeconds {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class SerializeField : Attribute { }

    public class TooltipAttribute : Attribute {
        public TooltipAttribute(string tooltip) { }
    }

    public class RequireComponent : Attribute {
        public RequireComponent(Type type) { }
    }

    public class Rigidbody : Component {
        public Vector3 velocity;
        public bool isKinematic;

        // Mass 1: a force changes the velocity by itself times the frame's time.
        public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
    }

    public class Joint : Component {
        Rigidbody body;
        float rest;

        public Rigidbody connectedBody
        {
            get => body;
            set
            {
                body = value;
                rest = Vector3.Distance(transform.position, value.transform.position);
            }
        }

        // A plain spring, no joint solving: it pulls only once the bodies are further apart than
        // when they were joined.
        public Vector3 currentForce
        {
            get
            {
                if (!body)
                    return new Vector3();
                Vector3 d = body.transform.position - transform.position;
                return d.magnitude > rest ? d.normalized * ((d.magnitude - rest) * 1000) : new Vector3();
            }
        }
    }

    public class ConfigurableJoint : Joint { }

    public class Collider : Component {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collision {
        public GameObject gameObject;
    }

    public class Renderer : Component {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Material : Object {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Camera : Behaviour {
        public float fieldOfView = 60;
    }

    public class AnimationState {
        public string name;
        public float normalizedSpeed = 1;

        public override string ToString() => name + " x" + normalizedSpeed;
    }

    public class Animation : Behaviour {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState { name = name };

        public void Play() => Console.WriteLine("Animation: " + gameObject.name + " " + string.Join(" ", states.Values));
    }

    public class Animator : Behaviour {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        public AudioClip clip;

        public void Play() => Console.WriteLine("Sound: " + gameObject.name + " plays " + clip);
        public void PlayOneShot(AudioClip clip, float volume) => Console.WriteLine("Sound: " + gameObject.name + " plays " + clip + " at " + volume);
    }

    public class Texture : Object {
        public int width, height;
    }

    public class Texture2D : Texture {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public void SetPixels(Color[] colors) => pixels = colors;

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            byte[] data = pixels.SelectMany(c => new[] { c.r, c.g, c.b, c.a }).Select(f => (byte)(Mathf.Clamp(f, 0, 1) * 255)).ToArray();
            MemoryStream png = new MemoryStream();
            new ImageWriter().WritePng(data, width, height, ColorComponents.RedGreenBlueAlpha, png);
            return png.ToArray();
        }
    }

    // Stands in for the camera device: a test pattern of bands that move with time.
    public class WebCamTexture : Texture {
        public WebCamTexture()
        {
            width = 64;
            height = 48;
        }

        public void Play() => Console.WriteLine("Webcam: plays");

        public Color[] GetPixels()
        {
            int shift = (int)(Engine.time * 30);
            return Enumerable.Range(0, width * height).Select(i => new Color((i % width + shift) % width / (float)width, i / width / (float)height, 0.5f)).ToArray();
        }
    }
}
