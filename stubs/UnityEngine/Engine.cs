// Stand-in for the game engine (UnityEngine), which cannot run here: only the members the game's
// scripts call, plus Scene, the host's loop that builds, loads and runs a scene frame by frame.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : System.Attribute { }

    public class Header : System.Attribute { public Header(string header) { } }

    public enum Space { World, Self }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        // Turns about z, then x, then y, as the engine's Euler angles do.
        public static Quaternion Euler(Vector3 e) => Axis(e.y, 0, 1, 0) * Axis(e.x, 1, 0, 0) * Axis(e.z, 0, 0, 1);

        static Quaternion Axis(float degrees, float x, float y, float z)
        {
            float h = degrees * System.MathF.PI / 360, s = System.MathF.Sin(h);
            return new Quaternion(x * s, y * s, z * s, System.MathF.Cos(h));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Abs(float f) => System.Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        public static void LogError(object message) => System.Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// Settable here, so a run can pose as another platform; Unity's Application.platform is
        /// read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = System.OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer
            : System.OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;

        // The version that the build gives the game's assembly, as the engine reads the player's settings.
        public static string version => Assembly.Load("Assembly-CSharp").GetName().Version.ToString(3);

        public static void OpenURL(string url) => System.Console.WriteLine("Application.OpenURL: " + url);
    }

    // Kept in a file, so that the values last from one run (one play session) to the next.
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";

        static Dictionary<string, string> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        /// <summary>
        /// Every GetInt rereads the file and every SetInt rewrites it at once, whereas Unity keeps
        /// prefs in memory and writes them on PlayerPrefs.Save or at quit.
        /// </summary>
        public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class WaitForSecondsRealtime
    {
        readonly float until;
        /// <summary>
        /// Counts Time.time, which Scene steps frame by frame, whereas Unity's
        /// WaitForSecondsRealtime counts unscaled real time.
        /// </summary>
        public WaitForSecondsRealtime(float time) => until = Time.time + time;
        public bool keepWaiting => Time.time < until;
    }

    public class Object
    {
        /// <summary>
        /// The delay has no default here, unlike Unity's Destroy; the object leaves the scene on
        /// the first Frame at or after Time.time + t, and no OnDestroy is sent.
        /// </summary>
        public static void Destroy(Object obj, float t) => Scene.active.doomed.Add((obj, Time.time + t));

        public static T FindObjectOfType<T>() where T : Object =>
            Scene.active.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string name;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Scene.active.objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only flips the flag: unlike Unity, no OnEnable or OnDisable is sent, and a newly active
        /// object is woken by the next Load.
        /// </summary>
        public void SetActive(bool value) => active = value;

        /// <summary>
        /// Unity sends Awake at once when a behaviour is added to an active object; here it waits
        /// for Scene.Load or the next Frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            Tree().Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            // Keeps localPosition and localRotation as they are, whereas assigning Unity's parent
            // keeps the world position and rotation.
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;
        Quaternion parentRotation => parent == null ? Quaternion.identity : parent.rotation;

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            localPosition += (relativeTo == Space.Self ? localRotation : Quaternion.Inverse(parentRotation)) * translation;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => localRotation = relativeTo == Space.Self
            ? localRotation * Quaternion.Euler(eulers)
            : Quaternion.Inverse(parentRotation) * Quaternion.Euler(eulers) * rotation;

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                Scene.active.routines.Add(routine);
        }

        // Calls one of the engine's messages (Awake, Start, Update...) where the script has it.
        internal void Send(string message) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors[name];
    }

    public class Renderer : Component
    {
        public Material material { get; } = new Material();
    }

    // The host's loop: objects built in code stand in the scene with their serialized fields before Load
    // calls any Awake; each Frame then runs Start, Update, coroutines and timed destroys as the engine does.
    public class Scene
    {
        internal static Scene active = new Scene();
        internal readonly List<GameObject> objects = new List<GameObject>();
        internal readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        internal readonly List<IEnumerator> routines = new List<IEnumerator>();

        public Scene()
        {
            active = this;
            Time.time = 0;
        }

        // Sets a serialized field by name, public or private, as the engine's scene loader does.
        public static void Set(Object target, string field, object value)
        {
            FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                throw new System.ArgumentException("No serialized field " + field);
            f.SetValue(target, value);
        }

        // The behaviours of active objects: Awake takes them all, Start and Update the enabled ones.
        List<MonoBehaviour> Behaviours() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        IEnumerable<MonoBehaviour> Live() => Behaviours().Where(b => b.enabled).ToList();

        // Awake and OnEnable, per component, for every active object not yet awake.
        public void Load()
        {
            foreach (MonoBehaviour b in Behaviours())
                if (!b.awake)
                {
                    b.awake = true;
                    b.Send("Awake");
                    // OnEnable goes even to disabled behaviours here; Unity sends it only to
                    // enabled ones.
                    b.Send("OnEnable");
                }
        }

        public void Frame()
        {
            Load();
            // The step is fixed where Unity measures real time between frames; for example, a
            // targetFrameRate of 30 gives 0.0333 s per frame.
            Time.deltaTime = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Live().Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (MonoBehaviour b in Live())
                b.Send("Update");
            routines.RemoveAll(r => !(r.Current is WaitForSecondsRealtime w && w.keepWaiting) && !r.MoveNext());
            foreach ((Object obj, float at) in doomed.Where(d => d.at <= Time.time).ToList())
            {
                doomed.Remove((obj, at));
                foreach (GameObject o in ((GameObject)obj).Tree())
                    objects.Remove(o);
            }
        }

        public void Run(float seconds)
        {
            for (float end = Time.time + seconds - 0.0001f; Time.time < end;)
                Frame();
        }
    }
}
