// Stand-in for the Unity runtime: the host-side frame loop (StandIn.Engine), script lifecycle and
// messages, coroutines, destroys, scene loads, copies (Instantiate), Time and Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace StandIn
{
    /// <summary>What the engine does for the game; the host (example/, tests) drives it.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<UnityEngine.Object> pendingDestroy = new List<UnityEngine.Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly HashSet<string> reported = new HashSet<string>();
        static int pendingLevel = -1;
        static bool loading;

        /// <summary>Exceptions that scripts threw from engine callbacks; each is also printed once.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        /// <summary>Forgets the scene, time, input and prefs, and points persistentDataPath at dataPath.</summary>
        public static void Reset(string dataPath)
        {
            foreach (var g in objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); pendingDestroy.Clear(); coroutines.Clear(); levels.Clear(); errors.Clear(); reported.Clear();
            pendingLevel = -1;
            Time.Reset();
            HostInput.Reset();
            Physics.pairs.Clear();
            Physics.queriesHitTriggers = true;
            Gizmos.lines.Clear();
            Application.persistentDataPath = dataPath;
            Application.loadedLevel = -1;
            Application.systemLanguage = SystemLanguage.English;
            PlayerPrefs.Forget();
        }

        public static void RegisterLevel(int level, Action builder) => levels[level] = builder;

        /// <summary>The language of the device the game runs on.</summary>
        public static SystemLanguage systemLanguage { set { Application.systemLanguage = value; } }

        /// <summary>Loads a level at once, as the engine does for the first scene.</summary>
        public static void LoadLevel(int level)
        {
            // Every root object is destroyed with its children, with no exception for objects
            // marked DontDestroyOnLoad, which Unity keeps across a level load.
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            coroutines.Clear();
            Physics.pairs.Clear();
            Application.loadedLevel = level;
            // As a scene loads, its scripts wake once every object of it is there.
            loading = true;
            try { levels[level](); }
            finally { loading = false; }
            foreach (var g in objects.ToList())
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.awoken && !mb.destroyed && g.activeInHierarchy) Awaken(mb);
        }

        /// <summary>The application quits: Unity writes the PlayerPrefs.</summary>
        public static void Quit() => PlayerPrefs.Save();

        internal static void RequestLevel(int level) => pendingLevel = level;

        /// <summary>Runs one frame of dt seconds of real time.</summary>
        public static void Frame(float dt)
        {
            Time.Advance(dt);
            foreach (var mb in Scripts().Where(m => m.awoken && !m.started && m.enabled))
            {
                mb.started = true;
                Call(mb, "Start");
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run exactly once per frame here, whatever
                // fixedDeltaTime and timeScale are. Unity runs them zero or more times per frame
                // so that they keep pace with scaled time in fixed steps.
                foreach (var mb in Scripts().Where(m => m.started)) Call(mb, "FixedUpdate");
                Physics.Step();
            }
            foreach (var mb in Scripts().Where(m => m.started)) Call(mb, "Update");
            RunCoroutines();
            var doomed = pendingDestroy.ToList();
            pendingDestroy.Clear();
            foreach (var o in doomed) DestroyNow(o);
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadLevel(level);
            }
            HostInput.EndFrame();
        }

        /// <summary>Runs frames at fps until seconds of real time have passed.</summary>
        public static void Run(float seconds, int fps = 30)
        {
            for (int i = 0, n = (int)Math.Round(seconds * fps); i < n; i++) Frame(1f / fps);
        }

        /// <summary>What the editor draws: calls OnDrawGizmos on every script and returns the lines.</summary>
        public static List<(Vector3, Vector3)> DrawGizmos()
        {
            Gizmos.lines.Clear();
            foreach (var mb in Scripts()) Call(mb, "OnDrawGizmos");
            return Gizmos.lines.ToList();
        }

        static IEnumerable<MonoBehaviour> Scripts()
        {
            foreach (var g in objects.ToList())
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.destroyed && mb.enabled && g.activeInHierarchy) yield return mb;
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (loading) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        /// <summary>Methods of that name, from the most-derived class upward, at any access level.</summary>
        static MethodInfo[] Lookup(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1));
            return methods[(type, name)] = list.ToArray();
        }

        /// <summary>An engine callback: an exception is reported and the frame goes on, as in Unity.</summary>
        internal static void Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
        {
            var m = Lookup(mb.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0));
            if (m == null) return;
            try { m.Invoke(mb, withArg ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            errors.Add(e);
            string key = e.GetType().Name + e.Message + e.StackTrace?.Split('\n').FirstOrDefault();
            if (reported.Add(key)) Console.Error.WriteLine("Exception: " + e);
        }

        /// <summary>SendMessage: every script of an active object that has the method gets the call.</summary>
        internal static void Send(GameObject go, string name, object value, bool requireReceiver)
        {
            if (go == null || !go.activeInHierarchy) return;
            bool received = false;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed) continue;
                var candidates = Lookup(mb.GetType(), name);
                var m = value != null
                    ? candidates.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                      ?? candidates.FirstOrDefault(x => x.GetParameters().Length == 0)
                    : candidates.FirstOrDefault(x => x.GetParameters().Length == 0) ?? candidates.FirstOrDefault();
                if (m == null) continue;
                received = true;
                try { m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (Advance(c)) coroutines.Add(c);
            return c;
        }

        static bool Advance(Coroutine c)
        {
            if (!c.routine.MoveNext()) return false;
            // Only WaitForSeconds delays by time. Any other yielded value, including a nested
            // coroutine or IEnumerator, resumes the next frame, whereas Unity makes the caller
            // wait until a yielded coroutine has finished.
            c.resumeAt = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
            c.resumeFrame = Time.frameCount + 1;
            return true;
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (Time.frameCount < c.resumeFrame || Time.time < c.resumeAt) continue;
                bool more;
                try { more = Advance(c); }
                catch (Exception e) { Report(e); more = false; }
                if (!more) coroutines.Remove(c);
            }
        }

        static void DestroyNow(UnityEngine.Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                var all = g.transform.Subtree().Select(t => t.gameObject).ToList();
                foreach (var x in all)
                    foreach (var mb in x.components.OfType<MonoBehaviour>().ToList())
                        EndScript(mb);
                g.transform.parent = null;
                foreach (var x in all)
                {
                    x.destroyed = true;
                    x.components.ForEach(c => c.destroyed = true);
                    objects.Remove(x);
                }
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) EndScript(mb);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        static void EndScript(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.awoken) return;
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
            Call(mb, "OnDestroy");
        }
    }

    /// <summary>The input that a player gives: the host sets it before a frame.</summary>
    public static class HostInput
    {
        public static bool mousePresent { get { return Input.mousePresent; } set { Input.mousePresent = value; } }
        public static bool touchSupported { get { return Input.touchSupported; } set { Input.touchSupported = value; } }

        public static void MouseDown(Vector2 position) { Input.mousePosition = position; Input.held = Input.down = true; }
        public static void MouseMove(Vector2 position) { Input.mousePosition = position; }
        public static void MouseUp(Vector2 position) { Input.mousePosition = position; Input.held = false; Input.up = true; }
        public static void Scroll(float amount) { Input.scroll = amount; }
        /// <summary>The touches of the next frame only.</summary>
        public static void Touches(params Touch[] touches) { Input.touches = touches; }

        internal static void EndFrame()
        {
            Input.down = Input.up = false;
            Input.scroll = 0;
            Input.touches = new Touch[0];
        }

        internal static void Reset()
        {
            EndFrame();
            Input.held = false;
            Input.mousePresent = true;
            Input.touchSupported = false;
            Input.mousePosition = Vector3.zero;
        }
    }

    /// <summary>Copies a hierarchy as Instantiate does.</summary>
    static class Cloner
    {
        internal static UnityEngine.Object Instantiate(UnityEngine.Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
            var sourceTransforms = source.transform.Subtree().ToList();
            foreach (var t in sourceTransforms)
            {
                var copy = new GameObject(t == source.transform ? t.name + "(Clone)" : t.name,
                    t is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
                copy.tag = t.gameObject.tag;
                copy.activeFlag = t.gameObject.activeSelf;
                map[t.gameObject] = copy;
                map[t] = copy.transform;
                if (t != source.transform) copy.transform.parent = (Transform)map[t.parent];
                copy.transform.localPosition = t.localPosition;
                copy.transform.localRotation = t.localRotation;
                foreach (var c in t.gameObject.components.Where(c => !(c is Transform) && !c.destroyed))
                {
                    var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(cc);
                    map[c] = cc;
                }
            }
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) CopyFields(c, pair.Value, map);
            var root = ((GameObject)map[source]).transform;
            root.position = position ?? source.transform.position;
            root.rotation = rotation ?? source.transform.rotation;
            foreach (var t in root.Subtree().ToList())
                if (t.gameObject.activeInHierarchy)
                    foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Awaken(mb);
            return map[original];
        }

        static void CopyFields(object from, object to, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute));
                    if (serialized && Serializable(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.Namespace == "UnityEngine" && t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object value, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            switch (value)
            {
                case null: return null;
                case UnityEngine.Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l) list.Add(CopyValue(item, map));
                    return list;
            }
            Type type = value.GetType();
            if (type.IsValueType || type == typeof(string)) return value;
            var copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // deltaTime is dt times timeScale with no upper bound; Unity clamps it to
            // Time.maximumDeltaTime after a long frame.
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static bool held, down, up;
        internal static float scroll;

        public static bool mousePresent { get; internal set; } = true;
        public static bool touchSupported { get; internal set; }
        public static Vector3 mousePosition { get; internal set; }
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// Only the left button (0) is tracked, so any other button reads false here, while Unity
        /// also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        /// <summary>
        /// Only the scroll wheel axis has a value, and any other name gives 0 here. Unity reads the
        /// configured axis and throws an ArgumentException for a name that is not set up in the
        /// Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0;
    }
}
