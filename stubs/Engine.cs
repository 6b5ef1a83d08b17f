// Stand-in for the Unity player's frame loop (not Unity itself): the host program builds scenes
// through SceneBuilder, sets the input held for each frame and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private const float FrameTime = 0.02f;
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Queue<Action> posted = new Queue<Action>();
        private static float fixedTime;
        private static int frameCount;

        /// <summary>Builds the named scene's objects; SceneManager.LoadScene calls it.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>The object that a Selectable's Select last chose.</summary>
        public static GameObject Selected;

        /// <summary>The scene's objects, active or not.</summary>
        public static IEnumerable<GameObject> Objects => GameObject.all.ToList();

        public static IReadOnlyDictionary<string, int> Prefs => PlayerPrefs.Values;

        /// <summary>The controllers connected, as Input.GetJoystickNames reports them.</summary>
        public static string[] Joysticks { set => Input.joysticks = value; }

        /// <summary>A fresh start: nothing held or connected, PlayerPrefs read again from their file, signed out.</summary>
        public static void Reset()
        {
            Input.held.Clear();
            Input.last.Clear();
            Input.joysticks = new string[0];
            PlayerPrefs.values = null;
            GooglePlayGames.PlayGamesPlatform.Instance = new GooglePlayGames.PlayGamesPlatform();
        }

        public static void Load(string scene)
        {
            foreach (var gameObject in GameObject.all.ToList())
                gameObject.Remove();
            SceneManagement.SceneManager.active = scene;
            SceneBuilder?.Invoke(scene);
        }

        /// <summary>An object that is kept out of the scene, for Instantiate to clone.</summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            GameObject.all.Remove(prefab);
            return prefab;
        }

        /// <summary>Runs one frame with these keys or buttons held, and axes given as Name=value.</summary>
        public static void Frame(params string[] held)
        {
            frameCount++;
            Input.last = Input.held;
            Input.held = new HashSet<string>(held.Where(h => !h.Contains('=')));
            Input.axes = held.Where(h => h.Contains('=')).Select(h => h.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture));
            while (posted.Count > 0)
                Run(posted.Dequeue());
            foreach (var script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                if (Send(script, "Start") is IEnumerator routine)
                    StartCoroutine(script, routine);
            }
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            for (fixedTime += Time.deltaTime; Time.fixedDeltaTime > 0 && fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                foreach (var script in Scripts().Where(s => s.started))
                    Send(script, "FixedUpdate");
                foreach (var body in Objects.SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
                    body.Step(Time.fixedDeltaTime);
            }
            foreach (var script in Scripts().Where(s => s.started))
                Send(script, "Update");
            Resume(false);
            Resume(true);
        }

        public static void Quit()
        {
            foreach (var script in Scripts())
                Send(script, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Runs a service's callback on the main thread at the start of the next frame.</summary>
        internal static void Post(Action action) => posted.Enqueue(action);

        private static List<MonoBehaviour> Scripts() =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        private static void Run(Action action)
        {
            try { action(); }
            catch (Exception exception) { Debug.LogError(exception); }
        }

        /// <summary>Calls a script's message, if it has one; an exception is logged and the frame goes on.</summary>
        internal static object Send(MonoBehaviour script, string message, params object[] args)
        {
            var method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (!script || !script.enabled || !script.gameObject.activeInHierarchy || method == null)
                return null;
            try { return method.Invoke(script, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException exception) { Debug.LogError(exception.InnerException); }
            return null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        /// <summary>
        /// Resumes the coroutines whose wait is over: after Update for yield null, WaitForSeconds of
        /// scaled time and a finished WWW; at the end of the frame for WaitForEndOfFrame.
        /// </summary>
        private static void Resume(bool endOfFrame)
        {
            foreach (var coroutine in coroutines.ToList())
            {
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(coroutine);
                else if (coroutine.wait is WaitForEndOfFrame ? endOfFrame
                    : !endOfFrame && coroutine.frame < frameCount && (coroutine.wait is WaitForSeconds ? Time.time >= coroutine.until : !(coroutine.wait is WWW www) || www.Wait()))
                    Step(coroutine);
            }
        }

        private static void Step(Coroutine coroutine)
        {
            try
            {
                if (coroutine.routine.MoveNext())
                {
                    coroutine.wait = coroutine.routine.Current;
                    coroutine.frame = frameCount;
                    if (coroutine.wait is WaitForSeconds wait)
                        coroutine.until = Time.time + wait.seconds;
                    return;
                }
            }
            catch (Exception exception) { Debug.LogError(exception); }
            coroutines.Remove(coroutine);
        }
    }
}
