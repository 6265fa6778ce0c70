// Stand-in for the Unity engine (not Unity's code): the frame loop and scene loading that the host drives.
// This class has no Unity counterpart; it is how the player host plays the engine's part.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Game time of one frame, in seconds.</summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<(Object, float)> timedDestroy = new List<(Object, float)>();
        internal static bool building;
        static string pendingScene;

        /// <summary>Builds the named scene's objects; false when there is no such scene.</summary>
        public static Func<string, bool> SceneBuilder;
        /// <summary>Where Debug.Log, print and the stand-ins' notices go.</summary>
        public static Action<string> Output = Console.WriteLine;

        public static string sceneName { get; private set; }
        public static int frameCount { get; private set; }
        public static bool quitRequested { get; internal set; }

        /// <summary>Every live object of the scene, prefabs left out.</summary>
        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => !o.destroyed && !o.isPrefab).ToList(); } }

        /// <summary>Forgets everything: objects, time, input, screen flags and statics of the engine.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            pendingScene = null;
            sceneName = null;
            frameCount = 0;
            quitRequested = false;
            Time.Reset();
            Input.Reset();
            GUI.pendingClick = null;
            Resources.prefabs.Clear();
            AudioListener.volume = 1;
            AudioListener.pause = false;
            RenderSettings.skybox = null;
        }

        /// <summary>Asks for a scene; it is built at the start of the next frame.</summary>
        public static void LoadScene(string name) { pendingScene = name; }

        public static void Log(string line) { Output?.Invoke(line); }

        static void BuildPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToList())
                if (!go.transform.root.gameObject.keepOnLoad) go.destroyed = true;
            objects.RemoveAll(o => o.destroyed);
            Resources.prefabs.Clear();
            Log("Loading scene " + name);
            building = true;
            bool known;
            try { known = SceneBuilder != null && SceneBuilder(name); }
            finally { building = false; }
            if (!known) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the build."); return; }
            sceneName = name;
            foreach (GameObject go in objects.ToList())
                if (go.activeInHierarchy && !go.isPrefab) Safe(() => AwakeObject(go));
        }

        /// <summary>Runs one frame: scene load, Start, FixedUpdate, Update, coroutines and invokes, LateUpdate, OnGUI, destroys.</summary>
        public static void Step()
        {
            if (pendingScene != null) BuildPendingScene();
            frameCount++;
            // Every frame advances game time by the fixed 0.02 seconds, whatever real time passed,
            // unlike Unity, where deltaTime follows the real length of each frame.
            Time.Advance(FrameTime);
            foreach (MonoBehaviour mb in Running())
                if (!mb.started) { mb.started = true; Safe(() => StartScript(mb)); }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame here whenever timeScale is above zero,
                // unlike Unity, which runs it zero or more times per frame to keep pace with
                // elapsed time.
                foreach (MonoBehaviour mb in Running()) Safe(() => Messages.CallEvent(mb, "FixedUpdate"));
                foreach (Rigidbody rb in objects.ToList().Where(Live).SelectMany(o => o.components.OfType<Rigidbody>()))
                    rb.Integrate(Time.fixedDeltaTime);
            }
            foreach (MonoBehaviour mb in Running()) Safe(() => Messages.CallEvent(mb, "Update"));
            foreach (MonoBehaviour mb in Scripts(false)) { Safe(mb.RunInvocations); Safe(mb.RunCoroutines); }
            foreach (MonoBehaviour mb in Running()) Safe(() => Messages.CallEvent(mb, "LateUpdate"));
            // OnGUI is called once per frame here, unlike Unity, which calls it once for each GUI
            // event, so at least twice per frame for layout and repaint.
            foreach (MonoBehaviour mb in Running()) Safe(() => Messages.CallEvent(mb, "OnGUI"));
            GUI.pendingClick = null;
            Input.EndFrame();
            DestroyPending();
        }

        /// <summary>As in Unity, an exception in one script is logged and the frame goes on.</summary>
        public static void Safe(Action call)
        {
            try { call(); }
            catch (Exception e)
            {
                string at = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
                Debug.LogError(e.GetType().Name + ": " + e.Message + " " + at);
            }
        }

        static void StartScript(MonoBehaviour mb)
        {
            object result = Messages.CallEvent(mb, "Start");
            if (result is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
        }

        static bool Live(GameObject go) { return !go.destroyed && !go.isPrefab && go.activeInHierarchy; }

        static List<MonoBehaviour> Scripts(bool enabledOnly)
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToList())
                if (Live(go))
                    foreach (Component c in go.components.ToList())
                        if (c is MonoBehaviour mb && !mb.destroyed && (!enabledOnly || mb.enabled)) list.Add(mb);
            return list;
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (MonoBehaviour mb in Scripts(true))
                if (mb.IsAlive && mb.enabled && mb.gameObject.activeInHierarchy) yield return mb;
        }

        static void DestroyPending()
        {
            foreach (var timed in timedDestroy.ToList())
                if (Time.time + 1e-4f >= timed.Item2) { timedDestroy.Remove(timed); Object.Destroy(timed.Item1); }
            foreach (Object o in pendingDestroy.ToList())
            {
                if (o is GameObject go)
                {
                    foreach (Transform t in go.transform.Tree().ToList()) t.gameObject.destroyed = true;
                    go.transform.parent?.children.Remove(go.transform);
                }
                else if (o is Component c && c.gameObject != null)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
                else o.destroyed = true;
            }
            pendingDestroy.Clear();
            objects.RemoveAll(o => o.destroyed);
        }

        internal static void Awake(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            Messages.CallEvent(mb, "Awake");
            if (mb.enabled) Messages.CallEvent(mb, "OnEnable");
        }

        internal static void AwakeObject(GameObject go)
        {
            if (go.awoken || go.isPrefab) return;
            go.awoken = true;
            foreach (Component c in go.components.ToList()) Awake(c);
        }

        /// <summary>Awake or OnEnable for what became active, OnDisable for what went inactive.</summary>
        internal static void ActivationChanged(List<Transform> before, Transform root)
        {
            if (building) return;
            foreach (Transform t in root.Tree().ToList())
            {
                GameObject go = t.gameObject;
                if (go.isPrefab) continue;
                bool now = go.activeInHierarchy, was = before.Contains(t);
                if (now && !was)
                {
                    if (!go.awoken) AwakeObject(go);
                    else foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                            if (mb.enabled) Messages.CallEvent(mb, "OnEnable");
                }
                else if (!now && was)
                {
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                    {
                        if (mb.enabled && go.awoken) Messages.CallEvent(mb, "OnDisable");
                        mb.StopCoroutines();
                    }
                }
            }
        }

        /// <summary>
        /// Delivers a physics event (OnTriggerEnter, OnTriggerExit or OnCollisionEnter) between two objects,
        /// to the scripts of both, each with the other's Collider or Collision.
        /// </summary>
        public static void SendPhysicsEvent(string eventName, GameObject a, GameObject b)
        {
            Deliver(eventName, a, b);
            Deliver(eventName, b, a);
        }

        static void Deliver(string eventName, GameObject target, GameObject other)
        {
            if (!target || !target.activeInHierarchy) return;
            object arg = eventName.StartsWith("OnCollision") ? new Collision(other) : (object)other.GetComponent<Collider>();
            foreach (MonoBehaviour mb in target.components.OfType<MonoBehaviour>().ToList())
                if (mb.IsAlive) Safe(() => Messages.CallEvent(mb, eventName, arg));
        }
    }

    public static class Time
    {
        static double clock, unscaledClock;
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Here the fixed step is scaled by timeScale and cannot be set, so at timeScale 0.5 it
        /// reads 0.01, unlike Unity, where fixedDeltaTime is a settable value that timeScale leaves
        /// unchanged.
        /// </summary>
        public static float fixedDeltaTime { get { return Engine.FrameTime * timeScale; } }
        public static float time { get { return (float)clock; } }

        internal static void Advance(float frame)
        {
            unscaledDeltaTime = frame;
            deltaTime = frame * timeScale;
            clock += deltaTime;
            unscaledClock += frame;
        }

        internal static void Reset()
        {
            clock = unscaledClock = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1f;
        }
    }
}
