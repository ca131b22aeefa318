// Stand-in for Unity's player loop (Unity itself is not here): the host drives frames, scenes and settings through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        // ---- settings ----

        static string s_resourcesRoot;
        static string s_dataPath;
        static bool? s_networkReachable;
        static string s_deviceId;

        public static string ResourcesRoot
        {
            get { return s_resourcesRoot ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { s_resourcesRoot = value; Resources.ClearCache(); }
        }

        public static bool NetworkReachable
        {
            get
            {
                if (s_networkReachable == null)
                    s_networkReachable = !string.Equals(Environment.GetEnvironmentVariable("GAME_NETWORK"), "off", StringComparison.OrdinalIgnoreCase);
                return s_networkReachable.Value;
            }
            set { s_networkReachable = value; }
        }

        public static string DeviceId
        {
            get
            {
                if (s_deviceId == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
                    s_deviceId = string.IsNullOrEmpty(env) ? "device-1" : env;
                }
                return s_deviceId;
            }
            set { s_deviceId = value; }
        }

        public static string DataPath
        {
            get
            {
                if (s_dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    s_dataPath = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "gamedata") : env;
                }
                Directory.CreateDirectory(s_dataPath);
                return s_dataPath;
            }
            set { s_dataPath = value; PlayerPrefs.ClearCache(); }
        }

        // Application.LoadLevel(name) runs Scenes[name]() after clearing the old scene.
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        // Set by Application.Quit().
        public static bool QuitRequested { get; set; }

        public static IEnumerable<GameObject> SceneObjects { get { return LiveSceneObjects(); } }

        // ---- registries ----

        static readonly List<GameObject> s_sceneObjects = new List<GameObject>();
        static readonly List<Component> s_components = new List<Component>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<AsyncOperation> s_pendingLevelOps = new List<AsyncOperation>();
        static readonly List<string> s_pendingLevelNames = new List<string>();
        static bool s_inStep;
        static bool s_endOfFramePassed;
        static float s_fixedTime;

        class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float repeat;
            public bool cancelled;
        }

        internal static void RegisterSceneObject(GameObject go) { s_sceneObjects.Add(go); }

        internal static void UnregisterSceneObject(GameObject go) { }   // destroyed objects are dropped at the end of the frame

        internal static void RegisterComponent(Component c) { s_components.Add(c); }

        internal static List<GameObject> LiveSceneObjects()
        {
            List<GameObject> live = new List<GameObject>(s_sceneObjects.Count);
            foreach (GameObject go in s_sceneObjects)
            {
                if (!go.m_destroyed) live.Add(go);
            }
            return live;
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            s_invokes.Add(new InvokeEntry { target = target, method = method, due = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            foreach (InvokeEntry e in s_invokes)
            {
                if (ReferenceEquals(e.target, target) && (method == null || e.method == method)) e.cancelled = true;
            }
            s_invokes.RemoveAll(e => e.cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            foreach (InvokeEntry e in s_invokes)
            {
                if (!e.cancelled && ReferenceEquals(e.target, target) && (method == null || e.method == method)) return true;
            }
            return false;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            GameObject go = owner.m_gameObject;
            if (Object.IsNullOrDestroyed(owner) || go.m_isAsset || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            s_coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal static Coroutine StartChildCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine, null);
            s_coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, string methodName, Coroutine which)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (!ReferenceEquals(c.m_owner, owner) || c.Done) continue;
                if (routine != null && !ReferenceEquals(c.m_routine, routine)) continue;
                if (methodName != null && c.m_methodName != methodName) continue;
                if (which != null && !ReferenceEquals(c, which)) continue;
                c.Stop();
            }
            s_coroutines.RemoveAll(c => c.m_stopped);
        }

        internal static int NextEndOfFrame()
        {
            return s_inStep && !s_endOfFramePassed ? Time.frameCount : Time.frameCount + 1;
        }

        // ---- the frame ----

        // Advances one frame of dt real seconds.
        public static void Step(float dt)
        {
            s_inStep = true;
            s_endOfFramePassed = false;
            try
            {
                Time.BeginFrame(dt);

                RunPendingLevelLoads();
                RunStarts();
                RunFixedUpdates();
                Physics.CheckTriggers();

                foreach (Component c in s_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && Updatable(mb)) Lifecycle.CallNoArg(mb, "Update");
                }

                foreach (Coroutine co in s_coroutines.ToArray())
                {
                    if (co.ReadyInUpdatePhase()) co.Advance();
                }

                RunInvokes();

                foreach (Component c in s_components.ToArray())
                {
                    if (!c.Ticks || c.m_destroyed || !c.m_gameObject.activeInHierarchy) continue;
                    Behaviour b = c as Behaviour;
                    if (b != null && !b.m_enabled) continue;
                    try { c.EngineTick(Time.deltaTime); }
                    catch (Exception e) { Debug.LogException(e); }
                }

                foreach (Component c in s_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && Updatable(mb)) Lifecycle.CallNoArg(mb, "LateUpdate");
                }

                s_endOfFramePassed = true;
                int frame = Time.frameCount;
                foreach (Coroutine co in s_coroutines.ToArray())
                {
                    if (co.ReadyAtEndOfFrame(frame)) co.Advance();
                }

                RunDestroys();
                Compact();
            }
            finally
            {
                s_inStep = false;
            }
        }

        static bool Updatable(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.m_started && mb.m_enabledState && mb.m_gameObject.activeInHierarchy;
        }

        static void RunStarts()
        {
            for (int round = 0; round < 16; round++)
            {
                bool any = false;
                foreach (Component c in s_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_destroyed || mb.m_started || !mb.m_enabledState) continue;
                    if (!mb.m_gameObject.activeInHierarchy) continue;
                    mb.m_started = true;
                    any = true;
                    object result = Lifecycle.CallNoArg(mb, "Start");
                    IEnumerator routine = result as IEnumerator;
                    if (routine != null && !mb.m_destroyed) StartCoroutine(mb, routine, "Start");
                }
                if (!any) break;
            }
        }

        static void RunFixedUpdates()
        {
            float step = Time.fixedDeltaTime;
            int count = 0;
            // Unlike Unity, which limits catch-up by Time.maximumDeltaTime, at most 10 fixed steps
            // run per frame here, and a frame that reaches 10 snaps the fixed clock to Time.time,
            // dropping any backlog: with a 0.02 step, a 0.5 s frame has 25 steps due, runs 10 and
            // skips the other 15.
            while (s_fixedTime + step <= Time.time && count < 10)
            {
                s_fixedTime += step;
                count++;
                foreach (Component c in s_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || !Updatable(mb)) continue;
                    if (Lifecycle.FindMethod(mb.GetType(), "FixedUpdate") != null) Lifecycle.CallNoArg(mb, "FixedUpdate");
                }
            }
            if (count == 10) s_fixedTime = Time.time;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.cancelled) continue;
                if (Object.IsNullOrDestroyed(e.target)) { e.cancelled = true; continue; }
                if (Time.time < e.due) continue;
                if (e.repeat > 0f) e.due += e.repeat;
                else e.cancelled = true;
                MethodInfo m = Lifecycle.FindMethod(e.target.GetType(), e.method);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
                    continue;
                }
                Lifecycle.Call(e.target, m, null, false);
            }
            s_invokes.RemoveAll(e => e.cancelled);
        }

        static void RunDestroys()
        {
            if (s_pendingDestroys.Count == 0) return;
            List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
            foreach (var p in s_pendingDestroys)
            {
                if (Time.time >= p.Value) due.Add(p);
            }
            foreach (var p in due)
            {
                s_pendingDestroys.Remove(p);
                try { Lifecycle.DestroyNow(p.Key); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        static void Compact()
        {
            s_components.RemoveAll(c => c.m_destroyed);
            s_coroutines.RemoveAll(c => c.Done);
            s_sceneObjects.RemoveAll(go => go.m_destroyed);
        }

        // ---- levels ----

        internal static void LoadLevel(string name)
        {
            Action build;
            if (!Scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in LiveSceneObjects())
            {
                if (go.m_destroyed || !ReferenceEquals(go.m_transform.m_parent, null)) continue;
                if (go.m_dontDestroyOnLoad) continue;
                // objects marked below an unmarked root survive on their own
                List<GameObject> subtree = new List<GameObject>();
                Lifecycle.Collect(go, subtree);
                foreach (GameObject keep in subtree)
                {
                    if (keep.m_dontDestroyOnLoad && !ReferenceEquals(keep, go)) keep.m_transform.SetParent(null, true);
                }
                Lifecycle.DestroyNow(go);
            }
            Application.s_loadedLevelName = name;
            Application.s_loadedLevel = IndexOfScene(name);
            Time.s_levelLoadTime = Time.time;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            int index = Application.s_loadedLevel;
            foreach (Component c in s_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) continue;
                MethodInfo m = Lifecycle.FindMessageMethod(mb.GetType(), "OnLevelWasLoaded", index);
                if (m != null) Lifecycle.Call(mb, m, index, true);
            }
        }

        /// <summary>
        /// This only queues the load: RunPendingLevelLoads runs it whole at the start of the next
        /// Step and then sets isDone, whereas Unity loads in the background over several frames.
        /// </summary>
        internal static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            s_pendingLevelOps.Add(op);
            s_pendingLevelNames.Add(name);
            return op;
        }

        static void RunPendingLevelLoads()
        {
            while (s_pendingLevelOps.Count > 0)
            {
                AsyncOperation op = s_pendingLevelOps[0];
                string name = s_pendingLevelNames[0];
                s_pendingLevelOps.RemoveAt(0);
                s_pendingLevelNames.RemoveAt(0);
                LoadLevel(name);
                op.m_done = true;
            }
        }

        /// <summary>
        /// The level index is the name's position in the enumeration order of Scenes, or -1 if it
        /// is absent, whereas Unity takes the index from the build settings list.
        /// </summary>
        static int IndexOfScene(string name)
        {
            int i = 0;
            foreach (string key in Scenes.Keys)
            {
                if (key == name) return i;
                i++;
            }
            return -1;
        }

        // ---- reset (tests) ----

        // Destroys every object without callbacks, rewinds time, clears caches; keeps Scenes.
        public static void Reset()
        {
            foreach (GameObject go in s_sceneObjects.ToArray()) Lifecycle.Obliterate(go);
            s_sceneObjects.Clear();
            foreach (Component c in s_components) c.m_destroyed = true;
            s_components.Clear();
            foreach (Coroutine c in s_coroutines) c.Stop();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_pendingDestroys.Clear();
            s_pendingLevelOps.Clear();
            s_pendingLevelNames.Clear();
            s_fixedTime = 0f;
            QuitRequested = false;
            Time.ResetClock();
            Physics.ResetState();
            Resources.ClearCache();
            PlayerPrefs.ClearCache();
            Application.s_loadedLevelName = "";
            Application.s_loadedLevel = -1;
        }
    }
}
