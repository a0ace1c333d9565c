// Stand-in for the Unity engine: the frame loop, input, time and scenes, with the host's side that
// the example and the tests drive. In place of a screen and speakers it prints one line an event.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // The loaded scene's objects; a prefab is taken out by Asset.
        public static List<GameObject> objects = new List<GameObject>();
        // The scene builders, by build index.
        public static Action[] scenes;
        internal static List<Timer> timers = new List<Timer>();
        internal static HashSet<GameObject> doomed = new HashSet<GameObject>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static int sceneToLoad = -1;
        static int frame;
        internal static double time => frame / 60.0;

        // An Invoke, or a coroutine (steps) waiting for its next step.
        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator steps;
            public double due;
        }

        public static void Log(string line) => Console.WriteLine(FormattableString.Invariant($"{time,7:0.00} {line}"));

        internal static IEnumerable<GameObject> Live() => objects.Where(o => o.activeInHierarchy);

        // Makes a prefab: an asset that never starts or updates and that Find doesn't see.
        public static GameObject Asset(GameObject prefab)
        {
            foreach (Transform t in prefab.transform.Tree())
                objects.Remove(t.gameObject);
            return prefab;
        }

        public static void Load(int index)
        {
            objects.Clear();
            timers.Clear();
            doomed.Clear();
            touching.Clear();
            sceneToLoad = -1;
            Log("scene " + index + " loaded");
            scenes[index]();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !Application.hasQuit; i++)
                Frame();
        }

        static void Frame()
        {
            frame++;
            List<MonoBehaviour> scripts = Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour script in scripts)
            {
                if (!script.started && script.gameObject.activeInHierarchy)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (script.gameObject.activeInHierarchy)
                    Call(script, "Update");
            }

            Collider2D[] colliders = Live().SelectMany(o => o.components.OfType<Collider2D>()).ToArray();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 apart = a.transform.position - b.transform.position, reach = (a.size + b.size) / 2;
                    if (Math.Abs(apart.x) >= reach.x || Math.Abs(apart.y) >= reach.y)
                        touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                    {
                        Send(a, b);
                        Send(b, a);
                    }
                }
            }

            foreach (Timer timer in timers.Where(t => t.due <= time + 1e-6).ToList())
            {
                timers.Remove(timer);
                if (timer.steps == null)
                    Call(timer.owner, timer.method);
                else
                    Step(timer);
            }

            foreach (GameObject gone in doomed)
            {
                gone.transform.SetParent(null);
                foreach (Transform t in gone.transform.Tree())
                {
                    objects.Remove(t.gameObject);
                    timers.RemoveAll(timer => timer.owner.gameObject == t.gameObject);
                }
            }
            doomed.Clear();
            Input.down.Clear();
            if (sceneToLoad >= 0)
                Load(sceneToLoad);
        }

        static void Send(Collider2D to, Collider2D other)
        {
            foreach (MonoBehaviour script in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                Call(script, "OnTriggerEnter2D", other);
        }

        // Runs a coroutine to its next yield: WaitForSeconds, or null for the next frame.
        internal static void Step(Timer timer)
        {
            if (!timer.steps.MoveNext())
                return;
            timer.due = time + (timer.steps.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime);
            timers.Add(timer);
        }

        // A script's exception is printed, and the frame goes on, as in the engine.
        internal static object Call(MonoBehaviour script, string method, params object[] args)
        {
            try
            {
                return script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Log(script.name + ": " + e.InnerException);
                return null;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60;
    }

    public enum KeyCode { Escape }

    // Axes and buttons exist only as the input settings define them.
    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> buttons = new HashSet<string>();
        internal static HashSet<string> down = new HashSet<string>();

        public static void Define(string[] axisNames, params string[] buttonNames)
        {
            axes = axisNames.ToDictionary(n => n, n => 0f);
            buttons = new HashSet<string>(buttonNames);
        }

        // Holds an axis; false for one that isn't defined.
        public static bool SetAxis(string axisName, float value)
        {
            if (!axes.ContainsKey(axisName))
                return false;
            axes[axisName] = value;
            return true;
        }

        // A key or button is down for the next frame; false for one that isn't there.
        public static bool Press(string name)
        {
            if (!buttons.Contains(name) && !Enum.IsDefined(typeof(KeyCode), name))
                return false;
            down.Add(name);
            return true;
        }

        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : throw Undefined(axisName);
        public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName) ? down.Contains(buttonName) : throw Undefined(buttonName);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());

        static ArgumentException Undefined(string name) => new ArgumentException("Input " + name + " is not set up");
    }

    public static class Application
    {
        public static bool hasQuit;

        public static void Quit()
        {
            hasQuit = true;
            Engine.Log("quit");
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // The scene is built anew at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
