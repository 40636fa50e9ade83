// Stands in for the Unity engine's frame loop, clock, input and scene loading.
// The host registers how each scene is built, starts one, and runs the frames.
namespace UnityEngine
{
    public static class Engine
    {
        public const int FramesPerSecond = 60;
        static readonly Dictionary<string, Action> builders = new();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static int frame;
        internal static string next;

        public static string scene { get; private set; }
        public static bool quit { get; internal set; }

        public static void Register(string name, Action build) => builders[name] = build;

        /// <summary>Starts afresh: the clock at 0, no input, and the scene built.</summary>
        public static void Start(string name)
        {
            frame = 0;
            quit = false;
            next = null;
            doomed.Clear();
            Input.axes.Clear();
            Input.pressed.Clear();
            Load(name);
        }

        static void Load(string name)
        {
            foreach (var g in objects.ToList()) Forget(g);
            scene = name;
            Print("scene " + name);
            builders[name]();
        }

        static void Forget(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * FramesPerSecond) && !quit; i++) Frame();
        }

        public static void Frame()
        {
            frame++;
            Input.down = Input.pressed.ToHashSet();
            Input.pressed.Clear();
            var now = objects.ToList();
            MonoBehaviour[] Behaviours() => now.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                if (!b.gameObject.activeInHierarchy) continue;
                b.started = true;
                b.Send("Start");
            }
            foreach (var b in Behaviours().Where(b => b.started && b.gameObject.activeInHierarchy)) b.Send("Update");

            var active = objects.Where(g => g.activeInHierarchy).ToList();
            var bodies = active.Select(g => g.GetComponent<Rigidbody2D>()).Where(r => r != null).ToList();
            foreach (var body in bodies)
                foreach (var zone in active.Where(g => g != body.gameObject).SelectMany(g => g.components.OfType<Collider2D>()))
                    if (zone.Contains(body.position))
                        foreach (var b in body.GetComponents<MonoBehaviour>()) b.Send("OnTriggerStay2D", zone);
            // Unlike Unity, no gravity acts on bodies here: only forces added with AddForce change
            // velocity, and only velocity moves a body.
            foreach (var body in bodies)
            {
                body.velocity += body.force * (1f / FramesPerSecond);
                body.force = Vector2.zero;
                body.position += body.velocity * (1f / FramesPerSecond);
            }

            foreach (var g in doomed.Where(g => g))
                foreach (var part in g.transform.GetComponentsInChildren<Transform>()) Forget(part.gameObject);
            doomed.Clear();
            if (next != null) Load(next);
            next = null;
        }

        internal static void Print(string line) => Console.WriteLine($"[{Time.time:0.00}] {line}");
    }

    public static class Time
    {
        /// <summary>
        /// Unlike Unity, whose clock follows real frame times, time here advances exactly 1/60
        /// second per frame, so 90 frames read as 1.50.
        /// </summary>
        public static float time => (float)Engine.frame / Engine.FramesPerSecond;
    }

    public enum KeyCode { Escape, Q, Space, Return }

    public static class Input
    {
        internal static Dictionary<string, float> axes = new();
        internal static HashSet<KeyCode> pressed = new(), down = new();

        /// <summary>Held by the host until changed.</summary>
        public static void SetAxis(string name, float value) => axes[name] = value;

        /// <summary>The key is down in the next frame only.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Unlike Unity's anyKey, which stays true while a key is held, this is true only in the
        /// one frame after a Press.
        /// </summary>
        public static bool anyKey => down.Count > 0;
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene replaces every object at the end of the frame.</summary>
        public static void LoadScene(string name) => Engine.next = name;
    }
}
