// Plain stand-in for the part of the Unity player that runs the world: frames, messages, coroutines, Invoke,
// time, input, the console and scene loading. The host (example/) composes scenes and calls Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool composing;
        internal static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string invoke;
            public double resumeAt;
            public int resumeFrame;
        }

        // Awake runs once a component's object is active in the hierarchy; while a scene is composed it waits.
        internal static void Wake(GameObject go)
        {
            if (!composing && go.activeInHierarchy) Awaken(c => IsUnder(c.transform, go.transform));
        }

        static void Awaken(Func<Component, bool> chosen)
        {
            foreach (var c in components.Where(c => !c.awoken && c.gameObject.activeInHierarchy && chosen(c)).ToList())
            {
                c.awoken = true;
                Send(c, "Awake");
            }
        }

        static bool IsUnder(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
                if (ReferenceEquals(t, root)) return true;
            return false;
        }

        internal static void Compose(Action build)
        {
            composing = true;
            try { build(); }
            finally { composing = false; }
            Awaken(c => true);
        }

        // Calls a message method found by name, public or private; only the most derived declaration runs.
        internal static void Send(Component c, string message)
        {
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == 0);
                messages[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static bool Runs(Behaviour b) => b && b.enabled && b.awoken && b.gameObject.activeInHierarchy;

        internal static void Step(float dt)
        {
            SceneManager.LoadPending();
            frame++;
            Time.now += dt;
            Time.deltaTime = dt;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                if (!b.started && Runs(b)) { b.started = true; Send(b, "Start"); }
            // FixedUpdate runs exactly once a Step here, with the frame's dt as Time.deltaTime,
            // whereas Unity runs it zero or more times a frame on a fixed timestep and gives
            // fixedDeltaTime as Time.deltaTime inside it.
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                if (b.started && Runs(b)) Send(b, "FixedUpdate");
            foreach (var body in components.OfType<Rigidbody>().ToList())
                body.Turn(dt);
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                if (b.started && Runs(b)) Send(b, "Update");
            foreach (var r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (frame >= r.resumeFrame && Time.now >= r.resumeAt - 1e-6)
                {
                    if (r.invoke != null)
                    {
                        routines.Remove(r);
                        Send(r.owner, r.invoke);
                    }
                    else Advance(r);
                }
            }
            DG.Tweening.DOTween.Step(dt);
            Input.EndFrame();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) =>
            routines.Add(new Routine { owner = owner, invoke = method, resumeAt = Time.now + delay, resumeFrame = frame + 1 });

        static void Advance(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { routines.Remove(r); return; }
            r.resumeFrame = frame + 1;
            r.resumeAt = r.body.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Alpha1 = 49, Alpha2, Alpha3, Alpha4, UpArrow = 273, DownArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);

        internal static void Release(KeyCode key)
        {
            if (held.Remove(key)) released.Add(key);
        }

        // A key's release lasts one frame; a lifted finger is gone and the others rest.
        internal static void EndFrame()
        {
            released.Clear();
            touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touches.Count; i++)
                touches[i] = new Touch { position = touches[i].position, phase = TouchPhase.Stationary };
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        /// <summary>
        /// Does nothing in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        // As Unity's console shows an exception: its type and message, then where it was thrown.
        internal static void LogException(Exception e) =>
            Console.WriteLine($"{e.GetType().Name}: {e.Message}\n{e.StackTrace}");
    }

    public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The build list: the host registers one composer a scene.
        internal static readonly List<Action> scenes = new List<Action>();
        static int pending = -1;
        internal static int active = -1, loads;

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        // Ends the running scene, destroying its objects, and composes the requested one.
        internal static void LoadPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            foreach (var go in Engine.objects.Where(o => o.transform.parent == null).ToList())
                Object.Destroy(go);
            active = index;
            loads++;
            Engine.Compose(scenes[index]);
        }
    }
}
