// Stand-in for the Unity engine: the player loop, object lifecycle, coroutines, Time, Application and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static bool building, inFrame;
        static double fixedTime;

        internal class Timer { public MonoBehaviour owner; public double at; public float repeat; public Action action; }

        public static void RegisterScene(int index, string name, Action build)
        {
            sceneBuilders[name] = build;
            if (index >= 0) sceneNames[index] = name;
        }

        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject g in go.Hierarchy())
            {
                g.isAsset = true;
                objects.Remove(g);
                behaviours.RemoveAll(b => b.gameObject == g);
            }
            return go;
        }

        public static bool HasQuit { get; internal set; }

        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); destroyQueue.Clear(); timers.Clear(); loads.Clear();
            sceneNames.Clear(); sceneBuilders.Clear();
            Coroutines.running.Clear();
            Physics.contacts.Clear(); Physics.colliders.Clear();
            Input.Reset(); GUI.Reset();
            HasQuit = building = inFrame = false;
            Time.time = 0; Time.timeScale = 1; Time.deltaTime = 0.02f; Time.frameCount = 0; fixedTime = 0;
            Application.loadedLevel = -1;
            PlayerPrefs.Drop();
        }

        public static void Frame()
        {
            inFrame = true;
            try { RunFrame(); }
            finally { inFrame = false; }
        }

        static void RunFrame()
        {
            // Each frame advances a fixed 0.02 s multiplied by timeScale, however long the frame
            // really took, whereas Unity measures the real time of the previous frame; with
            // timeScale 0.5, Time.time grows by 0.01 per frame here.
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            RunStarts();
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-6; fixedTime -= Time.fixedDeltaTime)
            {
                float dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Call("FixedUpdate");
                Physics.Step();
                Time.deltaTime = dt;
                RunStarts();
            }
            Input.MouseEvents();
            Call("Update");
            RunTimers();
            Coroutines.Step();
            foreach (Animation a in Live<Animation>()) a.Sample(Time.deltaTime);
            Call("LateUpdate");
            GUI.BeginFrame();
            Call("OnGUI");
            GUI.EndFrame();
            Call("OnDrawGizmos");
            EndOfFrame();
            Input.EndFrame();
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in list) o.DestroyNow();
            }
            behaviours.RemoveAll(b => b.destroyed);
            Physics.colliders.RemoveAll(c => c.destroyed);
            foreach (AsyncOperation op in loads.ToArray())
            {
                // Progress rises by a quarter at each end of frame, so an async load completes at
                // the fourth end of frame after the request; in Unity, progress follows the actual
                // loading work.
                op.progress = Math.Min(1f, op.progress + 0.25f);
                if (op.progress < 1) continue;
                loads.Remove(op);
                Load(op.scene, op.additive);
                op.isDone = true;
                if (!op.additive) break;
            }
        }

        // Behaviours of the running scene: not destroyed, not an asset, on an active object, enabled.
        internal static bool Live(Behaviour b) { return !b.destroyed && !b.gameObject.isAsset && b.enabled && b.gameObject.activeInHierarchy; }
        static IEnumerable<T> Live<T>() where T : Behaviour { return behaviours.OfType<T>().Where(Live).ToList(); }

        static void Call(string message)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b is MonoBehaviour mb && Live(b) && mb.started)
                {
                    MethodInfo m = Messages.Method(b.GetType(), message, 0);
                    if (m != null) Invoke(mb, m, null);
                }
        }

        static void RunStarts()
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b is MonoBehaviour mb && !mb.started && mb.awoken && Live(b))
                {
                    mb.started = true;
                    MethodInfo m = Messages.Method(b.GetType(), "Start", 0);
                    if (m != null) Invoke(mb, m, null);
                }
        }

        // Calls a script method; an exception is logged and the game goes on; an IEnumerator runs as a coroutine.
        internal static object Invoke(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(target, args);
                if (r is IEnumerator e) return Coroutines.Start(target, e);
                return r;
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (Exception e) { LogException(e); }
            return null;
        }

        internal static void LogException(Exception e)
        {
            MethodBase at = new System.Diagnostics.StackTrace(e).GetFrames().Select(f => f.GetMethod())
                .FirstOrDefault(m => m?.DeclaringType != null && !(m.DeclaringType.Namespace ?? "").StartsWith("System"));
            Debug.LogError(e.GetType().Name + ": " + e.Message + (at == null ? "" : " (at " + at.DeclaringType.Name + "." + at.Name + ")"));
        }

        static void Message(MonoBehaviour mb, string name)
        {
            MethodInfo m = Messages.Method(mb.GetType(), name, 0);
            if (m != null) Invoke(mb, m, null);
        }

        // Awake (once) and OnEnable for a behaviour whose object is active in the running scene.
        static void Enable(Behaviour b)
        {
            if (b.destroyed || b.gameObject.isAsset || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; if (b is MonoBehaviour mb) Message(mb, "Awake"); }
            if (!b.enabled || b.enableCalled || b.destroyed || !b.gameObject.activeInHierarchy) return;
            b.enableCalled = true;
            if (b is MonoBehaviour m) Message(m, "OnEnable"); else b.OnEngineEnable();
        }

        internal static void Disable(Component c, bool destroying)
        {
            if (!(c is Behaviour b)) return;
            if (b.enableCalled) { b.enableCalled = false; if (b is MonoBehaviour m) Message(m, "OnDisable"); }
            if (destroying && b.awoken && b is MonoBehaviour mb) Message(mb, "OnDestroy");
        }

        internal static void Activated(Component c) { if (!building && c is Behaviour b) Enable(b); }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.enabled) { if (b.awoken) Enable(b); }
            else Disable(b, false);
        }

        // Runs a change of active state or parent, then Awake/OnEnable or OnDisable for objects whose activeInHierarchy changed.
        internal static void ChangeActive(GameObject go, Action change)
        {
            List<GameObject> all = go.Hierarchy().ToList();
            List<bool> before = all.Select(g => g.activeInHierarchy).ToList();
            change();
            for (int i = all.Count - 1; i >= 0; i--)
                if (before[i] && !all[i].activeInHierarchy)
                    foreach (Component c in all[i].components.ToArray()) Disable(c, false);
            if (building) return;
            for (int i = 0; i < all.Count; i++)
                if (!before[i] && all[i].activeInHierarchy)
                    foreach (Behaviour b in all[i].components.OfType<Behaviour>().ToList()) Enable(b);
        }

        internal static void AwakeAll()
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.awoken || (b.enabled && !b.enableCalled)) Enable(b);
        }

        internal static void Delay(float seconds, Action action) { timers.Add(new Timer { at = Time.time + seconds, action = action }); }

        internal static void Repeat(MonoBehaviour owner, string method, float delay, float rate)
        {
            timers.Add(new Timer { owner = owner, at = Time.time + delay, repeat = rate, action = () => Messages.Call(owner, method) });
        }

        static void RunTimers()
        {
            foreach (Timer t in timers.ToArray())
            {
                if (t.owner != null && t.owner.destroyed) { timers.Remove(t); continue; }
                if (Time.time + 1e-5 < t.at || (t.owner != null && !Live(t.owner))) continue;
                t.action();
                if (t.repeat > 0) t.at += t.repeat; else timers.Remove(t);
            }
        }

        internal static AsyncOperation RequestLoad(string scene, bool additive, bool async)
        {
            var op = new AsyncOperation { scene = scene, additive = additive };
            if (scene == null) { op.isDone = true; op.progress = 1; return op; }
            if (!async) op.progress = 1;
            if (!async && !inFrame) { Load(scene, additive); op.isDone = true; }
            else loads.Add(op);
            return op;
        }

        internal static string SceneName(int index)
        {
            if (sceneNames.TryGetValue(index, out string name)) return name;
            Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
            return null;
        }

        internal static string SceneName(string name)
        {
            if (sceneBuilders.ContainsKey(name)) return name;
            Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            return null;
        }

        static void Load(string scene, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) g.DestroyNow();
                destroyQueue.Clear(); timers.Clear(); loads.Clear();
                Coroutines.running.Clear();
                Physics.contacts.Clear();
                Application.loadedLevel = sceneNames.FirstOrDefault(p => p.Value == scene, new KeyValuePair<int, string>(-1, scene)).Key;
            }
            bool was = building;
            building = true;
            try { sceneBuilders[scene](); }
            catch (Exception e) { LogException(e); }
            finally { building = was; }
            if (!building) AwakeAll();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 0.02f;
        /// <summary>
        /// Fixed at 0.02 s and read-only in this stub, unlike Unity, where scripts can set
        /// fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;
        /// <summary>
        /// Always reports the Windows player, unlike Unity, which reports the platform the game
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        /// <summary>
        /// Returns the application's base directory with any trailing slash removed, whereas Unity
        /// returns the game's data folder.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string persistentDataPath
        {
            get
            {
                // Taken from an environment variable, or else from a fixed folder under the user
                // profile, unlike Unity, which derives the path per platform from the company and
                // product names.
                string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Tehrun2") : p;
            }
        }
        public static void LoadLevel(int index) { Engine.RequestLoad(Engine.SceneName(index), false, false); }
        public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneName(name), false, false); }
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(Engine.SceneName(index), false, true); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(Engine.SceneName(name), false, true); }
        public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Engine.RequestLoad(Engine.SceneName(index), true, true); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.RequestLoad(Engine.SceneName(name), true, true); }
        /// <summary>
        /// Only sets the flag and flushes PlayerPrefs, so the process keeps running, whereas a
        /// Unity player shuts down.
        /// </summary>
        public static void Quit() { Engine.HasQuit = true; PlayerPrefs.Flush(); }
        /// <summary>
        /// Only logs the address, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public class YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal bool additive;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        /// <summary>
        /// Stored but never read, so pending loads finish in request order, unlike Unity, which
        /// uses priority to order queued async operations.
        /// </summary>
        public int priority { get; set; }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitFor;
        internal double resumeAt;
        internal int frame;
        internal bool done;
    }

    // Coroutines resume after Update: on null next frame, on WaitForSeconds in scaled time, on a Coroutine, WWW or AsyncOperation when done.
    static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            running.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.frame = Time.frameCount;
            try
            {
                if (c.routine.MoveNext())
                {
                    c.waitFor = c.routine.Current;
                    if (c.waitFor is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                    return;
                }
            }
            catch (Exception e) { Engine.LogException(e); }
            c.done = true;
            running.Remove(c);
            foreach (Coroutine waiting in running.Where(w => w.waitFor == c).ToList()) Advance(waiting);
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitFor)
            {
                case WaitForSeconds _: return Time.time + 1e-5 >= c.resumeAt;
                case Coroutine inner: return inner.done;
                case AsyncOperation op: return op.isDone;
                case WWW www:
                    // Game time stands still for a request to this machine: wait for its answer, up to 15 s.
                    for (int i = 0; i < 1500 && !www.isDone; i++) System.Threading.Thread.Sleep(10);
                    return www.isDone;
                default: return true;
            }
        }

        internal static void Step()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done || c.frame == Time.frameCount) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; running.Remove(c); continue; }
                if (Ready(c)) Advance(c);
            }
        }
    }
}
