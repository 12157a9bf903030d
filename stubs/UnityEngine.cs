// Stand-in for the Unity engine's scripting API (UnityEngine, UnityEngine.UI,
// UnityEngine.SceneManagement): only the members that src/ and the player call. There is no
// renderer, sound device or touch screen; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // The object goes at the end of the first frame whose time reaches the earliest due time.
        public static void Destroy(Object obj, float t = 0f)
        {
            // Unlike Unity, whose Destroy also takes a component, any Object that is not a
            // GameObject fails this cast here.
            var o = (GameObject)obj;
            if (!Engine.Doomed.TryGetValue(o, out var due) || Time.time + t < due)
            {
                Engine.Doomed[o] = Time.time + t;
            }
        }

        // A copy of the object and its components, put into the scene.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unlike Unity, which clones the whole hierarchy and points references inside it at
            // the copies, only the object's own components are copied here, and shallowly, so a
            // field that refers to another object still refers to the one the original uses.
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.components.Clear();
            foreach (var c in original.components)
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        // A prefab is made with inScene false and stays out of the scene until instantiated.
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            AddComponent<Transform>();
            if (inScene)
            {
                Engine.Objects.Add(this);
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public static GameObject Find(string name) => Engine.Objects.Find(o => o.activeSelf && o.name == name);

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // Like Unity, the engine can't be asked for the screen while a component is constructed.
            Screen.constructing = true;
            T c;
            try
            {
                c = new T { gameObject = this };
            }
            finally
            {
                Screen.constructing = false;
            }
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Unlike Unity, deactivating an object here leaves its children active and running.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        /// <summary>
        /// Unlike Unity, position here is neither relative to the parent nor moved with it; the
        /// parent only ties the child to the parent's removal.
        /// </summary>
        public Transform parent;

        public void Translate(Vector3 translation) => position += translation;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 down => new Vector3(0, -1, 0);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public static class Mathf
    {
        public static float PingPong(float t, float length) => length - Math.Abs(t % (2 * length) - length);
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum KeyCode { Escape, Mouse0, LeftArrow, RightArrow }

    // Keys and the mouse button are pressed and released by the player; each counts for one frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static void Press(KeyCode key) => down.Add(key);
        public static void Release(KeyCode key) => up.Add(key);

        internal static void Next()
        {
            down.Clear();
            up.Clear();
        }
    }

    public class Canvas : Behaviour { }
    public class Animator : Behaviour { }

    public class AudioSource : Behaviour
    {
        // There is no sound device.
        public void Play() { }
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        internal float fallSpeed;
    }

    // A box of the given size around the object's position.
    public class Collider2D : Behaviour
    {
        public Vector3 size = new Vector3(1, 1, 0);
    }

    // Kept in memory for the run, across scene loads.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) => values.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static bool hasQuit;
        public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "persistentData")).FullName;

        /// <summary>
        /// Unlike Unity, which ends the player, Quit here only sets hasQuit.
        /// </summary>
        public static void Quit() => hasQuit = true;

        // Without a renderer the screenshot is a blank 1x1 placeholder PNG.
        public static void CaptureScreenshot(string filename) => File.WriteAllBytes(Path.Combine(persistentDataPath, filename),
            Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC"));
    }

    public static class Screen
    {
        internal static bool constructing;
        static int screenWidth = 1080;

        public static int width
        {
            get => constructing ? throw new UnityException("Screen.width can't be read while a component is constructed; read it in Awake or Start") : screenWidth;
            private set => screenWidth = value;
        }
        public static int height { get; private set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// Unlike Unity's float Range, which can return max, this one never does.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * random.NextSingle();
        public static float value => random.NextSingle();
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Unlike Unity, which finishes the load in a later frame, the scene is replaced at once
        /// here, in the middle of the caller's frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}
