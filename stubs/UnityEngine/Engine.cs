// Stands in for the Unity engine: the frame the host runs, the input it sets, the scenes it
// registers, and the engine's static services (time, cursor, screen, application, log).
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The player loop; the host calls Frame once for each frame.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string sceneToLoad;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame, Func<bool> ready)> coroutines = new List<(MonoBehaviour, IEnumerator, int, Func<bool>)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static GameObject pointed;
        static int frameCount;

        internal static List<T> Active<T>() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        public static void Frame(float seconds = 1f / 60)
        {
            LoadScene();
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;

            var behaviours = Active<MonoBehaviour>();
            Send(behaviours.Where(b => !b.awoken), b => b.awoken = true, "Awake");
            Send(behaviours.Where(b => !b.started), b => b.started = true, "Start");
            Pointer();
            Send(behaviours, b => { }, "Update");

            foreach (var c in coroutines.ToList())
            {
                if (!objects.Contains(c.owner.gameObject)) coroutines.Remove(c);
                else if (c.frame < frameCount && c.ready())
                {
                    coroutines.Remove(c);
                    Resume(c.owner, c.routine);
                }
            }
            foreach (var i in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (objects.Contains(i.owner.gameObject)) i.owner.Send(i.method);
            }
            foreach (var body in Active<Rigidbody>())
                body.transform.position += body.velocity * Time.deltaTime;
            Triggers();

            objects.RemoveAll(Destroyed);
            destroyed.Clear();
            LoadScene();
        }

        static void Send(IEnumerable<MonoBehaviour> behaviours, Action<MonoBehaviour> mark, string message)
        {
            foreach (var b in behaviours.Where(b => b.gameObject.activeInHierarchy))
            {
                mark(b);
                b.Send(message);
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            Func<bool> ready = () => true;
            if (routine.Current is WaitForSeconds wait)
            {
                var until = Time.time + wait.seconds;
                ready = () => Time.time >= until;
            }
            else if (routine.Current is WaitUntil condition) ready = condition.predicate;
            coroutines.Add((owner, routine, frameCount, ready));
        }

        static void Pointer()
        {
            var over = objects.FirstOrDefault(o => o.activeInHierarchy && o.name == Input.pointer);
            if (over != pointed)
            {
                pointed?.components.OfType<IPointerExitHandler>().ToList().ForEach(h => h.OnPointerExit(new PointerEventData()));
                over?.components.OfType<IPointerEnterHandler>().ToList().ForEach(h => h.OnPointerEnter(new PointerEventData()));
                pointed = over;
            }
            if (over != null && Input.GetMouseButtonDown(0)) over.GetComponent<UI.Button>()?.onClick.Invoke();
        }

        static void Triggers()
        {
            var colliders = Active<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (var i = 0; i < colliders.Count; i++)
                for (var j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].Overlaps(colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var pair in now.Except(touching)) Touch(pair, "OnTriggerEnter");
            foreach (var pair in touching.Except(now)) Touch(pair, "OnTriggerExit");
            touching = now;
        }

        static void Touch((Collider a, Collider b) pair, string message)
        {
            pair.a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Send(message, pair.b));
            pair.b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Send(message, pair.a));
        }

        static bool Destroyed(GameObject o) => o != null && (destroyed.Contains(o) || Destroyed(o.transform.parent?.gameObject));

        /// <summary>Carries out a pending SceneManager.LoadScene: every object goes and the scene is built.</summary>
        static void LoadScene()
        {
            if (sceneToLoad == null) return;
            var build = scenes[sceneToLoad];
            sceneToLoad = null;
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            touching.Clear();
            pointed = null;
            build();
        }
    }

    public enum KeyCode { A, D, S, W, LeftShift, Escape, Mouse0 }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static float mouseX, mouseY;
        internal static string pointer;

        /// <summary>Set by the host for each frame: the keys held, the mouse axes and the name of
        /// the object under the pointer.</summary>
        public static void Set(IEnumerable<KeyCode> keys, float mouseX = 0, float mouseY = 0, string pointer = null)
        {
            before = held;
            held = new HashSet<KeyCode>(keys);
            Input.mouseX = mouseX;
            Input.mouseY = mouseY;
            Input.pointer = pointer;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        /// <summary>
        /// GetAxis returns the raw value here, so a keyboard axis jumps straight to -1, 0 or 1;
        /// Unity's GetAxis smooths keyboard axes toward that value over several frames.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static float GetAxisRaw(string axisName) => axisName switch
        {
            "Horizontal" => (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0),
            "Vertical" => (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0),
            "Mouse X" => mouseX,
            "Mouse Y" => mouseY,
            _ => throw new ArgumentException($"Input Axis {axisName} is not setup."),
        };
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub, unlike Unity, which reports the display's actual
        /// resolution.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;
        public static bool fullScreen { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size applies at once here; in Unity the switch happens when the current
            // frame finishes.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Quit only raises quitting here and the host loop decides whether to stop; in a Unity
        /// player build Quit shuts the application down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// DrawRay does nothing in this stub, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Set by the host: the scenes it builds, by name.</summary>
        public static void Register(string sceneName, Action build) => Engine.scenes[sceneName] = build;

        public static void LoadScene(string sceneName)
        {
            if (Engine.scenes.ContainsKey(sceneName)) Engine.sceneToLoad = sceneName;
            else Console.WriteLine($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
        }
    }
}
