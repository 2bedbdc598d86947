// Stand-in for Unity's object model (Object, GameObject, Component, MonoBehaviour, Transform, coroutines): not the engine, only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string mName = "";
        internal bool destroyed;

        public virtual string name { get => mName; set => mName = value; }

        // A destroyed object equals null, as in Unity.
        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) { bool na = Dead(a), nb = Dead(b); return na || nb ? na && nb : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => Dead(this) ? "null" : name + " (" + GetType().FullName + ")";
        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public static Object Instantiate(Object original) => World.Clone(original, false, Vector3.zero, Quaternion.identity);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => World.Clone(original, true, position, rotation);
        public static void Destroy(Object obj, float t = 0f) => World.DestroyLater(obj, t);
        public static void DestroyImmediate(Object obj) => World.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // A child's root is marked here, while Unity accepts only a root object or a component
            // on one and warns for a child.
            if (go) go.transform.root.gameObject.keep = true;
        }

        // Active objects in the scene only: no prefabs, no destroyed or inactive ones.
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject g in World.objects.ToArray())
            {
                if (!g.Live) continue;
                if (type.IsInstanceOfType(g)) return g;
                Component c = g.GetComponent(type);
                if (c) return c;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelfField = true, asset, keep, dying;
        /// <summary>
        /// Any string is taken as a tag here, with no list of defined tags, while Unity throws when
        /// a tag that isn't defined is set.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(new Transform());
            World.objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)comps[0];
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.par is null || transform.par.gameObject.activeInHierarchy);
        internal bool InScene { get { GameObject r = transform.root.gameObject; return !r.asset && !destroyed; } }
        internal bool Live => !destroyed && activeInHierarchy && InScene;

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = Live;
            activeSelfField = value;
            World.Changed(this, was);
        }

        internal void Attach(Component c) { c.go = this; comps.Add(c); }

        // Swaps the plain Transform for a RectTransform, keeping place, parent and children.
        internal void UseRect()
        {
            Transform old = transform;
            RectTransform r = new RectTransform { lp = old.lp, lr = old.lr, ls = old.ls, par = old.par, go = this };
            if (old.par is not null) old.par.kids[old.par.kids.IndexOf(old)] = r;
            foreach (Transform k in old.kids) { k.par = r; r.kids.Add(k); }
            comps[0] = r;
            old.destroyed = true;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform)) { if (!(transform is RectTransform)) UseRect(); return transform; }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in rc.types)
                    if (r != null && GetComponent(r) == null) AddComponent(r);
            Component c = (Component)Activator.CreateInstance(type, true);
            World.SerializerInit(c);
            Attach(c);
            if (Live && c is MonoBehaviour mb) World.Wake(mb);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> found, bool all)
        {
            if (!all && !g.activeInHierarchy) return;
            foreach (Component c in g.comps) if (c is T t && !c.destroyed) found.Add(t);
            foreach (Transform k in g.transform.kids) Collect(k.gameObject, found, all);
        }

        public bool CompareTag(string t) => tag == t;
        public void SendMessage(string methodName, SendMessageOptions options) => World.Send(this, methodName, null, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => World.Send(this, methodName, value, options);
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.CompareTag(t);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        public bool enabled
        {
            get => en;
            set { if (en == value) return; en = value; if (this is MonoBehaviour mb) World.EnabledChanged(mb); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // awake: Awake ran; live: OnEnable ran and no OnDisable since; started: Start ran.
        internal bool awake, live, started;
        public Coroutine StartCoroutine(IEnumerator routine) => World.StartRoutine(this, routine);
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { internal Coroutine() { } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform par;
        internal readonly List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 position { get => par is null ? lp : par.TransformPoint(lp); set => lp = par is null ? value : par.InverseTransformPoint(value); }
        public Quaternion rotation { get => par is null ? lr : par.rotation * lr; set => lr = par is null ? value : Quaternion.Inverse(par.rotation) * value; }
        /// <summary>
        /// Scales are multiplied axis by axis, ignoring the parent's rotation, while Unity's
        /// lossyScale takes that rotation into account.
        /// </summary>
        public Vector3 lossyScale => par is null ? ls : Vector3.Scale(par.lossyScale, ls);
        public Transform parent { get => par; set => SetParent(value, true); }
        public Transform root => par is null ? this : par.root;
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p is not null && p.destroyed) p = null;
            bool was = go.Live;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            par?.kids.Remove(this);
            par = p;
            p?.kids.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            World.Changed(go, was);
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 r = lp + lr * Vector3.Scale(ls, p);
            return par is null ? r : par.TransformPoint(r);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = par is null ? p : par.InverseTransformPoint(p);
            Vector3 d = Quaternion.Inverse(lr) * (l - lp);
            return new Vector3(Div(d.x, ls.x), Div(d.y, ls.y), Div(d.z, ls.z));
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These three are independent fields that move nothing, while in Unity they are linked:
        /// changing anchoredPosition shifts offsetMin and offsetMax, and the rectangle moves with
        /// them.
        /// </summary>
        public Vector2 anchoredPosition, offsetMin, offsetMax;
    }
}
