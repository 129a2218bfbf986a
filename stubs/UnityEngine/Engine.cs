// Stand-in for the Unity engine's player loop: messages (Awake, OnEnable, Start, Update, OnDisable,
// OnDestroy, OnApplicationQuit), coroutines, Destroy at the end of the frame, scene switching,
// time, logging, the application's settings and key input. Unity cannot run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Unity has no such class: the host drives the game through it, calling Reset, then Start with
    /// the first scene, then Frame, Frames or Settle, and finally Quit.
    /// </summary>
    public static class Engine
    {
        static List<GameObject> objects = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        static int order;
        static string pendingScene;
        /// <summary>Frames left until the pending scene loads: a background load (LoadSceneAsync) arrives at
        /// the end of its 30th frame, about half a second; a plain load at the end of the frame it is asked in.</summary>
        static int pendingFrames;
        static List<AsyncOperation> pendingOperations = new List<AsyncOperation>();
        static bool quitRequested;
        internal static HashSet<KeyCode> keysPending = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        /// <summary>The folder holding src/ and stubs/; found above the program, or set by GAME_ROOT.</summary>
        public static string Root = FindRoot();
        /// <summary>Where the game's lines from Debug.Log go.</summary>
        public static Action<string> Log = Console.WriteLine;
        /// <summary>Called with the name of each scene once it is loaded.</summary>
        public static Action<string> SceneLoaded = name => { };
        public static bool HasQuit { get; private set; }

        static string FindRoot()
        {
            string env = Environment.GetEnvironmentVariable("GAME_ROOT");
            if (!string.IsNullOrEmpty(env)) return env;
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "stubs", "Assets"))) return d.FullName;
            return Directory.GetCurrentDirectory();
        }

        /// <summary>Forgets every object, coroutine and pending load, and sets the host's settings.</summary>
        public static void Reset(string dataPath, int screenWidth = 1080, int screenHeight = 1920)
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects = new List<GameObject>();
            coroutines = new List<Coroutine>();
            toDestroy = new List<Object>();
            pendingOperations = new List<AsyncOperation>();
            pendingScene = null;
            quitRequested = HasQuit = false;
            keysPending.Clear();
            keysUp.Clear();
            Time.Reset();
            SceneManager.active = new Scene();
            Application.persistentDataPath = dataPath;
            Screen.width = screenWidth;
            Screen.height = screenHeight;
            Directory.CreateDirectory(dataPath);
        }

        /// <summary>Loads the first scene at once, as the player does on start.</summary>
        public static void Start(string scene)
        {
            RequestScene(scene, null);
            SwitchScene();
        }

        internal static void Register(GameObject g)
        {
            g.order = order++;
            objects.Add(g);
        }

        internal static List<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed).ToList(); }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            return LiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        // ---------------------------------------------------------------- messages

        static MethodInfo FindMessage(Type t, string message)
        {
            MethodInfo m;
            if (messageCache.TryGetValue((t, message), out m)) return m;
            for (Type k = t; k != null && m == null && k != typeof(MonoBehaviour); k = k.BaseType)
                m = k.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            messageCache[(t, message)] = m;
            return m;
        }

        /// <summary>Sends a message to one script; an exception is logged and the frame goes on.</summary>
        internal static void Send(Behaviour b, string message)
        {
            MethodInfo m = b is MonoBehaviour ? FindMessage(b.GetType(), message) : null;
            if (m == null) return;
            try
            {
                object r = m.Invoke(b, null);
                if (r is IEnumerator e) StartCoroutine((MonoBehaviour)b, e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
        }

        /// <summary>Runs a listener or handler, logging what it throws, as Unity does.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        static IEnumerable<GameObject> Affected(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                if (c.gameObject.active)
                    foreach (GameObject d in Affected(c.gameObject)) yield return d;
        }

        internal static void HierarchyActivationChanged(GameObject g, bool nowActive)
        {
            foreach (GameObject o in Affected(g).ToList())
                foreach (Behaviour b in o.components.OfType<Behaviour>().ToList())
                {
                    if (nowActive)
                    {
                        if (!o.activeInHierarchy) break;
                        Wake(b);
                    }
                    else if (b.awoken && b.enabled)
                    {
                        Send(b, "OnDisable");
                    }
                }
            if (!nowActive)
                foreach (Coroutine c in coroutines)
                    if (!c.owner.gameObject.activeInHierarchy) c.done = true;
        }

        static void Wake(Behaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void BehaviourEnabledChanged(Behaviour b, bool value)
        {
            if (!b.gameObject.activeInHierarchy || !b.awoken) return;
            Send(b, value ? "OnEnable" : "OnDisable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is Behaviour b) Wake(b);
        }

        /// <summary>Puts new hierarchies in the scene, then sends Awake and OnEnable to their active objects.</summary>
        internal static void Materialize(params GameObject[] roots)
        {
            foreach (GameObject root in roots)
                foreach (GameObject g in root.SelfAndDescendants(true))
                {
                    g.isAsset = false;
                    Register(g);
                }
            foreach (GameObject root in roots)
                if (root.activeInHierarchy) HierarchyActivationChanged(root, true);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    c.done = true;
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = top.Current;
                c.yieldFrame = Time.frameCount;
                c.yieldTime = Time.time;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= c.yieldFrame) return false;
            if (w is WaitForSeconds s) return Time.time >= c.yieldTime + s.seconds - 1e-5f;
            if (w is WaitUntil u) return u.predicate();
            if (w is AsyncOperation op) return op.isDone;
            if (w is WWW www) return www.Finish();
            if (w is Coroutine other) return other.done;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (Ready(c, endOfFrame)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---------------------------------------------------------------- destruction

        internal static void QueueDestroy(Object o)
        {
            if (!ReferenceEquals(o, null)) toDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject g)
            {
                List<GameObject> all = g.SelfAndDescendants(true).ToList();
                foreach (GameObject d in all)
                    foreach (Behaviour b in d.components.OfType<Behaviour>().ToList())
                        if (b.awoken && b.enabled && d.activeInHierarchy) Send(b, "OnDisable");
                foreach (GameObject d in all)
                    foreach (Behaviour b in d.components.OfType<Behaviour>().ToList())
                        if (b.awoken) Send(b, "OnDestroy");
                foreach (GameObject d in all)
                {
                    d.destroyed = true;
                    foreach (Component c in d.components) c.destroyed = true;
                }
                g.transform.parentTransform?.children.Remove(g.transform);
                objects.RemoveAll(x => x.destroyed);
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        // ---------------------------------------------------------------- scenes and frames

        internal static void RequestScene(string name, AsyncOperation op)
        {
            pendingScene = name;
            pendingFrames = op != null ? 30 : 1;
            if (op != null) pendingOperations.Add(op);
        }

        internal static void RequestQuit() { quitRequested = true; }

        static void SwitchScene()
        {
            string name = pendingScene;
            pendingScene = null;
            string file = SceneFiles.ScenePath(name);
            if (file == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                pendingOperations.Clear();
                return;
            }
            foreach (GameObject g in LiveObjects())
                if (g.transform.parent == null && !g.persistent) DestroyNow(g);
            SceneManager.active = new Scene { name = name };
            Materialize(SceneFiles.Build(file, false).ToArray());
            foreach (AsyncOperation op in pendingOperations) op.isDone = true;
            pendingOperations.Clear();
            SceneLoaded(name);
        }

        /// <summary>One frame: Start, Update, coroutines, end of frame, destruction, scene load, time.
        /// True when a new scene was loaded at its end.</summary>
        public static bool Frame()
        {
            if (HasQuit) return false;
            Time.frameCount++;
            keysUp = keysPending;
            keysPending = new HashSet<KeyCode>();
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, "Update");
            RunCoroutines(false);
            RunCoroutines(true);
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            if (quitRequested)
            {
                Quit();
                return false;
            }
            bool loaded = pendingScene != null && --pendingFrames <= 0;
            if (loaded) SwitchScene();
            keysUp.Clear();
            Time.Advance();
            return loaded;
        }

        /// <summary>Runs frames until a newly loaded scene has had its first frame, as a player sees it ready.</summary>
        public static void Settle()
        {
            for (int i = 0; i < 10 && Frame(); i++) { }
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n && !HasQuit; i++) Frame();
        }

        /// <summary>The player closes the game: OnApplicationQuit, then every object is torn down.</summary>
        public static void Quit()
        {
            if (HasQuit) return;
            foreach (MonoBehaviour b in Behaviours()) Send(b, "OnApplicationQuit");
            foreach (GameObject g in LiveObjects())
                if (g.transform.parent == null) DestroyNow(g);
            HasQuit = true;
        }

        internal static void LogLine(string line) { Log(line); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int yieldFrame;
        internal float yieldTime;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitUntil
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Only completion is kept here, set when the scene is switched in, whereas Unity's
        /// AsyncOperation also reports progress and priority and can hold back activation with
        /// allowSceneActivation.
        /// </summary>
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public const float step = 1f / 60f;
        public static float time { get; private set; }
        public static float timeScale = 1f;
        /// <summary>
        /// Each frame counts as a fixed sixtieth of a second times timeScale, unlike Unity, where
        /// deltaTime is the measured length of the last frame; with timeScale 0.5 every frame adds
        /// about 0.0083 seconds.
        /// </summary>
        public static float deltaTime { get { return step * timeScale; } }
        public static int frameCount { get; internal set; }
        internal static void Advance() { time += deltaTime; }
        internal static void Reset() { time = 0; frameCount = 0; timeScale = 1f; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.LogLine(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Warnings and errors go to the same log line as Debug.Log with no mark of their level,
        /// unlike Unity, which tags each as a warning or an error.
        /// </summary>
        public static void LogWarning(object message) { Log(message); }
        public static void LogError(object message) { Log(message); }
        public static void LogException(Exception e) { Log(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace); }
        /// <summary>Draws nothing: the renderer is not rebuilt.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        /// <summary>
        /// The host sets this folder through Reset; before that it sits under the system's
        /// temporary folder, unlike Unity, which gives a fixed folder per platform and application.
        /// </summary>
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "game-data");
        public static void Quit() { Engine.RequestQuit(); }
    }

    public static class Screen
    {
        /// <summary>
        /// The host picks the size, 1080 by 1920 unless Reset is given other numbers, unlike Unity,
        /// which reports the real screen or window.
        /// </summary>
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    /// <summary>
    /// Only Escape is defined, with the same value as in Unity, whose KeyCode covers every key.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        /// <summary>True for the one frame after the host delivers the key.</summary>
        public static bool GetKeyUp(KeyCode key) { return Engine.keysUp.Contains(key); }
    }
}
