// Stand-in for the Unity player loop, and the one class the host program talks to: it registers
// scene builders, loads scenes, runs frames (physics, Start, Update, Invoke, coroutines, OnGUI,
// then destruction and scene loading at the end of the frame) and keeps the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static List<Component> building;
        static int sceneToLoad = -1;

        /// <summary>Seconds of real time a frame takes.</summary>
        public static float step = 1 / 60f;
        public static readonly List<string> labels = new List<string>();
        public static readonly List<string> log = new List<string>();
        public static bool echo = true;
        public static IEnumerable<GameObject> all => objects.Where(g => !g.destroyed);

        public static void Log(string line)
        {
            log.Add(line);
            if (echo)
                Console.WriteLine(line);
        }

        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        public static void LoadScene(int index)
        {
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null && !g.keep)
                    DestroyNow(g);
            building = new List<Component>();
            scenes[index]();
            List<Component> added = building;
            building = null;
            foreach (Component c in added)
                Awake(c);
        }

        internal static void RequestScene(int index) => sceneToLoad = index;

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--)
                Frame();
        }

        /// <summary>
        /// Scripts' FixedUpdate, LateUpdate, OnEnable and OnDisable are never called in this stub,
        /// unlike Unity, and deltaTime is always step times timeScale, where Unity's follows real
        /// frame time.
        /// </summary>
        public static void Frame()
        {
            Time.unscaledDeltaTime = step;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            Physics.Step(Time.deltaTime);
            Resume(r => r.wait is WaitForFixedUpdate);

            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour b in live)
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    // A Start written as an IEnumerator is only created here and its body never
                    // runs, unlike Unity, which runs such a Start as a coroutine.
                    Call(b, "Start", null);
                }
            foreach (MonoBehaviour b in live)
                if (Runs(b) && b.started)
                    Call(b, "Update", null);

            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToArray())
            {
                invokes.Remove(inv);
                if (inv.owner)
                    Call(inv.owner, inv.method, null);
            }
            // Any other yielded value never resumes in this stub, unlike Unity, where yield return
            // 0 waits one frame and a yielded Coroutine waits until that coroutine ends.
            Resume(r => r.wait == null || r.wait is WWW ? r.frame < Time.frameCount
                : r.wait is WaitForSeconds ? Time.time >= r.until
                : r.wait is WaitUntil u && u.predicate());

            labels.Clear();
            foreach (MonoBehaviour b in Behaviours())
                if (Runs(b))
                    Call(b, "OnGUI", null);

            foreach (var d in doomed.Where(d => d.at <= Time.time).ToArray())
            {
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
            if (sceneToLoad >= 0)
            {
                int index = sceneToLoad;
                sceneToLoad = -1;
                LoadScene(index);
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy;

        internal static void Added(Component c)
        {
            if (building != null)
                building.Add(c);
            else if (c.gameObject.activeInHierarchy)
                Awake(c);
        }

        internal static void Awaken(GameObject g)
        {
            if (building != null || !g.activeInHierarchy)
                return;
            foreach (Component c in g.GetComponentsInChildren<Component>())
                if (c.gameObject.activeInHierarchy)
                    Awake(c);
        }

        static void Awake(Component c)
        {
            if (c.awoken || c.destroyed || !c.gameObject.activeInHierarchy)
                return;
            c.awoken = true;
            if (c is MonoBehaviour)
                Call(c, "Awake", null);
        }

        /// <summary>Calls a method of the script by name, also a private one; none, nothing.</summary>
        internal static object Call(object target, string method, object arg)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                if (m == null)
                    continue;
                try
                {
                    return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                }
                catch (TargetInvocationException e)
                {
                    Log("Exception: " + e.InnerException);
                    return null;
                }
            }
            return null;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var r = new Coroutine { owner = owner, name = name };
            r.stack.Push(routine);
            routines.Add(r);
            Advance(r);
            return r;
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (routines.Contains(r) && ready(r))
                    Advance(r);
            }
        }

        static void Advance(Coroutine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Log("Exception: " + e);
                    more = false;
                    r.stack.Clear();
                }
                if (!more)
                {
                    if (r.stack.Count > 0)
                        r.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                r.wait = top.Current;
                r.frame = Time.frameCount;
                if (r.wait is WaitForSeconds w)
                    r.until = Time.time + w.seconds;
                return;
            }
            routines.Remove(r);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj)
                doomed.Add((obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in g.components)
                    c.destroyed = true;
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (obj is Component c)
                c.gameObject.components.Remove(c);
            obj.destroyed = true;
        }

        /// <summary>Forgets every object, routine and clock value, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
                DestroyNow(g);
            routines.Clear();
            invokes.Clear();
            doomed.Clear();
            labels.Clear();
            log.Clear();
            sceneToLoad = -1;
            Time.time = 0;
            Time.timeScale = 1;
            Physics.touching.Clear();
        }
    }
}
