// Stands in for the Unity engine: the frame, messages, coroutines, scenes, and the small host side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static bool building;
        internal static double now;
        internal static int activeScene = -1;
        internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int pendingScene = -1, frame;
        static List<Routine> routines = new List<Routine>();
        static List<(int due, Animator animator, string[] methods)> animationEvents = new List<(int, Animator, string[])>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Every line the game and the engine printed since the last Reset.</summary>
        public static readonly List<string> Log = new List<string>();
        public static bool QuitRequested { get; internal set; }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public int frame;
        }

        public static void Print(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }

        internal static GameObject[] Live()
        {
            return objects.ToArray();
        }

        // ---------- host side ----------

        public static IEnumerable<GameObject> Roots
        {
            get { return Live().Where(g => g.transform.parent == null); }
        }

        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        /// <summary>Loads a scene at once, as the player's start does with scene 0.</summary>
        public static void Start(int index)
        {
            pendingScene = index;
            LoadPending();
        }

        /// <summary>Clears every object, scene and clock, so that a new game can start in this process.</summary>
        public static void Reset()
        {
            foreach (GameObject g in Live())
            {
                Kill(g);
            }
            toDestroy.Clear();
            scenes.Clear();
            routines.Clear();
            animationEvents.Clear();
            Log.Clear();
            Physics2D.contacts.Clear();
            Input.Clear();
            EventSystem.current = null;
            activeScene = pendingScene = -1;
            frame = 0;
            now = 0;
            Time.timeScale = 1;
            QuitRequested = false;
        }

        /// <summary>
        /// Each call runs exactly one FixedUpdate and one physics step at a fixed 0.02 s, unlike
        /// Unity, which runs as many fixed steps as the real elapsed time needs, possibly none or
        /// several; here time moves only when Frame is called.
        /// </summary>
        public static void Frame()
        {
            frame++;
            Input.Apply();
            if (Time.timeScale > 0)
            {
                Time.deltaTime = Step;
                Phase("FixedUpdate");
                Physics2D.Step();
            }
            Time.deltaTime = Step * Time.timeScale;
            Phase("Update");
            foreach (Routine r in routines.ToList())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy || (r.frame < frame && now + 1e-6 >= r.until && !Advance(r)))
                {
                    routines.Remove(r);
                }
            }
            Phase("LateUpdate");
            foreach (var e in animationEvents.Where(e => e.due <= frame).ToList())
            {
                animationEvents.Remove(e);
                if (!e.animator.destroyed && e.animator.gameObject.activeInHierarchy)
                {
                    foreach (string method in e.methods)
                    {
                        Send(e.animator.gameObject, method);
                    }
                }
            }
            foreach (Object o in toDestroy.ToList())
            {
                Kill(o);
            }
            toDestroy.Clear();
            LoadPending();
            now += Step * Time.timeScale;
            Input.ClearEdges();
        }

        /// <summary>A finger's tap on the UI button of that name: only while it shows and the EventSystem is on.</summary>
        public static void Click(string name)
        {
            Button button = Live().Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
            if (button != null && EventSystem.current != null && EventSystem.current.enabled && button.onClick != null)
            {
                button.onClick();
            }
        }

        /// <summary>What the Android side's UnitySendMessage does: the arguments are converted to the method's parameters.</summary>
        public static void UnitySendMessage(string objectName, string method, params string[] args)
        {
            // Unity's own UnitySendMessage hands the receiving method a single string; this stub
            // instead converts the words to whatever parameters the method declares and tries each
            // method of that name until one fits.
            GameObject target = GameObject.Find(objectName);
            if (target == null)
            {
                Print("[error] no object " + objectName);
                return;
            }
            bool received = false;
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
            {
                for (Type t = b.GetType(); t != typeof(MonoBehaviour) && !received; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(Any).Where(m => m.Name == method))
                    {
                        // Android sends one string, maybe empty: all the words, or none, belong to a single parameter.
                        int count = m.GetParameters().Length;
                        string[] words = count == 1 && args.Length != 1 ? new[] { string.Join(" ", args) } : args;
                        object[] values;
                        try
                        {
                            values = m.GetParameters().Select((p, i) => Convert.ChangeType(words[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                        }
                        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
                        {
                            continue;
                        }
                        if (count == words.Length)
                        {
                            Invoke(b, m, values);
                            received = true;
                            break;
                        }
                    }
                }
            }
            if (!received)
            {
                Print("[error] " + objectName + " has no receiver for " + method);
            }
        }

        // ---------- messages ----------

        static void Phase(string method)
        {
            MonoBehaviour[] all = Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour b in all.Where(b => !b.started && Runs(b)))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in all.Where(b => b.started && Runs(b)))
            {
                Call(b, method);
            }
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        /// <summary>Sends a message to every script on the object.</summary>
        internal static void Send(GameObject target, string method, params object[] args)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
            {
                Call(b, method, args);
            }
        }

        internal static void Call(Component c, string method, params object[] args)
        {
            if (!methods.TryGetValue((c.GetType(), method), out MethodInfo m))
            {
                for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(Any).FirstOrDefault(x => x.Name == method);
                }
                methods[(c.GetType(), method)] = m;
            }
            if (c is MonoBehaviour b && m != null && m.GetParameters().Length == args.Length)
            {
                Invoke(b, m, args);
            }
        }

        static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(b, args) is IEnumerator routine)
                {
                    StartCoroutine(b, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Error(b, m.Name, e.InnerException);
            }
        }

        static void Error(Object o, string method, Exception e)
        {
            Print("[error] " + o.GetType().Name + "." + method + ": " + e.GetType().Name + ": " + e.Message);
        }

        // ---------- lifecycle ----------

        internal static void Wake(GameObject g)
        {
            if (building || !g.activeInHierarchy)
            {
                return;
            }
            WakeSelf(g);
            foreach (Transform child in g.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        static void WakeSelf(GameObject g)
        {
            foreach (Component c in g.components.ToList())
            {
                WakeComponent(c);
            }
            Animator animator = g.GetComponent<Animator>();
            if (animator != null)
            {
                Animate(animator, "");
            }
        }

        internal static void WakeComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is ParticleSystem p)
                {
                    p.isPlaying = true;
                }
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.destroyed)
            {
                Call(c, "OnEnable");
            }
        }

        internal static void Animate(Animator animator, string clip)
        {
            if (animator.events.TryGetValue(clip, out string[] names))
            {
                // All of a clip's events are sent together at the end of the next frame, unlike
                // Unity, where each animation event fires at its own time within the clip.
                animationEvents.Add((frame + 1, animator, names));
            }
        }

        /// <summary>
        /// Destroying here only marks the object and its components and unlinks them; no OnDisable
        /// or OnDestroy message is sent, whereas Unity sends these to scripts being destroyed.
        /// </summary>
        static void Kill(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            o.destroyed = true;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList())
                {
                    Kill(child.gameObject);
                }
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                }
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
            }
        }

        // ---------- coroutines ----------

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Advance(r))
            {
                routines.Add(r);
            }
        }

        static bool Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                string name = r.body.GetType().Name;
                Error(r.owner, name.StartsWith("<") ? name.Substring(1, name.IndexOf('>') - 1) : name, e);
                return false;
            }
            r.frame = frame;
            r.until = r.body.Current is WaitForSeconds w ? now + w.seconds : 0;
            return true;
        }

        // ---------- scenes ----------

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Print("[error] no scene with build index " + index);
                return;
            }
            pendingScene = index;
        }

        static void LoadPending()
        {
            if (pendingScene < 0)
            {
                return;
            }
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.kept))
            {
                Kill(g);
            }
            activeScene = index;
            int first = objects.Count;
            building = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject g in objects.Skip(first).ToList().Where(g => g.activeInHierarchy))
            {
                WakeSelf(g);
            }
            Print("[scene] " + scenes[index].name + " (" + index + ")");
        }
    }
}
