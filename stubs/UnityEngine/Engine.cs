// Stand-in for the Unity player loop (not a Unity API): the host steps frames, and every line the
// game shows (sounds, scene loads, URLs, analytics, logs) is printed through Print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            internal MonoBehaviour m_Owner;
            internal string m_Method;
            internal double m_Time;
            internal float m_Rate;
        }

        public const float FrameTime = 0.02f;

        public static readonly List<string> Log = new List<string>();

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        internal static double s_Time;
        internal static double s_FixedTime;
        internal static double s_RealTime;

        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        public static void Print(string line)
        {
            Console.WriteLine(line);
            Log.Add(line);
        }

        /// <summary>
        /// One frame: pending Awake and Start, FixedUpdate and the rigidbodies (not while
        /// time is frozen), Update, Invokes, coroutines, then the Destroys that are due.
        /// </summary>
        public static void Step()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            s_Time += Time.deltaTime;
            s_RealTime += FrameTime;

            foreach (MonoBehaviour mb in Behaviours(false))
            {
                if (mb.m_Awoken || !mb.gameObject.activeInHierarchy) continue;
                mb.m_Awoken = true;
                // Awake runs only at the next Step, for each behaviour whose object is active in
                // the hierarchy, unlike Unity, which calls Awake as soon as an active object is
                // created or the component is added.
                Call(mb, "Awake", null);
            }
            foreach (MonoBehaviour mb in Behaviours(true))
            {
                if (mb.m_Started || !mb.m_Awoken) continue;
                mb.m_Started = true;
                IEnumerator routine = Call(mb, "Start", null) as IEnumerator;
                if (routine != null) mb.StartCoroutine(routine);
            }

            if (Time.timeScale > 0)
            {
                s_FixedTime += FrameTime;
                // FixedUpdate runs exactly once per Step here, or not at all while time is frozen,
                // unlike Unity, which may run it zero or several times a frame to keep up with its
                // fixed timestep.
                foreach (MonoBehaviour mb in Behaviours(true)) Call(mb, "FixedUpdate", null);
                foreach (GameObject go in s_Objects.ToArray())
                {
                    Rigidbody2D body = go.activeInHierarchy ? go.GetComponent<Rigidbody2D>() : null;
                    if (body != null) body.Simulate(FrameTime);
                }
            }

            foreach (MonoBehaviour mb in Behaviours(true)) Call(mb, "Update", null);

            foreach (Invocation inv in s_Invokes.ToArray())
            {
                if (!inv.m_Owner)
                {
                    s_Invokes.Remove(inv);
                    continue;
                }
                if (s_Time + 1e-6 < inv.m_Time || !inv.m_Owner.gameObject.activeInHierarchy || !s_Invokes.Contains(inv)) continue;
                if (inv.m_Rate > 0)
                    inv.m_Time += inv.m_Rate;
                else
                    s_Invokes.Remove(inv);
                Call(inv.m_Owner, inv.m_Method, null);
            }

            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (Time.frameCount >= co.m_ResumeFrame && s_Time + 1e-6 >= co.m_ResumeTime) Advance(co);
            }
            s_Coroutines.RemoveAll(co => co.m_Done);

            foreach (var pair in s_Destroys.ToArray())
            {
                if (s_Time + 1e-6 < pair.Value) continue;
                s_Destroys.Remove(pair);
                DestroyNow(pair.Key);
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>
        /// Empties the world, DontDestroyOnLoad objects too, starts time again and puts the phone's
        /// settings back.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray()) DestroyNow(go);
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_Time = s_FixedTime = s_RealTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Time.deltaTime = 0;
            PlayerPrefs.DeleteAll();
            Application.systemLanguage = SystemLanguage.English;
            Screen.width = 1920;
            Screen.height = 1080;
            Input.mousePosition = Vector3.zero;
            Log.Clear();
        }

        static List<MonoBehaviour> Behaviours(bool enabledOnly)
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && (!enabledOnly || mb.enabled && mb.m_Awoken)) list.Add(mb);
                }
            }
            return list;
        }

        /// <summary>
        /// Calls a method by name, private ones and those of base classes too, if the object has it
        /// and is still alive. Returns what the method returned.
        /// </summary>
        internal static object Call(Component target, string methodName, object value)
        {
            var key = new KeyValuePair<Type, string>(target.GetType(), methodName);
            MethodInfo method;
            if (!s_Methods.TryGetValue(key, out method))
            {
                for (Type t = key.Key; t != null && method == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == methodName && m.GetParameters().Length <= 1) { method = m; break; }
                    }
                }
                s_Methods[key] = method;
            }
            if (method == null || target.m_Destroyed || target.gameObject.m_Destroyed) return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                // An exception from a message is rethrown out of Step and cuts the frame short,
                // unlike Unity, which logs it and goes on calling the other behaviours.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }

        /// <summary>
        /// Runs the routine to its next yield: null waits a frame, WaitForSeconds its scaled time.
        /// The routine ends when its owner is destroyed or deactivated.
        /// </summary>
        internal static void Advance(Coroutine co)
        {
            if (!co.m_Owner || !co.m_Owner.gameObject.activeInHierarchy)
            {
                co.m_Done = true;
                return;
            }
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch
            {
                co.m_Done = true;
                // The exception leaves Step here, unlike Unity, which logs a coroutine's exception
                // and stops only that coroutine.
                throw;
            }
            if (!more)
            {
                co.m_Done = true;
                return;
            }
            WaitForSeconds wait = co.m_Routine.Current as WaitForSeconds;
            co.m_ResumeFrame = Time.frameCount + 1;
            co.m_ResumeTime = wait == null ? 0 : s_Time + wait.m_Seconds;
        }

        /// <summary>
        /// Called when an object becomes active or inactive in the hierarchy: coroutines stop on
        /// deactivation.
        /// </summary>
        internal static void NotifyActive(GameObject go, bool active)
        {
            if (!active)
            {
                foreach (Coroutine co in s_Coroutines)
                {
                    if (co.m_Owner && !co.m_Owner.gameObject.activeInHierarchy) co.m_Done = true;
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
                return;
            }
            for (int i = go.transform.childCount - 1; i >= 0; i--) DestroyNow(go.transform.GetChild(i).gameObject);
            if (go.transform.parent != null) go.transform.parent.m_Children.Remove(go.transform);
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        /// <summary>
        /// What a scene load does before the new scene is built: every root object not kept with
        /// DontDestroyOnLoad goes at once.
        /// </summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go && go.transform.parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scenes are not assets here: the host registers a builder for each scene name.
    /// </summary>
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName)
        {
            Engine.Print("[scene] load " + sceneName);
            // The old scene goes and the new one is built at once, inside this call, unlike Unity,
            // which finishes a LoadScene at the next frame; a name with no builder throws
            // KeyNotFoundException, where Unity logs an error.
            Engine.UnloadScene();
            Builders[sceneName]();
        }
    }
}
