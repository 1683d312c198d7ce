// Plain stand-in for the Unity engine (UnityEngine), not the engine: the player's frame loop,
// coroutines, 2D contacts, input, saved preferences and level loading, driven by the start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The stand-in's own loop, the part that Unity's player runs: the start calls it.</summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        public static bool quit;
        internal static bool load;
        internal static List<GameObject> objects = new List<GameObject>();
        static Action scene;
        static double clock;
        static List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static class Reused<T> { internal static readonly List<T> list = new List<T>(); }
        class Routine { public MonoBehaviour owner; public IEnumerator steps; public object wait; }

        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

        /// <summary>Takes a template out of the scene, as a prefab lives outside it.</summary>
        public static GameObject Prefab(GameObject template)
        {
            foreach (var t in template.transform.All())
                objects.Remove(t.gameObject);
            return template;
        }

        /// <summary>Builds the scene anew; Application.LoadLevel(0) calls the same builder.</summary>
        public static void Load(Action build)
        {
            scene = build;
            foreach (var o in objects.ToArray())
                o.Kill();
            objects.Clear();
            routines.Clear();
            contacts.Clear();
            load = false;
            scene();
        }

        public static void Frame()
        {
            Time.frameCount++;
            // Each frame advances a fixed 0.02 s times timeScale, and FixedUpdate below runs
            // exactly once a frame. In Unity, deltaTime follows real frame time and FixedUpdate
            // may run zero or several times a frame.
            Time.deltaTime = Step * Time.timeScale;
            clock += Time.deltaTime;
            Time.time = (float)clock;
            var live = Live<MonoBehaviour>();
            foreach (var b in live)
                if (!b.started && Alive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            Each(live, "FixedUpdate");
            Physics();
            Each(live, "Update");
            Resume(false);
            Each(live, "LateUpdate");
            Resume(true);
            Input.EndFrame();
            objects.RemoveAll(o => o.destroyed);
            if (load)
                Load(scene);
        }

        static bool Alive(Behaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        static void Each(List<MonoBehaviour> live, string message)
        {
            foreach (var b in live)
                if (b.started && Alive(b))
                    Send(b, message);
        }

        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
                Run(target, routine);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            if (Advance(r))
                routines.Add(r);
        }

        static bool Advance(Routine r)
        {
            if (!r.steps.MoveNext())
                return false;
            r.wait = r.steps.Current is WaitForSeconds w ? clock + w.seconds : r.steps.Current;
            return true;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var r in routines.ToArray())
            {
                bool ready = endOfFrame ? r.wait is WaitForEndOfFrame : r.wait is double t ? clock >= t - 1e-6 : r.wait == null;
                if (!r.owner || ready && !Advance(r))
                    routines.Remove(r);
            }
        }

        /// <summary>The enabled components of type T on the scene's active objects, in creation order.</summary>
        internal static List<T> Live<T>() where T : Behaviour
        {
            // One list a type, reused: a new one each frame would churn the large-object heap.
            var all = Reused<T>.list;
            all.Clear();
            foreach (var o in objects)
                if (!o.destroyed && o.activeInHierarchy)
                    foreach (var c in o.components)
                        if (c is T k && k.enabled)
                            all.Add(k);
            return all;
        }

        static Rigidbody2D Body(Component c) => (Rigidbody2D)c.GetComponentInParent(typeof(Rigidbody2D));

        static void Physics()
        {
            var all = Live<Collider2D>();
            var own = new List<(Collider2D collider, Rigidbody2D body)>();
            foreach (var c in all)
                if (Body(c) is Rigidbody2D body)
                    own.Add((c, body));
            foreach (var body in own.Select(p => p.body).Distinct())
                body.position += body.velocity * Time.deltaTime;
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var (a, body) in own)
                foreach (var b in all)
                    if (a.Overlaps(b) && Body(b) != body && !now.Contains((b, a)))
                        now.Add((a, b));
            var old = contacts;
            contacts = now;
            foreach (var p in now)
                if (!old.Contains(p))
                    Contact(p, "Enter");
            foreach (var p in old)
                if (!now.Contains(p))
                    Contact(p, "Exit");
        }

        static void Contact((Collider2D a, Collider2D b) p, string kind)
        {
            if (!p.a || !p.b)
                return;
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            Notify(p.a, p.b, trigger, kind);
            Notify(p.b, p.a, trigger, kind);
        }

        static void Notify(Collider2D self, Collider2D other, bool trigger, string kind)
        {
            var body = Body(self);
            var targets = new List<GameObject> { self.gameObject };
            if (!(body is null) && body.gameObject != self.gameObject)
                targets.Add(body.gameObject);
            object arg = trigger ? other : new Collision2D { gameObject = other.gameObject };
            foreach (var b in targets.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                if (b.started && Alive(b))
                    Send(b, (trigger ? "OnTrigger" : "OnCollision") + kind + "2D", arg);
        }
    }

    public static class Time
    {
        public static float timeScale = 1, time, deltaTime;
        public static int frameCount;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size, unlike Unity, which reports the real screen or window.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public static class Application
    {
        public static void LoadLevel(int index) => Engine.load = true;
        public static void Quit() => Engine.quit = true;
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Moved, Stationary }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Input as the start sets it: a key or button is down for one frame.</summary>
    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());

        public static void Hold(Vector2 position)
        {
            if (touches.Count == 0)
                touches.Add(new Touch { position = position, phase = TouchPhase.Began });
            else
                touches[0] = new Touch { position = position, phase = TouchPhase.Moved };
        }
        public static void Release() => touches.Clear();
        public static void Press(string name) => down.Add(name);
        public static void SetAxis(string name, float value) => axes[name] = value;

        internal static void EndFrame()
        {
            down.Clear();
            for (int i = 0; i < touches.Count; i++)
                touches[i] = new Touch { position = touches[i].position, phase = TouchPhase.Stationary };
        }
    }

    /// <summary>Saved preferences in a file (path), so a saved game survives a restart.</summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        static string read;
        static Dictionary<string, string> data;

        static Dictionary<string, string> Data
        {
            get
            {
                if (read != path)
                {
                    read = path;
                    // The file holds one key and value a line, split at the first tab. It is read
                    // again whenever path changes.
                    data = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return data;
            }
        }

        public static string GetString(string key) => Data.GetValueOrDefault(key, "");
        public static int GetInt(string key) => int.Parse(Data.GetValueOrDefault(key, "0"));
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static void SetString(string key, string value)
        {
            Data[key] = value;
            // Each set rewrites the whole file at once. Unity keeps changes in memory until
            // PlayerPrefs.Save or the application quits.
            File.WriteAllLines(path, data.Select(p => p.Key + "\t" + p.Value));
        }
    }
}
