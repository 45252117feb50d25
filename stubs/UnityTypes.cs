// Stand-in for the Unity engine's value types, services and plain components (UnityEngine and its
// .UI, .EventSystems, .SceneManagement and .UIElements namespaces, and the namespace Unity), with only
// what the game's scripts call. Art and sound are names only: nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static float Distance(Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public void Normalize()
        {
            float m = magnitude;
            this = m > 1e-5f ? this * (1f / m) : new Vector3(0, 0, 0);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 to = target - current;
            float d = to.magnitude;
            return d <= maxDistanceDelta || d == 0f ? target : current + to * (maxDistanceDelta / d);
        }
    }

    /// <summary>Nothing turns here: every rotation is the identity.</summary>
    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color green => new Color(0, 1, 0);
    }

    public static class Mathf
    {
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Round(float f) => (float)Math.Round(f, MidpointRounding.ToEven);
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        /// <summary>The maximum is exclusive.</summary>
        public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min;
        /// <summary>
        /// The result is never max here, unlike Unity, whose float Range can return max itself.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Time
    {
        internal static double now;
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        public static float unscaledDeltaTime { get; internal set; } = Engine.FrameTime;
    }

    public enum KeyCode { Return, Escape, Space, KeypadDivide }

    /// <summary>Fed by the start: SetAxis holds an axis, PressKey puts a key down for the next frame.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void PressKey(KeyCode key) => down.Add(key);

        internal static void Clear()
        {
            axes.Clear();
            down.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
    }

    /// <summary>Saved values, kept in PlayerPrefs.txt in the working directory: read at first use, written on every change.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> saved;

        static Dictionary<string, object> Saved
        {
            get
            {
                if (saved == null)
                {
                    saved = new Dictionary<string, object>();
                    if (File.Exists(FileName))
                        foreach (string[] row in File.ReadAllLines(FileName).Select(l => l.Split('\t')).Where(r => r.Length == 3))
                            saved[row[0]] = row[1] == "int" ? int.Parse(row[2], CultureInfo.InvariantCulture)
                                : row[1] == "float" ? float.Parse(row[2], CultureInfo.InvariantCulture) : (object)row[2];
                }
                return saved;
            }
        }

        static void Set(string key, object value)
        {
            Saved[key] = value;
            File.WriteAllLines(FileName, saved.Select(p => p.Key + "\t" + (p.Value is int ? "int" : p.Value is float ? "float" : "string")
                + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        static T Get<T>(string key, T defaultValue) => Saved.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Saved.ContainsKey(key);

        public static void DeleteAll()
        {
            Saved.Clear();
            File.WriteAllText(FileName, "");
        }
    }

    public static class Application
    {
        /// <summary>The version that the game's build file gives it.</summary>
        public static string version => AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == "Game")
            .GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;

        /// <summary>No browser here: the address is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("open " + url);

        public static void Quit() => Engine.quitting = true;
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        /// <summary>Nothing is heard; the clip is kept as the one last played, for the start to tell.</summary>
        public static AudioClip lastPlayed;
        public void Play() => lastPlayed = clip;
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        Material own = new Material();
        public Material material => own;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        /// <summary>The state last played.</summary>
        public string state { get; private set; }
        public void Play(string stateName) => state = stateName;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class ParticleSystem : Component { }

    // 3D physics: only so that Movement.Start compiles; no object carries these.
    public enum CollisionDetectionMode { Discrete, Continuous }
    public enum RigidbodyInterpolation { None, Interpolate }

    public class Rigidbody : Component
    {
        public int solverIterations, solverVelocityIterations;
        public CollisionDetectionMode collisionDetectionMode;
        public RigidbodyInterpolation interpolation;
    }

    public class Collider : Component
    {
        public PhysicMaterial material;
    }

    public class PhysicMaterial
    {
        public float dynamicFriction, staticFriction, bounciness;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public bool raycastTarget = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
}

namespace UnityEngine.UIElements
{
    /// <summary>Only so that the namespace exists.</summary>
    public class VisualElement { }
}

namespace Unity
{
    /// <summary>Only so that the namespace exists.</summary>
    public static class UnityNamespace { }
}
