// Stand-in for the Unity engine, which can't run here: only the engine calls that src/ makes, written
// from those calls, plus Engine, the few hooks a host needs (build scenes, step frames, click).
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        public override string ToString() => name;
        /// <summary>
        /// Takes only a GameObject, and a component fails the cast; Unity keeps a component's
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
        public static Object FindObjectOfType(Type type) =>
            Engine.Active().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool kept;
        bool self = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform, where Unity gives a plain Transform unless a UI
            // component needs a RectTransform.
            transform = AddComponent<RectTransform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Kept => kept || transform.parent != null && transform.parent.gameObject.Kept;
        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
        internal IEnumerable<MonoBehaviour> Behaviours => components.OfType<MonoBehaviour>().ToList();

        /// <summary>
        /// Awake and OnEnable wait for the next Engine.Step; Unity calls them inside AddComponent
        /// when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);

        public void SetActive(bool value)
        {
            if (value == self)
                return;
            var before = Tree().Where(g => g.activeInHierarchy).ToList();
            self = value;
            // Only behaviours that already woke get OnEnable here, and the rest wake at the next
            // Step; Unity runs their Awake and OnEnable during SetActive.
            foreach (var g in Tree().Where(g => before.Contains(g) != g.activeInHierarchy).ToList())
                foreach (var b in g.Behaviours.Where(b => b.awake))
                    if (value)
                        b.Send("OnEnable");
                    else
                        b.Stop();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() =>
            gameObject.Tree().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;
        readonly List<(IEnumerator routine, int frame, float until)> routines = new();

        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);

        public void StartCoroutine(IEnumerator routine)
        {
            // The first step runs even on an inactive object, which then drops the coroutine;
            // Unity starts none there and logs an error. Only WaitForSeconds delays: any other
            // yielded value, a nested IEnumerator included, waits one frame, while Unity runs a
            // nested one to its end first.
            if (routine.MoveNext() && gameObject.activeInHierarchy)
                routines.Add((routine, Time.frameCount, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal void Resume()
        {
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && Time.frameCount > r.frame && Time.time >= r.until - 1e-4f)
                {
                    routines.Remove(r);
                    StartCoroutine(r.routine);
                }
        }

        internal void Stop()
        {
            routines.Clear();
            Send("OnDisable");
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new();
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// up and forward are plain fields that nothing turns; in Unity they follow the rotation.
        /// </summary>
        public Vector3 up = new Vector3(0, 1, 0);
        public Vector3 forward = new Vector3(0, 0, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta, anchoredPosition;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds) { }
    }

    /// <summary>The host's side of the engine: scenes, the frame loop and the pointer.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new();
        public static Action[] scenes;
        public static int scene = -1;
        public static bool quit;
        internal static int? pending;
        static float physicsTime;

        public static IEnumerable<GameObject> Active() => objects.ToList().Where(g => g.activeInHierarchy);
        static IEnumerable<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.Behaviours);

        /// <summary>Destroys the scene's objects (all of them when everything is set) and builds scene index.</summary>
        public static void Load(int index, bool everything = false)
        {
            pending = null;
            if (everything)
                physicsTime = 0;
            foreach (var g in objects.Where(g => everything || !g.Kept).ToList())
            {
                if (g.activeInHierarchy)
                    foreach (var b in g.Behaviours.Where(b => b.awake))
                        b.Stop();
                objects.Remove(g);
            }
            scene = index;
            scenes[index]();
        }

        /// <summary>One frame of Time.deltaTime, in Unity's order; physics steps at a fixed 0.02 s, as often as the frames' time calls for.</summary>
        public static void Step()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            foreach (var b in Behaviours().Where(b => !b.awake))
            {
                b.awake = true;
                b.Send("Awake");
                b.Send("OnEnable");
            }
            foreach (var b in Behaviours().Where(b => b.awake && !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            for (physicsTime += Time.deltaTime; physicsTime >= Time.fixedDeltaTime; physicsTime -= Time.fixedDeltaTime)
                foreach (var body in Active().Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null))
                    body.Step();
            foreach (var b in Behaviours().Where(b => b.started))
                b.Send("Update");
            foreach (var b in Behaviours())
                b.Resume();
            if (pending != null)
                Load(pending.Value);
        }

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / Time.deltaTime); i > 0 && !quit; i--)
                Step();
        }

        /// <summary>A press and release: pointer-down, then click, each to the first handler on the object or up its parents.</summary>
        public static void Click(GameObject target)
        {
            var data = new EventSystems.PointerEventData { pointerCurrentRaycast = { gameObject = target } };
            Handler<EventSystems.IPointerDownHandler>(target)?.OnPointerDown(data);
            Handler<EventSystems.IPointerClickHandler>(target)?.OnPointerClick(data);
        }

        static T Handler<T>(GameObject g) where T : class =>
            g == null ? null : g.GetComponent<T>() ?? Handler<T>(g.transform.parent?.gameObject);
    }

    public class Rigidbody : Component
    {
        public float drag, angularDrag = 0.05f;
        public Vector3 velocity, angularVelocity;
        Vector3 force, torque;

        /// <summary>Impulses on a mass of 1 change the velocities at the next physics step.</summary>
        public void AddForce(Vector3 force, ForceMode mode) => this.force += force;
        public void AddTorque(Vector3 torque, ForceMode mode) => this.torque += torque;

        internal void Step()
        {
            float dt = Time.fixedDeltaTime;
            velocity += force;
            angularVelocity += torque;
            force = torque = Vector3.zero;
            velocity.y -= 9.81f * dt;
            velocity *= 1 - drag * dt;
            angularVelocity *= 1 - angularDrag * dt;
            var p = transform.position + velocity * dt;
            // The body meets only a floor at y = 0; in Unity contacts come from colliders.
            bool contact = p.y <= 0;
            if (contact)
            {
                p.y = 0;
                velocity.y = Math.Max(velocity.y, 0);
            }
            transform.position = p;
            if (!contact)
                return;
            foreach (var b in gameObject.Behaviours)
                b.Send("OnCollisionStay", new Collision());
            if (velocity.magnitude < 0.1f)
                velocity = angularVelocity = Vector3.zero;
        }
    }

    public enum ForceMode { Impulse }

    public class Collision { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public override string ToString() => FormattableString.Invariant($"({x:0.#}, {y:0.#})");
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero => new Vector3();
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => a * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override string ToString() => FormattableString.Invariant($"({x:0.#}, {y:0.#}, {z:0.#})");
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
    }

    public struct Rect
    {
        public float width, height;
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static System.Random generator = new();
        static int state;

        public static int seed
        {
            get => state;
            // A seed gives System.Random's sequence, not Unity's.
            set => generator = new System.Random(state = value);
        }
        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * (generator.Next() / (float)(int.MaxValue - 1));
        /// <summary>The max left out.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Screen
    {
        /// <summary>
        /// Settable so the host can resize; in Unity scripts can only read them.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public static class Time
    {
        /// <summary>
        /// A fixed, settable step; Unity measures deltaTime each frame, and scripts can only read
        /// it.
        /// </summary>
        public static float deltaTime { get; set; } = 0.02f;
        internal const float fixedDeltaTime = 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    /// <summary>Kept as "key=value" lines in a plain text file in the working folder.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1])
            : new();

        public static int GetInt(string key) => int.TryParse(Values.GetValueOrDefault(key), out var v) ? v : 0;
        public static float GetFloat(string key) =>
            float.TryParse(Values.GetValueOrDefault(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Each Set rewrites the whole file at once; Unity writes to disk at Save or on quit.
            File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(file);
        }
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
    }
}
