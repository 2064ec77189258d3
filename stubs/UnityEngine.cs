// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events, UnityEngine.SceneManagement): only the
// members that the game's scripts and the example call. Host plays the engine's player loop: scene loads,
// Awake, Start, Update and coroutines on frame time. Nothing is drawn; what a device would show or play is
// printed, one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    /// <summary>
    /// Holds its Euler angles: the game only sets rotations and nothing is drawn.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => new Quaternion();

        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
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

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    /// <summary>
    /// A destroyed object compares equal to null, so static references to it read as empty.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool Alive => !destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || !a.Alive;
            bool bGone = b is null || !b.Alive;
            if (aGone || bGone)
            {
                return aGone && bGone;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies a GameObject with its components and children into the scene and wakes its behaviours.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here; passing a component throws, where Unity would
            // copy the component's object and return the matching copy.
            GameObject copy = ((GameObject)(Object)original).Copy();
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (MonoBehaviour behaviour in Host.Behaviours(copy))
            {
                Host.Awake(behaviour);
            }
            return (T)(Object)copy;
        }

        /// <summary>
        /// Destruction happens at once here, not at the end of the frame as in Unity, so a
        /// destroyed object reads as null in the same Update; a component is only marked and stays
        /// in its object's list.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.Remove();
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// Only a GameObject is accepted here, where Unity also takes a component and keeps its
        /// object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Inactive children are searched too, unlike Unity, which by default returns a component
        /// only from an active object.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            foreach (GameObject o in Host.Tree(this))
            {
                T found = o.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the components that the type requires first. Outside a scene load a new behaviour wakes at once.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(need.type.IsInstanceOfType))
                {
                    AddComponent(need.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            // The new behaviour wakes even on an inactive object, where Unity waits until the
            // object is activated.
            if (component is MonoBehaviour behaviour && !Host.loading)
            {
                Host.Awake(behaviour);
            }
            return component;
        }

        /// <summary>
        /// Finds an active object of the scene by name.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Host.Objects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name);
            copy.active = active;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Skip(1))
            {
                Component part = component.Clone();
                part.gameObject = copy;
                copy.components.Add(part);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy().transform.SetParent(copy.transform);
            }
            return copy;
        }

        internal void Remove()
        {
            foreach (GameObject o in Host.Tree(this))
            {
                o.destroyed = true;
            }
            transform.SetParent(null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        internal override bool Alive => !destroyed && !gameObject.destroyed;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Clone()
        {
            // A shallow copy: fields that point at other objects, such as a button's onClick, are
            // shared with the original, and references into the prefab are not redirected to the
            // copy as Unity does.
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Position is a plain field, so moving a parent does not move its children, unlike Unity's
        /// world position.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get; private set; }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            Host.roots.Remove(gameObject);
            parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else if (!gameObject.destroyed)
            {
                Host.roots.Add(gameObject);
            }
        }
    }

    /// <summary>
    /// Awake, Start and Update are found by name, private ones too, and called by Host.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        internal void Call(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
        }

        internal override Component Clone()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone();
            copy.awoken = false;
            copy.started = false;
            return copy;
        }
    }

    public class Sprite : Object
    {
        public Sprite(float width, float height)
        {
            rect = new Rect(0, 0, width, height);
        }

        public Rect rect { get; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    /// <summary>
    /// Its box is the sprite's pixel size at 100 pixels a unit times the scale, centred on the position.
    /// </summary>
    public class BoxCollider2D : Component
    {
        internal bool Holds(Vector2 point)
        {
            Rect size = GetComponent<SpriteRenderer>().sprite.rect;
            Vector3 scale = transform.localScale;
            Vector3 centre = transform.position;
            // The box ignores rotation, unlike Unity's collider, which turns with its object.
            return Math.Abs(point.x - centre.x) <= size.width / 200 * scale.x
                && Math.Abs(point.y - centre.y) <= size.height / 200 * scale.y;
        }
    }

    public struct RaycastHit2D
    {
        public Transform transform { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.transform != null;
    }

    public static class Physics2D
    {
        /// <summary>
        /// With a zero direction this is a point test: the first active collider whose box holds the point.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored, so every call is a point test at origin, where Unity casts
            // along the direction.
            BoxCollider2D hit = Host.Objects()
                .Where(o => o.activeInHierarchy)
                .Select(o => o.GetComponent<BoxCollider2D>())
                .FirstOrDefault(box => box != null && box.Holds(origin));
            return new RaycastHit2D { transform = hit?.transform };
        }
    }

    /// <summary>
    /// An orthographic camera at the origin.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The first active root with a Camera, with no MainCamera tag needed as in Unity.
        /// </summary>
        public static Camera main => Host.roots.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        private float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3((position.x - Screen.width / 2f) * UnitsPerPixel, (position.y - Screen.height / 2f) * UnitsPerPixel, 0);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x / UnitsPerPixel + Screen.width / 2f, position.y / UnitsPerPixel + Screen.height / 2f, 0);
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Input
    {
        private static bool pressed;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && pressed;
        }

        /// <summary>
        /// A finger down at this screen point for the next frame.
        /// </summary>
        public static void Press(Vector3 screenPoint)
        {
            mousePosition = screenPoint;
            pressed = true;
        }

        internal static void Release()
        {
            pressed = false;
        }
    }

    /// <summary>
    /// Ints by key, written to PlayerPrefs.txt beside the program by Save and read back on first use.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, int> values;

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(file))
                    {
                        foreach (string[] pair in File.ReadAllLines(file).Select(line => line.Split('=')))
                        {
                            values[pair[0]] = int.Parse(pair[1]);
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            File.WriteAllLines(file, Values.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();

        /// <summary>
        /// The upper bound is left out.
        /// </summary>
        public static int Range(int min, int max)
        {
            return source.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static int targetFrameRate;

        /// <summary>
        /// Raised when a run ends, so that the stand-ins drop what that run held.
        /// </summary>
        public static event Action quitting;

        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }

        /// <summary>
        /// Only raises quitting and the program keeps running, where Unity's Quit ends the player.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("Sound: " + clip.name);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The engine's player: loads scenes, runs frames at 60 a second and the coroutines on their time.
    /// </summary>
    public static class Host
    {
        public const float deltaTime = 1f / 60;

        /// <summary>
        /// Builds each scene by name, as its Unity scene holds it.
        /// </summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>
        /// The person skips the rewarded video now playing or the next one.
        /// </summary>
        public static bool skipVideo;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static bool loading;

        private static readonly List<Routine> routines = new List<Routine>();
        private static List<Action> nextFrame = new List<Action>();
        private static string pendingScene;
        private static double time;
        private static int frame;

        public static string scene { get; private set; }

        /// <summary>
        /// Ends the run before, if any, and starts the game at its first scene.
        /// </summary>
        public static void Launch(string firstScene)
        {
            Application.Quit();
            foreach (GameObject root in roots.ToArray())
            {
                root.Remove();
            }
            routines.Clear();
            nextFrame.Clear();
            Input.Release();
            skipVideo = false;
            pendingScene = null;
            Load(firstScene);
        }

        /// <summary>
        /// Takes a prefab out of the scene: an asset is never updated, found, hit or destroyed by a load.
        /// </summary>
        public static GameObject Asset(GameObject prefab)
        {
            roots.Remove(prefab);
            return prefab;
        }

        /// <summary>
        /// Every object of the scene, inactive ones too, parents before their children.
        /// </summary>
        public static IEnumerable<GameObject> Objects()
        {
            return roots.ToArray().SelectMany(Tree);
        }

        /// <summary>
        /// Runs one frame: what was handed on to it, Start where due, the input, Update, the coroutines
        /// whose time has come, then the scene load asked for.
        /// </summary>
        public static void Frame(Action input = null)
        {
            time += deltaTime;
            frame++;
            List<Action> handedOn = nextFrame;
            nextFrame = new List<Action>();
            handedOn.ForEach(action => action());
            MonoBehaviour due;
            while ((due = Active().FirstOrDefault(b => !b.started)) != null)
            {
                due.started = true;
                due.Call("Start");
            }
            input?.Invoke();
            foreach (MonoBehaviour behaviour in Active().ToList())
            {
                if (behaviour && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Call("Update");
                }
            }
            foreach (Routine routine in routines.ToList())
            {
                // A routine ends only when its owner is destroyed; one whose object is inactive
                // keeps running, where Unity stops it.
                if (!routine.owner)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < frame && time + 1e-6 >= routine.due)
                {
                    Step(routine);
                }
            }
            Input.Release();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
            }
        }

        /// <summary>
        /// Runs the action at the start of the next frame.
        /// </summary>
        public static void NextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        internal static void LoadAtEndOfFrame(string name)
        {
            pendingScene = name;
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
            {
                foreach (GameObject o in Tree(child.gameObject))
                {
                    yield return o;
                }
            }
        }

        internal static IEnumerable<MonoBehaviour> Behaviours(GameObject root)
        {
            return Tree(root).SelectMany(o => o.components.OfType<MonoBehaviour>());
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine running = new Routine { owner = owner, routine = routine };
            routines.Add(running);
            Step(running);
        }

        private static IEnumerable<MonoBehaviour> Active()
        {
            return Objects().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>());
        }

        /// <summary>
        /// Destroys all but the kept objects, builds the scene, then wakes every new behaviour.
        /// </summary>
        private static void Load(string name)
        {
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.kept)
                {
                    root.Remove();
                }
            }
            scene = name;
            loading = true;
            scenes[name]();
            loading = false;
            // Every behaviour of the new scene wakes here, including those on inactive objects,
            // where Unity waits until they are activated.
            foreach (MonoBehaviour behaviour in roots.ToList().SelectMany(Behaviours))
            {
                Awake(behaviour);
            }
        }

        private static void Step(Routine running)
        {
            running.frame = frame;
            if (running.routine.MoveNext())
            {
                // A yielded value other than WaitForSeconds, including a nested coroutine, resumes
                // on the next frame, where Unity would wait for the nested one to finish.
                running.due = time + ((running.routine.Current as WaitForSeconds)?.seconds ?? 0);
            }
            else
            {
                routines.Remove(running);
            }
        }

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public double due;
            public int frame;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            listeners.ToList().ForEach(call => call());
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Host.LoadAtEndOfFrame(sceneName);
        }
    }
}
