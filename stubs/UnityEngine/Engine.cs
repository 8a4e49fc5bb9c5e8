// Stand-in for the Unity engine: the player loop and the host API (scenes, frames, input, test reset).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Host API. The game's start program and the tests drive the stand-in engine through it.
    /// <list type="bullet">
    /// <item>Scenes: RegisterScene(name, build) then LoadScene(name). The builder creates objects and
    /// components without any message; afterwards every object active in the hierarchy, in creation
    /// order, gets Awake then OnEnable per component. Application.LoadLevel queues a load for the end
    /// of the frame.</item>
    /// <item>Frame order: Post'ed actions, this frame's input, pending Start calls, FixedUpdate,
    /// trigger check, Update (Start first if still due), Animation and AudioSource advance,
    /// coroutines, end-of-frame coroutines, queued Destroy, pending LoadLevel, then Time.time +=
    /// 1/60 and the input is cleared.</item>
    /// <item>Animation clips: <c>animation.AddClip(new AnimationClip { length = 1f }, "Shot1")</c>.</item>
    /// <item>Audio: <c>source.clip = new AudioClip { length = 2f }</c>.
    /// A source plays for its clip's length, or until Stop when loop is set; without a clip Play does nothing.</item>
    /// <item>Renderer bounds: set <c>renderer.boundsSize</c>; bounds are centred on the object's position,
    /// size scaled by lossyScale.</item>
    /// <item>RectTransform: set <c>sizeDelta</c> (width, height); <c>rect</c> is centred on the object's own
    /// origin (Unity's rect with the pivot in the middle). GetComponent&lt;RectTransform&gt; finds it once
    /// the object has one: AddComponent&lt;RectTransform&gt;() or adding a UI Graphic (Text, Image) makes it.</item>
    /// <item>SetActive(false) sends OnDisable and stops all coroutines of the MonoBehaviours on the objects
    /// that go inactive; SetActive(true) sends Awake (first time) and OnEnable. Behaviour.enabled = false
    /// only sends OnDisable and stops Update (coroutines go on). StartCoroutine on an inactive object logs
    /// an error and returns null.</item>
    /// <item>Debug.Log prints the message, LogError "Error: ...", one line each
    /// on standard output. Exceptions thrown by messages and coroutines are logged with LogError.</item>
    /// </list>
    /// </summary>
    public static class Engine
    {
        internal const float DeltaTime = 1f / 60f;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> sceneOrder = new List<string>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        static readonly Stopwatch clock = new Stopwatch();

        internal static bool building;
        internal static int frameCount;
        internal static float levelLoadTime;
        internal static string pendingLoad;
        static double nextFrameDue;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Live objects in creation order.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }

        /// <summary>Loads at once: destroys what is not DontDestroyOnLoad (OnDisable, OnDestroy), resets
        /// timeSinceLevelLoad, runs the builder, then Awake and OnEnable for each active object.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed) continue;
                Transform root = go.transform;
                while (root.parentTransform is object) root = root.parentTransform;
                if (!root.gameObject.dontDestroyOnLoad) DestroyNow(root.gameObject);
            }
            levelLoadTime = Time.time;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) RefreshComponent(c);
        }

        internal static void LoadLevel(int index) => pendingLoad = index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null;

        /// <summary>Runs on the main thread at the start of the next Frame. Thread-safe.</summary>
        public static void Post(Action action) => posted.Enqueue(action);

        /// <summary>During the next frame: one touch (Began) and mouse button 0 down at (x, y).</summary>
        public static void Tap(float x, float y) => Input.QueueTap(x, y);

        /// <summary>During the next frame: Input.GetKeyUp(key) is true.</summary>
        public static void KeyUp(KeyCode key) => Input.QueueKeyUp(key);

        /// <summary>Runs round(seconds * 60) frames, stopping early when QuitRequested.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds * 60.0);
            for (int i = 0; i < n && !QuitRequested; i++) Frame();
        }

        /// <summary>Drops every object silently, clears coroutines, posted actions, input and pending
        /// loads; time back to 0; reseeds Random; PlayerPrefs are read again on next use.</summary>
        public static void Reset(int seed = 0)
        {
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear();
            coroutines.Clear();
            while (posted.TryDequeue(out _)) { }
            toDestroy.Clear();
            overlapping.Clear();
            Input.Clear();
            pendingLoad = null;
            building = false;
            frameCount = 0;
            levelLoadTime = 0;
            QuitRequested = false;
            Random.Seed(seed);
            PlayerPrefs.Forget();
            clock.Reset();
        }

        /// <summary>Runs one frame. With GAME_REALTIME=1 it sleeps so that frames keep to 60 per second.</summary>
        public static void Frame()
        {
            if (Environment.GetEnvironmentVariable("GAME_REALTIME") == "1") Pace();

            while (posted.TryDequeue(out Action a))
            {
                try { a(); } catch (Exception e) { LogException(e); }
            }
            Input.BeginFrame();

            List<MonoBehaviour> behaviours = LiveBehaviours();
            foreach (MonoBehaviour mb in behaviours) if (mb.live && !mb.started) CallStart(mb);
            foreach (MonoBehaviour mb in behaviours) if (mb.live) Send(mb, "FixedUpdate");

            CheckTriggers();

            behaviours = LiveBehaviours();
            foreach (MonoBehaviour mb in behaviours) if (mb.live && !mb.started) CallStart(mb);
            foreach (MonoBehaviour mb in behaviours)
            {
                if (!mb.live) continue;
                if (!mb.started) CallStart(mb);
                if (mb.live) Send(mb, "Update");
            }

            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.live) continue;
                    if (c is Animation anim) anim.Step(DeltaTime);
                    else if (c is AudioSource src) src.Step(DeltaTime);
                }

            RunCoroutines(false);
            RunCoroutines(true);

            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();

            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                LoadScene(name);
            }

            frameCount++;
            Input.EndFrame();
        }

        /// <summary>Sleeps until 1/60 s after the previous frame's start (no catching up after a pause).</summary>
        static void Pace()
        {
            if (!clock.IsRunning) { clock.Start(); nextFrameDue = 0; }
            double now = clock.Elapsed.TotalMilliseconds;
            if (now < nextFrameDue) Thread.Sleep(TimeSpan.FromMilliseconds(nextFrameDue - now));
            nextFrameDue = Math.Max(now, nextFrameDue) + 1000.0 / 60.0;
        }

        static void CallStart(MonoBehaviour mb)
        {
            mb.started = true;
            Send(mb, "Start");
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb && mb.live) list.Add(mb);
            return list;
        }

        // ---- object life ----

        internal static void Register(GameObject go) => objects.Add(go);

        /// <summary>Brings the object and its children in line with their active state: Awake (first
        /// time active), OnEnable or OnDisable; objects that went inactive lose their coroutines.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.destroyed) return;
            if (!go.activeInHierarchy) StopCoroutines(c => c.owner.gameObject == go);
            foreach (Component c in go.components.ToArray()) RefreshComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void RefreshComponent(Component c)
        {
            if (c.destroyed) return;
            GameObject go = c.gameObject;
            if (go.activeInHierarchy)
            {
                if (!c.awoken)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
                if (!c.live && c.SelfEnabled && go.activeInHierarchy && !c.destroyed)
                {
                    c.live = true;
                    c.LiveChanged(true);
                    Send(c, "OnEnable");
                }
                else if (c.live && !c.SelfEnabled)
                {
                    c.live = false;
                    c.LiveChanged(false);
                    Send(c, "OnDisable");
                }
            }
            else if (c.live)
            {
                c.live = false;
                c.LiveChanged(false);
                Send(c, "OnDisable");
            }
        }

        internal static void QueueDestroy(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.parentTransform?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.live)
            {
                c.live = false;
                c.LiveChanged(false);
                Send(c, "OnDisable");
            }
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            StopCoroutines(co => co.owner == c);
        }

        // ---- messages ----

        /// <summary>Calls the message method of that name (private ones too) on a MonoBehaviour, if it
        /// has one; an exception is logged and the caller goes on.</summary>
        internal static void Send(Component c, string message, object arg = null)
        {
            if (!(c is MonoBehaviour mb)) return;
            MethodInfo m = FindMessage(c.GetType(), message, arg != null ? arg.GetType() : null);
            if (m == null) return;
            try
            {
                object result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, arg != null ? new[] { arg } : null, null);
                if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
            }
            catch (Exception e) { LogException(e); }
        }

        static MethodInfo FindMessage(Type type, string name, Type argType)
        {
            var key = (type, name);
            if (messageCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            Type[] args = argType == null ? Type.EmptyTypes : new[] { name == "OnTriggerEnter" ? typeof(Collider) : argType };
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            messageCache[key] = found;
            return found;
        }

        internal static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());

        // ---- triggers ----

        static void CheckTriggers()
        {
            var colliders = new List<Collider>();
            foreach (GameObject go in objects)
                foreach (Component c in go.components)
                    if (c is Collider col && col.live) colliders.Add(col);

            var now = new HashSet<(Collider, Collider)>();
            var begun = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    if (overlapping.Contains((a, b))) now.Add((a, b));
                    else begun.Add((a, b));
                }
            overlapping.Clear();
            overlapping.UnionWith(now);

            foreach (var (a, b) in begun)
            {
                if (!a.live || !b.live) continue;
                overlapping.Add((a, b));
                foreach (Component c in a.gameObject.components.ToArray()) Send(c, "OnTriggerEnter", b);
                foreach (Component c in b.gameObject.components.ToArray()) Send(c, "OnTriggerEnter", a);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines) if (match(co)) co.done = true;
            coroutines.RemoveAll(match);
        }

        static void Resume(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more || co.done)
            {
                co.done = true;
                coroutines.Remove(co);
                return;
            }
            co.waitingFor = co.routine.Current;
            co.waitFrame = frameCount;
            if (co.waitingFor is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; coroutines.Remove(co); continue; }
                if (IsReady(co, endOfFrame)) Resume(co);
            }
        }

        static bool IsReady(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingFor;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is Coroutine other) return other.done;
            if (frameCount <= co.waitFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.waitUntil - 1e-5f;
            if (w is WWW www) return www.isDone;
            return true;
        }
    }
}
