// Stand-in for the Unity player loop: it holds the scene, calls the behaviours' messages by name,
// runs coroutines, Invoke and Destroy, and gives the start what it needs to build a scene and play it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Scene objects, coroutines and pending invokes live in static lists that Reset empties, and
    /// Play wakes the root objects down their trees. Each Frame then runs Start, FixedUpdate,
    /// Update, the due Invokes, the waiting coroutines, LateUpdate, OnGUI, the end-of-frame
    /// coroutines and finally the queued destroys. Messages are found by reflection on the
    /// behaviour's own classes down to MonoBehaviour and are cached per type and name.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done, endOfFrame;
        internal int frame;
        internal double wakeAt;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>What the start uses to build a scene, feed it input and play its frames.</summary>
    public static class Engine
    {
        /// <summary>50 frames a second of game time.</summary>
        public const float frameTime = 0.02f;

        internal class Invocation { internal MonoBehaviour owner; internal string method; internal double at; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
        internal static bool playing;
        internal static int frame;
        internal static double time;

        /// <summary>Set by Application.Quit: the play ends.</summary>
        public static bool quit;
        /// <summary>The key that is down in the next frame.</summary>
        public static KeyCode key;
        /// <summary>The text of the GUI button clicked in the next frame.</summary>
        public static string clicked;
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;

        /// <summary>The scene's objects, active or not.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        /// <summary>Makes an object an asset for Resources.Load; a GameObject leaves the scene.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) RemoveFromScene(go);
            assets[path] = asset;
        }

        static void RemoveFromScene(GameObject go)
        {
            go.inScene = false;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) RemoveFromScene(child.gameObject);
        }

        /// <summary>Drops the last scene and its state, so that a new one can be built.</summary>
        public static void Reset()
        {
            playing = false;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) go.DestroyNow();
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            assets.Clear();
            axes.Clear();
            PlayerPrefs.ints.Clear();
            frame = 0;
            time = 0;
            quit = false;
            key = KeyCode.None;
            clicked = null;
        }

        /// <summary>Activates the built scene: Awake and OnEnable, with every field already set.</summary>
        public static void Play()
        {
            playing = true;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) Activate(go);
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        /// <summary>Plays one frame.</summary>
        public static void Frame()
        {
            frame++;
            time = frame * (double)frameTime;
            foreach (MonoBehaviour b in Running())
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start", null, false);
                }
            // FixedUpdate runs exactly once per frame here, in step with Update, unlike Unity,
            // where the number of FixedUpdate calls in a frame follows the fixed timestep.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            foreach (Invocation i in invokes.ToArray())
                if (time >= i.at - 1e-6)
                {
                    invokes.Remove(i);
                    if (i.owner) Call(i.owner, i.method, null, false);
                }
            Resume(false);
            Broadcast("LateUpdate");
            // OnGUI is sent once per frame here, unlike Unity, which sends it once for each GUI
            // event and so often several times a frame.
            Broadcast("OnGUI");
            Resume(true);
            key = KeyCode.None;
            clicked = null;
            foreach (Object o in pendingDestroy.ToArray()) Object.DestroyImmediate(o);
            pendingDestroy.Clear();
        }

        /// <summary>Ends the play: OnApplicationQuit, then OnDisable.</summary>
        public static void Stop()
        {
            // No OnDestroy follows and the scene stays in place, unlike Unity, which destroys the
            // scene's objects on quit.
            Broadcast("OnApplicationQuit");
            Broadcast("OnDisable");
            playing = false;
        }

        static List<MonoBehaviour> Running()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour b && b.enabled) list.Add(b);
            return list;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Running())
                if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, message, null, false);
        }

        /// <summary>Runs a change that may (de)activate go's hierarchy, and sends the messages that follow.</summary>
        internal static void Change(GameObject go, Action change)
        {
            var tree = new List<GameObject>();
            Collect(go, tree);
            var before = new bool[tree.Count];
            for (int i = 0; i < tree.Count; i++) before[i] = tree[i].activeInHierarchy;
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                bool after = tree[i].activeInHierarchy;
                foreach (Component c in tree[i].components.ToArray())
                {
                    if (after && !before[i]) Wake(c);
                    if (!after && before[i])
                    {
                        if (c is Behaviour b && b.enabled && c.awoken) Call(c, "OnDisable", null, false);
                        foreach (Coroutine r in coroutines)
                            if (r.owner == c) r.done = true;
                    }
                }
            }
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, tree);
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake", null, false);
            }
            if (c is Behaviour b && b.enabled && !c.destroyed) Call(c, "OnEnable", null, false);
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (!methods.TryGetValue(key, out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name) list.Add(m);
                methods[key] = found = list.ToArray();
            }
            return found;
        }

        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            foreach (MethodInfo m in Methods(type, name))
                if (m.GetParameters().Length == parameters) return m;
            return null;
        }

        /// <summary>Calls c's method of that name that takes the value, or else the one that takes nothing.</summary>
        internal static bool Call(Component c, string name, object value, bool withValue)
        {
            MethodInfo chosen = null;
            object[] args = null;
            foreach (MethodInfo m in Methods(c.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && withValue && value != null && TryConvert(value, ps[0].ParameterType, out object arg))
                {
                    chosen = m;
                    args = new[] { arg };
                    break;
                }
                if (ps.Length == 0) chosen = m;
            }
            if (chosen == null) return false;
            try
            {
                chosen.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            if (type.IsInstanceOfType(value)) return true;
            if (!type.IsPrimitive || !(value is IConvertible)) return false;
            try
            {
                result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            c.frame = frame;
            c.endOfFrame = y is WaitForEndOfFrame;
            c.wakeAt = y is WaitForSeconds w ? time + w.seconds : time;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.endOfFrame == endOfFrame && (endOfFrame ? c.frame <= frame : c.frame < frame) && time >= c.wakeAt - 1e-6)
                    Step(c);
            coroutines.RemoveAll(c => c.done);
        }
    }
}
