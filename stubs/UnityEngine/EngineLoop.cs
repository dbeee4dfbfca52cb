// Stand-in for the game engine's API (UnityEngine): the frame loop that the engine runs itself; here the host and tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>Keeps the objects and runs their life cycle frame by frame (engine-only; for the host and tests).</summary>
    public static class EngineLoop
    {
        public static bool Paced = true;
        /// <summary>
        /// Each frame advances game time by this fixed step times Time.timeScale, whatever wall
        /// time passed, unlike the engine, whose frame time is measured; Paced only sleeps so that
        /// frames come about this often.
        /// </summary>
        public const float FrameSeconds = 0.02f;
        public static bool QuitRequested;
        public static event Action OnFrame;

        internal sealed class Invocation { internal MonoBehaviour Owner; internal MethodInfo Method; internal double Due; internal float Rate; internal bool Cancelled; }

        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        internal static readonly List<Object> s_DestroyQueue = new List<Object>();
        internal static readonly List<(string, AsyncOperation)> s_PendingLoads = new List<(string, AsyncOperation)>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static double s_Time;
        internal static int s_Building, s_Deferred;
        static double s_Fixed, s_NextFrame = double.MinValue;
        static bool s_Pending;
        static readonly System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();
        internal const double Epsilon = 1e-5;

        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
        public static void RegisterResource(string path, Object asset) { Resources.s_Assets[path] = asset; }

        /// <summary>Objects made inside build are an asset (in no scene, no life cycle), registered under path.</summary>
        public static GameObject BuildPrefab(string path, Func<GameObject> build)
        {
            GameObject go;
            s_Building++;
            try { go = build(); } finally { s_Building--; }
            RegisterResource(path, go);
            return go;
        }

        /// <summary>Unloads the scene's objects (kept ones stay), runs the builder, then Awake/OnEnable on the active objects.</summary>
        public static void LoadScene(string name)
        {
            // Loads synchronously: the old scene's objects are destroyed and the new ones are
            // built before this returns, whereas the engine's LoadScene finishes loading on the
            // next frame.
            if (!s_Scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered."); return; }
            foreach (GameObject go in s_Roots.ToArray()) if (go.m_Scene == GameObject.Loaded) DestroyNow(go);
            s_Deferred++;
            try { build(); } finally { s_Deferred--; }
            RefreshAll();
        }

        public static List<GameObject> RootObjects()
        {
            return s_Roots.Where(g => g.m_Scene == GameObject.Loaded && !g.m_Destroyed).Concat(s_Roots.Where(g => g.m_Scene == GameObject.Kept && !g.m_Destroyed)).ToList();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameSeconds); i > 0 && !QuitRequested; i--) RunFrame();
        }

        public static void RunFrame()
        {
            Time.frameCount++;
            var loads = s_PendingLoads.ToArray();
            s_PendingLoads.Clear();
            // A queued asynchronous load finishes whole at the start of the next frame, with no
            // partial progress, whereas the engine's may take several frames.
            foreach ((string name, AsyncOperation op) in loads)
            {
                LoadScene(name);
                op.progress = 1f;
                op.isDone = true;
            }
            if (s_Pending) RefreshAll();
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (b.m_On && !b.m_Started && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    if (Call(b, b.callbacks.Start) is IEnumerator routine && b.m_On) b.StartCoroutine(routine);
                }
            float delta = FrameSeconds * Time.timeScale;
            s_Time += delta;
            s_Fixed += delta;
            while (Time.fixedDeltaTime > 0 && s_Fixed + Epsilon >= Time.fixedDeltaTime)
            {
                s_Fixed -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Pass(c => c.FixedUpdate);
            }
            Time.deltaTime = delta;
            Pass(c => c.Update);
            foreach (Coroutine c in s_Coroutines.ToArray()) if (!c.m_Done && c.Ready()) c.Step();
            s_Coroutines.RemoveAll(c => c.m_Done);
            foreach (Invocation i in s_Invokes.ToArray())
            {
                if (i.Cancelled || s_Time + Epsilon < i.Due) continue;
                if (i.Rate > 0) i.Due += i.Rate; else i.Cancelled = true;
                if (!i.Owner.m_Destroyed) Call(i.Owner, i.Method);
            }
            s_Invokes.RemoveAll(i => i.Cancelled || i.Owner.m_Destroyed);
            Pass(c => c.LateUpdate);
            try { OnFrame?.Invoke(); } catch (Exception e) { LogException(e); }
            GUI.BeginFrame();
            // OnGUI runs once per frame here; the engine calls it once per GUI event, so several
            // times a frame for layout and repaint.
            Pass(c => c.OnGUI);
            while (s_DestroyQueue.Count > 0)
            {
                Object o = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            if (Paced)
            {
                double now = s_Clock.Elapsed.TotalSeconds;
                if (s_NextFrame < now - 0.1) s_NextFrame = now;
                s_NextFrame += FrameSeconds;
                if (s_NextFrame > now) Thread.Sleep(TimeSpan.FromSeconds(s_NextFrame - now));
            }
        }

        /// <summary>Drops every object without callbacks (they then compare equal to null) and every registration.</summary>
        public static void Reset()
        {
            foreach (Object o in s_Roots.Concat(Resources.s_Assets.Values).ToList())
                foreach (GameObject go in o is GameObject g ? g.Tree() : Enumerable.Empty<GameObject>())
                {
                    go.m_Destroyed = true;
                    foreach (Component c in go.m_Components) c.m_Destroyed = true;
                }
            s_Roots.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_DestroyQueue.Clear();
            s_PendingLoads.Clear(); s_Scenes.Clear(); Resources.Clear();
            s_Time = s_Fixed = 0;
            s_NextFrame = double.MinValue;
            s_Building = s_Deferred = 0;
            s_Pending = QuitRequested = false;
            Time.deltaTime = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; Time.frameCount = 0;
            Input.Clear();
            PlayerPrefs.Reload();
            Social.ResetToLocal();
        }

        static void Pass(Func<Callbacks, MethodInfo> pick)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (b.m_On && b.m_Started && !b.m_Destroyed) { MethodInfo m = pick(b.callbacks); if (m != null) Call(b, m); }
        }

        static void RefreshAll()
        {
            s_Pending = false;
            foreach (GameObject go in RootObjects()) Refresh(go);
        }

        /// <summary>Brings the life cycle of an object's tree in line with its active state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.m_Scene == GameObject.Asset || go.m_Destroyed) return;
            if (s_Deferred > 0) { s_Pending = true; return; }
            foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour b) Refresh(b);
            foreach (Transform t in go.m_Transform.m_Children.ToArray()) Refresh(t.gameObject);
        }

        internal static void Refresh(MonoBehaviour b)
        {
            GameObject go = b.m_GameObject;
            if (b.m_Destroyed || go.m_Scene == GameObject.Asset) return;
            if (s_Deferred > 0) { s_Pending = true; return; }
            bool active = go.activeInHierarchy;
            if (active && !b.m_Awoken)
            {
                b.m_Awoken = true;
                s_Behaviours.Add(b);
                Call(b, b.callbacks.Awake);
                active = go.activeInHierarchy && !b.m_Destroyed;
            }
            bool on = active && b.m_Enabled;
            if (on && !b.m_On) { b.m_On = true; Call(b, b.callbacks.OnEnable); }
            else if (!on && b.m_On) { b.m_On = false; Call(b, b.callbacks.OnDisable); }
            if (!active) foreach (Coroutine c in s_Coroutines) if (c.m_Owner == b) c.m_Done = true;
        }

        /// <summary>Destroys at once: OnDisable then OnDestroy, and the object and its parts compare equal to null.</summary>
        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            var go = o as GameObject;
            // Destroying a Transform is silently ignored here, whereas the engine refuses it with
            // an error; an object that is neither a GameObject nor a Component is only marked
            // destroyed, with no callbacks.
            if (go is null && !(o is Component) || o is Transform) { o.m_Destroyed = !(o is Transform); return; }
            List<GameObject> tree = go?.Tree().ToList();
            List<Component> parts = tree?.SelectMany(g => g.m_Components).ToList() ?? new List<Component> { (Component)o };
            var scripts = parts.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in scripts) if (b.m_On) { b.m_On = false; Call(b, b.callbacks.OnDisable); }
            foreach (MonoBehaviour b in scripts) if (b.m_Awoken) Call(b, b.callbacks.OnDestroy);
            if (go is null) ((Component)o).m_GameObject.m_Components.Remove((Component)o);
            else if (go.m_Transform.m_Parent is null) s_Roots.Remove(go);
            else go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
            foreach (Component c in parts) c.m_Destroyed = true;
            if (tree != null) foreach (GameObject g in tree) g.m_Destroyed = true;
            foreach (Coroutine c in s_Coroutines) if (c.m_Owner.m_Destroyed) c.m_Done = true;
            foreach (Invocation i in s_Invokes) if (i.Owner.m_Destroyed) i.Cancelled = true;
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        /// <summary>Calls a script's method; an exception is logged, as the engine does, and the frame goes on.</summary>
        internal static object Call(Object target, MethodInfo m, object[] args = null)
        {
            if (m == null) return null;
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { LogException(e); return null; }
        }

        internal static void LogException(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", (e.StackTrace ?? "").Split('\n').TakeWhile(l => !l.Contains(" System.Reflection."))));
        }
    }
}
