// Stand-in for the Unity engine: objects and components, coroutines on a simulated clock, PlayerPrefs in memory and Social.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;

        public int GetInstanceID() => id;
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, GameObject.AnyInstance);
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }
    }

    public class Coroutine
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object wait;
        double resumeAt;
        bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            running.Add(this);
            Step();
        }

        bool Ready => wait is Coroutine other ? other.done : Time.now >= resumeAt - 1e-6;

        void Step()
        {
            if (!routine.MoveNext())
            {
                Stop();
                return;
            }
            wait = routine.Current;
            resumeAt = Time.now + (wait is WaitForSeconds seconds ? seconds.seconds : 0);
        }

        void Stop()
        {
            done = true;
            running.Remove(this);
        }

        internal static void Frame()
        {
            foreach (Coroutine coroutine in running.ToArray())
            {
                if (!coroutine.done && coroutine.Ready)
                    coroutine.Step();
            }
        }

        internal static void StopAll(GameObject obj)
        {
            foreach (Coroutine coroutine in running.ToArray())
            {
                if (coroutine.owner.gameObject == obj)
                    coroutine.Stop();
            }
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        internal static double now;

        public static float realtimeSinceStartup => (float)now;

        /// <summary>
        /// This is fixed at a 60th of a second, unlike Unity, where it is the measured time of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 1f / 60;

        /// <summary>
        /// Unity has no such call. Here time moves only through it, one frame at a time, so
        /// Advance(0.05f) runs 3 frames.
        /// </summary>
        public static void Advance(float seconds)
        {
            for (int frame = (int)Math.Round(seconds * 60); frame > 0; frame--)
            {
                now += 1.0 / 60;
                Coroutine.Frame();
            }
        }
    }

    public class GameObject : Object
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        readonly List<Component> components = new List<Component>();
        public string name;
        public Transform transform;
        /// <summary>
        /// Every object has a renderer here, whereas Unity's shortcut gives null when no Renderer
        /// component is attached.
        /// </summary>
        public Renderer renderer = new Renderer();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public GameObject gameObject => this;

        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// No Awake or OnEnable is sent here, unlike Unity, which calls them on a MonoBehaviour
        /// added to an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            bool wasActive = activeSelf;
            activeSelf = value;
            if (value && !wasActive)
                SendMessage("OnEnable");
            // No OnDisable is sent, unlike Unity; as in Unity, deactivating stops the object's
            // coroutines.
            if (!value)
                Coroutine.StopAll(this);
        }

        /// <summary>
        /// A method that no component has is skipped silently, unlike Unity, which by default logs
        /// an error when nothing receives the message.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, AnyInstance);
                if (method != null)
                    method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    // No hierarchy here: position and localPosition are one value.
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        public Vector3 position
        {
            get { return localPosition; }
            set { localPosition = value; }
        }
    }

    public class Renderer
    {
        public bool enabled = true;
    }

    public class Camera : Component
    {
        public static Camera main;
        public float aspect = 0.6f;
        public float orthographicSize = 5f;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public override string ToString() => $"({x:0.###}, {y:0.###})";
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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return Mathf.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);

        public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###})";
    }

    public struct Quaternion
    {
        /// <summary>
        /// Only the given angles are kept, unwrapped, unlike Unity, which stores x, y, z and w and
        /// reads the angles back within 0 to 360.
        /// </summary>
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
    }

    public enum ScreenOrientation
    {
        Portrait,
        LandscapeLeft
    }

    public static class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        public static int width = 640;
        public static int height = 960;
        public static float dpi = 326f;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object value) && value is T t ? t : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static void SetString(string key, string value) => values[key] = value;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);

        /// <summary>
        /// This writes nothing, and the values live only in memory for the run, unlike Unity, which
        /// saves them to disk.
        /// </summary>
        public static void Save()
        {
        }

        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static bool isEditor => true;
        public static int targetFrameRate;
    }

    public static class Input
    {
        public static bool multiTouchEnabled = true;
    }

    public static class Handheld
    {
        public static void StopActivityIndicator()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Social
    {
        /// <summary>
        /// This is null until it is set, unlike Unity, which supplies a default platform.
        /// </summary>
        public static SocialPlatforms.ISocialPlatform Active;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievement, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms.PPrefs
{
    public class PPrefsSocialPlatform : ISocialPlatform
    {
        readonly List<string> boards = new List<string>();
        readonly List<string> achievements = new List<string>();

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Social: signed in");
            callback?.Invoke(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback) => Report(boards, board, score, callback);

        public void ReportProgress(string achievement, double progress, Action<bool> callback) => Report(achievements, achievement, progress, callback);

        void Report(List<string> ids, string id, object value, Action<bool> callback)
        {
            if (!ids.Contains(id))
                ids.Add(id);
            PlayerPrefs.SetString("Social." + id, value.ToString());
            Debug.Log("Social: reported " + id + " = " + value);
            callback?.Invoke(true);
        }

        public void ShowLeaderboardUI() => Show("leaderboard", boards);

        public void ShowAchievementsUI() => Show("achievements", achievements);

        void Show(string title, List<string> ids)
        {
            Debug.Log("Social: shows " + title + ": " + string.Join(", ", ids.Select(id => id + " = " + PlayerPrefs.GetString("Social." + id))));
        }
    }
}
