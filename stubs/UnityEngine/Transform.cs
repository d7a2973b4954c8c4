// Stand-in for the Unity engine's Transform (UnityEngine): position, rotation and scale in a parent
// hierarchy, and the scene list that activation, cloning and destroying walk. Own code written from the
// project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (_parent != null) _parent.children.Remove(this);
            _parent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p != null ? p.lossyScale : Vector3.one;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Scene.ActivationChanged(gameObject, was);
        }

        private static float Div(float a, float b) { return b == 0f ? a : a / b; }

        internal void AttachRaw(Transform p) { _parent = p; p.children.Add(this); }
        internal void DetachRaw() { if (_parent != null) _parent.children.Remove(this); _parent = null; }

        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount { get { return children.Count; } }
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here; Unity throws a
        /// UnityException.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        // A direct child by name, or a path "a/b" below this transform.
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string n) { return Find(n); }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var m = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return _parent == null ? m : _parent.localToWorldMatrix * m;
            }
        }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
            set { localPosition = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Each component is multiplied by the matching parent scale, and rotation is ignored;
        /// Unity derives lossyScale from the world matrix, so under a rotated, non-uniformly scaled
        /// parent the two differ, and so does the scale that SetParent keeps.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                var s = localScale;
                for (var t = _parent; t != null; t = t._parent)
                    s = new Vector3(s.x * t.localScale.x, s.y * t.localScale.y, s.z * t.localScale.z);
                return s;
            }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
        public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
    }

    // The live scene: its objects, activation, clones and pending destroys.
    internal static class Scene
    {
        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly HashSet<GameObject> Set = new HashSet<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> Pending = new List<KeyValuePair<Object, float>>();

        internal static IEnumerable<GameObject> All { get { return Objects.Where(g => !g.destroyed).ToList(); } }
        internal static IEnumerable<T> Components<T>()
        {
            return All.SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>().ToList();
        }
        internal static bool Contains(GameObject go) { return Set.Contains(go); }
        internal static void Add(GameObject go) { if (Set.Add(go)) Objects.Add(go); }
        private static void Remove(GameObject go) { if (Set.Remove(go)) Objects.Remove(go); }

        // A prefab made in code: kept out of the scene until it is instantiated.
        internal static void MakePrefab(GameObject go)
        {
            bool was = go.activeInHierarchy;
            foreach (var g in Hierarchy(go)) { g.isPrefab = true; Remove(g); }
            if (was) Deactivate(go, true);
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToList())
                foreach (var g in Hierarchy(c.gameObject)) yield return g;
        }

        // Awake (once) then OnEnable, as when a component joins an active object.
        internal static void Activate(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken) { c.awoken = true; Messages.Call(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Messages.Call(c, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) Activate(go, true); else Deactivate(go, true);
        }

        private static void Activate(GameObject g, bool root)
        {
            if (!root && !g.active) return;
            foreach (var c in g.components.ToList()) Activate(c);
            foreach (var t in g.transform.children.ToList()) Activate(t.gameObject, false);
        }

        private static void Deactivate(GameObject g, bool root)
        {
            if (!root && !g.active) return;
            foreach (var c in g.components.ToList())
            {
                if (c is Behaviour b && b.enabled && c.awoken && !c.destroyed) Messages.Call(c, "OnDisable");
                if (c is MonoBehaviour mb) { foreach (var co in mb.coroutines) co.done = true; mb.coroutines.Clear(); }
            }
            foreach (var t in g.transform.children.ToList()) Deactivate(t.gameObject, false);
        }

        internal static void ScheduleDestroy(Object obj, float due) { Pending.Add(new KeyValuePair<Object, float>(obj, due)); }

        internal static void ProcessDestroys()
        {
            var due = Pending.Where(p => p.Value <= Time.time + 1e-5f).ToList();
            foreach (var p in due) { Pending.Remove(p); if (p.Key) DestroyNow(p.Key); }
        }

        /// <summary>
        /// A Transform passed here is only marked destroyed, with no error and its object left in
        /// place; Unity refuses to destroy a Transform and logs an error instead.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go, true);
                var all = Hierarchy(go).ToList();
                foreach (var g in all)
                    foreach (var c in g.components.ToList())
                        if (c.awoken) Messages.Call(c, "OnDestroy");
                go.transform.DetachRaw();
                foreach (var g in all)
                {
                    foreach (var c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    Remove(g);
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.enabled && c.awoken && c.gameObject.activeInHierarchy) Messages.Call(c, "OnDisable");
                if (c is MonoBehaviour mb) foreach (var co in mb.coroutines) co.done = true;
                if (c.awoken) Messages.Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // Clears the scene at once, with OnDisable and OnDestroy as when a scene unloads.
        internal static void Clear()
        {
            foreach (var g in Objects.Where(g => g.transform.parent == null && !g.destroyed).ToList()) DestroyNow(g);
            Objects.Clear();
            Set.Clear();
            Pending.Clear();
        }

        // Instantiate of a GameObject: a copy of its hierarchy, references inside it pointing at the copy.
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component src && !(src is Transform))
                    CopyFields(src, pair.Value, map, src.GetType().Assembly != typeof(Scene).Assembly);
            if (parent != null) copy.transform.AttachRaw(parent);
            if (copy.activeInHierarchy) Activate(copy, true);
            return copy;
        }

        private static GameObject CloneTree(GameObject g, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name) { tag = g.tag, layer = g.layer };
            copy.active = g.active;
            copy.hideFlags = g.hideFlags;
            map[g] = copy;
            map[g.transform] = copy.transform;
            copy.transform.localPosition = g.transform.localPosition;
            copy.transform.localRotation = g.transform.localRotation;
            copy.transform.localScale = g.transform.localScale;
            foreach (var c in g.components)
            {
                if (c is Transform || c.destroyed) continue;
                // Scripts start fresh and take their serialized fields; built-in components copy their state.
                var cc = c.GetType().Assembly == typeof(Scene).Assembly ? (Component)c.CloneObject() : (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                cc.awoken = false;
                if (cc is Behaviour b) b.started = false;
                if (cc is MonoBehaviour mb) { mb.coroutines = new List<Coroutine>(); mb.invokes = new List<KeyValuePair<float, string>>(); }
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var t in g.transform.children)
                CloneTree(t.gameObject, map).transform.AttachRaw(copy.transform);
            return copy;
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool serializedOnly)
        {
            for (var t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(Behaviour) || t == typeof(MonoBehaviour)) break;
                    if (serializedOnly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (serializedOnly && (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, serializedOnly));
                }
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map, bool deep)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, deep), i);
                return na;
            }
            var vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, deep));
                return nl;
            }
            if (deep && vt.IsClass && (vt.Attributes & TypeAttributes.Serializable) != 0 && vt != typeof(string)
                && vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                && !typeof(Delegate).IsAssignableFrom(vt) && !vt.IsGenericType)
            {
                var n = Activator.CreateInstance(vt, true);
                CopyFields(v, n, map, true);
                return n;
            }
            return v;
        }
    }
}
