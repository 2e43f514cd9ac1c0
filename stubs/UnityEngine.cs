// Stands in for the engine core (UnityEngine): objects, game objects, components, the script lifecycle,
// coroutines, transforms, the frame driver (EngineLoop) and the small static services (Time, Debug, Application,
// Screen, Input, Random, ...). A plain stand-in written for running the scripts on .NET; not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal virtual void DestroyNow() { destroyed = true; }

        public static void Destroy(Object obj)
        {
            // Destruction happens at once in this stub: OnDisable and OnDestroy run, and the
            // object compares equal to null right after the call. Unity delays destruction until
            // after the current Update loop.
            if (obj) obj.DestroyNow();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // For an object with a parent, this stub marks its root object, unlike Unity, which
            // honours DontDestroyOnLoad only on root objects and warns otherwise.
            var t = go.transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.dontDestroyOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var res = new List<T>();
            foreach (var go in GameObject.all.ToArray())
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (go is T g) res.Add(g);
                foreach (var c in go.components) if (c is T t) res.Add(t);
            }
            return res.ToArray();
        }

    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true, dontDestroyOnLoad;
        public int layer;
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            all.Add(this);
        }

        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == selfActive || destroyed) return;
            bool was = activeInHierarchy;
            selfActive = value;
            Lifecycle.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // [DisallowMultipleComponent] is not checked here, so a second component of such a
            // type is added. Unity refuses it and logs an error.
            if (destroyed || type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent failed for type " + type);
                return null;
            }
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform)) { MakeRect(); return transform; }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy) Lifecycle.Activate(new List<Behaviour> { b });
            return c;
        }

        void MakeRect()
        {
            if (transform is RectTransform) return;
            var old = transform;
            var rt = new RectTransform { go = this };
            rt.CopyFrom(old);
            transform = rt;
            components[components.IndexOf(old)] = rt;
            old.destroyed = true;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
        public T GetComponent<T>() => Lookup.First<T>(this);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => Lookup.Children<T>(this, includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Lookup.Children<T>(this, includeInactive).ToArray();
        public T GetComponentInParent<T>(bool includeInactive = false) => Lookup.Parents<T>(this, includeInactive).FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => Lookup.Parents<T>(this, includeInactive).ToArray();

        internal override void DestroyNow()
        {
            if (destroyed) return;
            var sub = Lifecycle.Subtree(this, true);
            Lifecycle.Deactivate(this);
            foreach (var g in sub)
                foreach (var c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); if (mb.awoken) Lifecycle.Send(mb, "OnDestroy"); }
                    c.destroyed = true;
                }
            foreach (var g in sub) { g.destroyed = true; all.Remove(g); }
            transform.parent?.children.Remove(transform);
        }
    }

    static class Lookup
    {
        internal static T First<T>(GameObject g)
        {
            foreach (var c in g.components) if (c is T t) return t;
            return default;
        }

        internal static IEnumerable<T> Children<T>(GameObject g, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) yield break;
            foreach (var c in g.components.ToArray()) if (c is T t) yield return t;
            foreach (var ch in g.transform.children.ToArray())
                foreach (var t in Children<T>(ch.gameObject, includeInactive)) yield return t;
        }

        internal static IEnumerable<T> Parents<T>(GameObject g, bool includeInactive)
        {
            for (var tr = g.transform; tr != null; tr = tr.parent)
            {
                if (!includeInactive && !tr.gameObject.activeInHierarchy) continue;
                foreach (var c in tr.gameObject.components.ToArray()) if (c is T t) yield return t;
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }

        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (this is Transform) { Debug.LogError("Can't destroy Transform component of '" + go.name + "'."); return; }
            if (this is Behaviour b) Lifecycle.Refresh(b, false);
            if (this is MonoBehaviour mb) { mb.StopAllCoroutines(); if (mb.awoken) Lifecycle.Send(mb, "OnDestroy"); }
            destroyed = true;
            go.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        internal bool awoken, started, onEnableCalled;
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (awoken && !destroyed) Lifecycle.Refresh(this, value && go.activeInHierarchy);
            }
        }
        public bool isActiveAndEnabled => enabledValue && !destroyed && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!go.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + go.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(routine);
            coroutines.Add(co);
            co.Advance();
            if (co.done) coroutines.Remove(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines) c.done = true;
            coroutines.Clear();
        }
    }

    public class YieldInstruction { }
    /// <summary>
    /// Empty in this stub, unlike Unity, whose CustomYieldInstruction has an abstract keepWaiting
    /// that holds the coroutine until it turns false. Here any yielded subclass other than
    /// WaitForSecondsRealtime waits only one frame.
    /// </summary>
    public class CustomYieldInstruction : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        float wait;
        Coroutine waitFor;
        int lastFrame = -1;

        internal Coroutine(IEnumerator routine) { stack.Push(routine); }

        internal void Advance()
        {
            lastFrame = EngineLoop.frameCount;
            while (stack.Count > 0 && !done)
            {
                var e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); done = true; return; }
                if (!more) { stack.Pop(); continue; }
                switch (e.Current)
                {
                    case WaitForSeconds w: wait = w.seconds; return;
                    case WaitForSecondsRealtime r: wait = r.waitTime; return;
                    case Coroutine c: waitFor = c; return;
                    case IEnumerator nested: stack.Push(nested); continue;
                    default: return; // null and anything else: the next frame
                }
            }
            done = true;
        }

        internal void Tick()
        {
            if (done || lastFrame == EngineLoop.frameCount) return;
            if (waitFor != null) { if (!waitFor.done) return; waitFor = null; }
            if (wait > 0)
            {
                wait -= Time.deltaTime;
                if (wait > 1e-4f) return;
                wait = 0;
            }
            Advance();
        }
    }

    // Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy, found by reflection like the engine does.
    static class Lifecycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();

        static MethodInfo Find(Type type, string message)
        {
            if (methods.TryGetValue((type, message), out var m)) return m;
            for (var k = type; k != null && k != typeof(MonoBehaviour) && m == null; k = k.BaseType)
                m = k.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
            return methods[(type, message)] = m;
        }

        internal static bool Has(Behaviour b, string message) => b is MonoBehaviour && Find(b.GetType(), message) != null;

        internal static void Send(Behaviour b, string message)
        {
            if (!(b is MonoBehaviour mb)) return;
            var m = Find(b.GetType(), message);
            if (m == null) return;
            try
            {
                var r = m.Invoke(b, null);
                if (r is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        }

        internal static int Order(Type t)
        {
            if (!orders.TryGetValue(t, out int o))
                orders[t] = o = (t.GetCustomAttribute<DefaultExecutionOrder>(true)?.order) ?? 0;
            return o;
        }

        internal static List<GameObject> Subtree(GameObject root, bool includeInactive)
        {
            var res = new List<GameObject>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.selfActive) return;
                res.Add(g);
                foreach (var c in g.transform.children.ToArray()) Walk(c.gameObject);
            }
            Walk(root);
            return res;
        }

        static List<Behaviour> BehavioursIn(List<GameObject> gos) =>
            gos.SelectMany(g => g.components.ToArray()).OfType<Behaviour>().ToList();

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(BehavioursIn(Subtree(go, false)));
            else Deactivate(go);
        }

        // All Awakes of the newly active part first, then the OnEnables.
        internal static void Activate(List<Behaviour> list)
        {
            foreach (var b in list)
            {
                if (b.awoken || b.destroyed || !b.go.activeInHierarchy) continue;
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (var b in list)
                if (b.awoken && !b.destroyed) Refresh(b, b.enabled && b.go.activeInHierarchy);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var b in BehavioursIn(Subtree(go, true)))
            {
                Refresh(b, false);
                if (b is MonoBehaviour mb) mb.StopAllCoroutines();
            }
        }

        internal static void Refresh(Behaviour b, bool shouldBeEnabled)
        {
            if (shouldBeEnabled == b.onEnableCalled) return;
            b.onEnableCalled = shouldBeEnabled;
            Send(b, shouldBeEnabled ? "OnEnable" : "OnDisable");
        }

        internal static List<MonoBehaviour> Running()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in GameObject.all.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components) if (c is MonoBehaviour mb && mb.awoken) list.Add(mb);
            return list.OrderBy(b => Order(b.GetType())).ToList();
        }

        internal static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var todo = Running().Where(b => !b.started && b.isActiveAndEnabled).ToList();
                if (todo.Count == 0) return;
                foreach (var b in todo)
                {
                    if (b.started || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        internal static void RunMessage(string message)
        {
            foreach (var b in Running())
                if (b.started && b.isActiveAndEnabled) Send(b, message);
        }

        internal static void RunCoroutines()
        {
            foreach (var b in Running())
                foreach (var co in b.coroutines.ToArray())
                {
                    if (b.destroyed || !b.go.activeInHierarchy) break;
                    co.Tick();
                    if (co.done) b.coroutines.Remove(co);
                }
        }
    }

    /// The engine's loop: one call of Step() is one frame with a fixed Time.deltaTime of 1/60 s.
    public static class EngineLoop
    {
        public const float DeltaTime = 1f / 60f;
        public static int frameCount { get; private set; }

        /// <summary>
        /// This stub runs no FixedUpdate, physics step or rendering in a frame, unlike Unity's
        /// player loop.
        /// </summary>
        public static void Step()
        {
            frameCount++;
            Time.time += DeltaTime;
            Time.realtimeSinceStartup += DeltaTime;
            SceneManager.RunPending();
            Lifecycle.RunStarts();
            Lifecycle.RunMessage("Update");
            Lifecycle.RunCoroutines();
            Lifecycle.RunMessage("LateUpdate");
            LeanTween.Tick();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / DeltaTime - 1e-3);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void RunUntilIdle(float minSeconds = 1f, float maxSeconds = 10f)
        {
            Run(minSeconds);
            float t = minSeconds;
            while (t < maxSeconds && (LeanTween.tweensRunning > 0 || SceneManager.HasPending)) { Step(); t += DeltaTime; }
        }

        public static void Reset()
        {
            foreach (var go in GameObject.all.ToArray())
                if (!go.destroyed && go.transform.parent == null) Object.Destroy(go);
            GameObject.all.Clear();
            LeanTween.cancelAll();
            Input.touches.Clear();
            Lean.Touch.LeanTouch.ResetState();
            SceneManager.Clear();
            Time.time = 0; Time.realtimeSinceStartup = 0;
            frameCount = 0;
            Application.isQuitting = false;
            Application.lastOpenedURL = null;
            PlayerPrefs.Unload();
        }
    }

    public static class EditorActions
    {
        // Invokes the method marked [ContextMenu(menuName)] on target, as the editor's context menu would.
        public static void RunContextMenu(Object target, string menuName)
        {
            var targets = target is GameObject g ? g.components.Cast<Object>().ToArray() : new[] { target };
            foreach (var t in targets)
                for (var k = t.GetType(); k != null; k = k.BaseType)
                    foreach (var m in k.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.GetCustomAttributes<ContextMenu>().Any(a => a.menuItem == menuName))
                        {
                            try { m.Invoke(m.IsStatic ? null : t, null); }
                            catch (TargetInvocationException ex) { ExceptionDispatchInfo.Capture(ex.InnerException ?? ex).Throw(); }
                            return;
                        }
            throw new ArgumentException("No [ContextMenu(\"" + menuName + "\")] on " + target);
        }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        internal void CopyFrom(Transform o)
        {
            lp = o.lp; lr = o.lr; ls = o.ls;
            parentT = o.parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(o)] = this;
            children.AddRange(o.children);
            foreach (var c in children) c.parentT = this;
        }

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            for (var t = p; t != null; t = t.parentT)
                if (t == this) { Debug.LogError("SetParent would make a cycle: " + name); return; }
            bool was = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = p == null ? ws : Div(ws, p.lossyScale);
            }
            Lifecycle.ActiveChanged(go, was);
        }

        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                cur = cur.children.FirstOrDefault(c => c.go.name == part);
                if (cur == null) return null;
            }
            return cur;
        }

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }

        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = lp + lr * Vector3.Scale(ls, p);
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = parentT == null ? p : parentT.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (v - lp), ls);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => lr = lr * Quaternion.Euler(xAngle, yAngle, zAngle);
        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);
    }

    public class RectTransform : Transform { }

    // Attributes the scripts put on their classes, fields and methods.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type a, Type b) { m_Type0 = a; m_Type1 = b; }
        public RequireComponent(Type a, Type b, Type c) { m_Type0 = a; m_Type1 = b; m_Type2 = c; }
    }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public int order { get; }
        public DefaultExecutionOrder(int order) { this.order = order; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class SerializeField : Attribute { }
    public class PropertyAttribute : Attribute { }
    public sealed class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame here lasts exactly 1/60 s and there is no time scale, so the scaled and
        /// unscaled deltas are equal. Unity measures real frame time and scales deltaTime by
        /// Time.timeScale.
        /// </summary>
        public static float deltaTime => EngineLoop.DeltaTime;
        public static float unscaledDeltaTime => EngineLoop.DeltaTime;
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount => EngineLoop.frameCount;
    }

    public static class Debug
    {
        /// <summary>
        /// Log, LogError and LogException all write the same plain line to standard error in this
        /// stub, whereas Unity keeps them apart by log type.
        /// </summary>
        static void Write(object message) => Console.Error.WriteLine(message?.ToString() ?? "Null");
        public static void Log(object message) => Write(message);
        public static void LogError(object message) => Write(message);
        public static void LogException(Exception exception) => LogError(exception);
        public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args));
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public static string version { get; set; } = "1.0";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static bool isQuitting { get; set; }
        public static string lastOpenedURL { get; set; }
        public static event Action quitting;

        public static void Quit()
        {
            // Here Quit only sets the flag and raises quitting at once, and the frame loop keeps
            // going, unlike Unity, whose player shuts down.
            isQuitting = true;
            quitting?.Invoke();
        }

        public static void OpenURL(string url)
        {
            // No browser is opened here: the URL is only printed and kept in lastOpenedURL, unlike
            // Unity, which opens it.
            Console.WriteLine("OpenURL " + url);
            lastOpenedURL = url;
        }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 1920×1080 that the host may set, unlike Unity, where Screen.width
        /// and Screen.height are read-only and follow the real display.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Settable here and Desktop by default, unlike Unity, where deviceType is read-only and
        /// reports the actual device.
        /// </summary>
        public static DeviceType deviceType { get; set; } = DeviceType.Desktop;
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.Unknown;
        /// <summary>
        /// Touches come from this list, which the host fills and Reset clears, unlike Unity, where
        /// Input.touches is a read-only array of the device's touches for the frame.
        /// </summary>
        public static List<Touch> touches = new List<Touch>();
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int minInclusive, int maxExclusive) => minInclusive >= maxExclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
        /// <summary>
        /// NextDouble never reaches 1, so maxInclusive itself is never returned here, unlike
        /// Unity's float Random.Range, whose maximum is inclusive.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
        public static float value => (float)rng.NextDouble();
    }
}
