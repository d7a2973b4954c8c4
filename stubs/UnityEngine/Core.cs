// Stand-in for the Unity engine's scene objects (UnityEngine): Object with Unity's null rule, GameObject,
// Component, Behaviour, MonoBehaviour with its messages, coroutines and Invoke, ScriptableObject, and the
// serializer's filling of fields. Own code written from the project's callers; it draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Models the engine's scene objects in memory, with no rendering. Every Object gets a
    /// sequential id, used as its hash, and a destroyed flag that makes it equal null. A GameObject
    /// starts with its own Transform, registers itself with Scene, and adds components by
    /// reflection: null serialized fields are filled first, then the engine awake hook runs, then
    /// Scene activates the component if the object is active. Messages finds methods by name,
    /// walking base classes and caching each lookup including misses, and runs any IEnumerator a
    /// MonoBehaviour method returns as a coroutine. A Coroutine keeps a stack of iterators so a
    /// yielded IEnumerator runs nested, and Ready reports whether its recorded wait is over before
    /// the frame loop calls Advance.
    /// </summary>
    public class Object
    {
        private static int _nextId;
        private int _id = ++_nextId;
        private string _name = "";
        internal bool destroyed;

        // A component's name is its object's name.
        public string name
        {
            get { return this is Component c && c.go != null ? c.go.name : _name; }
            set { if (this is Component c && c.go != null) c.go.name = value; else _name = value ?? ""; }
        }
        public HideFlags hideFlags { get; set; }

        // Unity's null rule: a destroyed object equals null and converts to false.
        private static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool la = IsAlive(a), lb = IsAlive(b);
            if (!la || !lb) return la == lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return IsAlive(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !IsAlive(this); }
        public override int GetHashCode() { return _id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // A plain copy of a non-scene object (materials, meshes, assets).
        protected internal virtual Object CloneObject()
        {
            var copy = (Object)MemberwiseClone();
            copy._id = ++_nextId;
            copy.destroyed = false;
            return copy;
        }

        /// <summary>
        /// A null original fails here with a NullReferenceException from CloneObject, unlike Unity,
        /// which throws an ArgumentException saying the object to instantiate is null.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return Scene.Clone(go, null);
            if (original is Component c) return Scene.Clone(c.gameObject, null).GetComponent(c.GetType());
            var copy = original.CloneObject();
            copy.name = original.name + "(Clone)";
            return copy;
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = Instantiate(original);
            var t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            if (obj is GameObject || obj is Component) Scene.ScheduleDestroy(obj, Time.time + t);
            else obj.destroyed = true;
        }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyImmediate(Object obj) { if (obj) Scene.DestroyNow(obj); }
        /// <summary>
        /// The target is ignored and nothing is kept, unlike Unity, which moves a root object out
        /// of the loaded scene so it survives later scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            return Scene.All.Where(g => g.activeInHierarchy)
                .SelectMany(g => type == typeof(GameObject) ? new Object[] { g }
                    : g.components.Where(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)).Cast<Object>())
                .ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.FillNulls(so);
            Messages.Call(so, "Awake");
            Messages.Call(so, "OnEnable");
            return so;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isPrefab;
        private Transform _transform;

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, where setting a tag not
        /// defined in the tag manager throws.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is accepted as a layer here, unlike Unity, which refuses a layer outside 0 to 31
        /// with an error.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = new Transform();
            _transform.gameObject = this;
            this.components.Add(_transform);
            Scene.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed || isPrefab) return false;
                var p = _transform.parent;
                return p == null ? Scene.Contains(this) : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Scene.ActivationChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            // An abstract component type is refused with an error, and nothing is added.
            if (type.IsAbstract) { Debug.LogError("Cannot add component of abstract type " + type.Name); return null; }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Serialization.FillNulls(c);
            components.Add(c);
            c.EngineAwake();
            if (activeInHierarchy) Scene.Activate(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Scene.Hierarchy(this).Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool found = Messages.Send(this, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (var g in Scene.Hierarchy(this).Where(g => g.activeInHierarchy).ToList())
                found |= Messages.Send(g, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        // Active objects only, by name or by a "parent/child" path.
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split('/');
                foreach (var root in Scene.All.Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
                {
                    var t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (parts.Length == 1) return root;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Scene.All.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;

        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform { get { return go.transform; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }

        // Engine hooks for built-in components.
        internal virtual void EngineAwake() { }
        internal virtual void EngineFixedStep(float dt) { }
        internal virtual void EngineFrame(float dt) { }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool started;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!destroyed && go != null && go.activeInHierarchy && awoken)
                    Messages.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && !destroyed && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(routine);
            coroutines.Add(co);
            co.Advance();
            return co;
        }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Messages.Find(GetType(), methodName, value != null ? 1 : 0) ?? Messages.Find(GetType(), methodName, 1 - (value != null ? 1 : 0));
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var args = m.GetParameters().Length == 1 ? new[] { value } : new object[0];
            return StartCoroutine((IEnumerator)m.Invoke(this, args));
        }

        public void Invoke(string methodName, float time) { invokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName)); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // A running coroutine: an iterator stepped by the frame loop.
    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool done;
        internal bool atEndOfFrame;
        private float _resumeAt = -1f;
        private Func<bool> _waitFor;

        internal Coroutine(IEnumerator routine) { _stack.Push(routine); }

        internal bool Ready(bool endOfFrame)
        {
            if (done || atEndOfFrame != endOfFrame) return false;
            if (_resumeAt >= 0 && Time.time < _resumeAt) return false;
            if (_waitFor != null && !_waitFor()) return false;
            return true;
        }

        // Runs the iterator up to its next yield and records what it waits for.
        internal void Advance()
        {
            _resumeAt = -1f; _waitFor = null; atEndOfFrame = false;
            while (_stack.Count > 0)
            {
                var it = _stack.Peek();
                bool more;
                try { more = it.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more) { _stack.Pop(); continue; }
                var y = it.Current;
                if (y is IEnumerator nested) { _stack.Push(nested); continue; }
                if (y is WaitForSeconds w) _resumeAt = Time.time + w.seconds;
                else if (y is WaitForEndOfFrame) atEndOfFrame = true;
                else if (y is Coroutine c) _waitFor = () => c.done;
                else if (y is AsyncOperation op) _waitFor = () => op.isDone;
                return;
            }
            done = true;
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    // Finds and calls script methods by name, private and inherited ones included, as the engine does.
    internal static class Messages
    {
        private static readonly Dictionary<string, MethodInfo> Cache = new Dictionary<string, MethodInfo>();
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            if (Cache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(Flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
            Cache[key] = m;
            return m;
        }

        // Calls a no-argument message; returns whether the target had it.
        internal static bool Call(object target, string name)
        {
            var m = Find(target.GetType(), name, 0);
            if (m == null) return false;
            Invoke(target, m, new object[0]);
            return true;
        }

        internal static void Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                var r = m.Invoke(target, args);
                if (r is IEnumerator it && target is MonoBehaviour mb) mb.StartCoroutine(it);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // SendMessage to every script on the object; returns whether any had the method.
        internal static bool Send(GameObject go, string name, object value)
        {
            bool found = false;
            foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (c.destroyed) continue;
                var m = Find(c.GetType(), name, 1);
                if (m != null && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value) || IsConvertible(m, value)))
                {
                    found = true;
                    Invoke(c, m, new[] { Convert(m.GetParameters()[0].ParameterType, value) });
                    continue;
                }
                m = Find(c.GetType(), name, 0);
                if (m != null) { found = true; Invoke(c, m, new object[0]); }
            }
            return found;
        }

        private static bool IsConvertible(MethodInfo m, object value)
        {
            var t = m.GetParameters()[0].ParameterType;
            return t.IsPrimitive && value is IConvertible;
        }

        private static object Convert(Type t, object value)
        {
            if (value == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(value)) return value;
            return System.Convert.ChangeType(value, t);
        }
    }

    // The fill Unity's serializer does: null serialized fields get new values before Awake.
    internal static class Serialization
    {
        internal static void FillNulls(object target) { Fill(target, 0); }

        private static void Fill(object target, int depth)
        {
            if (target == null || depth > 7) return;
            for (var t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    var ft = f.FieldType;
                    var value = f.GetValue(target);
                    if (value == null)
                    {
                        value = NewValue(ft);
                        if (value == null) continue;
                        f.SetValue(target, value);
                    }
                    if (IsSerializableClass(ft)) Fill(value, depth + 1);
                }
            }
        }

        private static object NewValue(Type ft)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (ft == typeof(AnimationCurve) || typeof(UnityEngine.Events.UnityEvent).IsAssignableFrom(ft) || IsSerializableClass(ft))
                return Activator.CreateInstance(ft, true);
            return null;
        }

        private static bool IsSerializableClass(Type ft)
        {
            return ft.IsClass && !ft.IsAbstract && !ft.IsGenericType && !typeof(Object).IsAssignableFrom(ft) && ft != typeof(string)
                && !typeof(Delegate).IsAssignableFrom(ft) && (ft.Attributes & TypeAttributes.Serializable) != 0 && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }
    }
}
