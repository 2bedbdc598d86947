// Stand-in for Unity's scene internals (life cycle calls, Instantiate, Destroy, SendMessage, coroutines): not the engine, only what the game's scripts need.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
#pragma warning disable SYSLIB0050 // the serializer flags are read the way Unity reads them

namespace UnityEngine
{
    internal static partial class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();   // scene objects and assets
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), List<MethodInfo>> methods = new Dictionary<(Type, string), List<MethodInfo>>();

        // Methods of that name with at most one parameter, declared in the class or a base class below MonoBehaviour.
        static List<MethodInfo> Methods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out List<MethodInfo> found)) return found;
            found = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(All))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !found.Exists(f => f.GetBaseDefinition() == m.GetBaseDefinition())) found.Add(m);
            return methods[(type, name)] = found;
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogError("Exception in " + mb.GetType().Name + "." + m.Name + ": " + e.InnerException); }
            catch (ArgumentException e) { Debug.LogError(mb.GetType().Name + "." + m.Name + ": " + e.Message); }
            return null;
        }

        // A life cycle method (no parameter); exceptions are logged and the frame goes on, as in Unity.
        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Methods(mb.GetType(), name).Find(x => x.GetParameters().Length == 0);
            return m == null ? null : Invoke(mb, m, null);
        }

        internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in go.comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                List<MethodInfo> ms = Methods(mb.GetType(), name);
                if (ms.Count == 0) continue;
                MethodInfo m = ms.Find(x => x.GetParameters().Length == (value != null ? 1 : 0)) ?? ms[0];
                found = true;
                Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- life cycle ----

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awake) { mb.awake = true; Call(mb, "Awake"); }
            if (!mb.destroyed && mb.en && !mb.live && mb.go.Live) { mb.live = true; Call(mb, "OnEnable"); }
        }

        internal static void Changed(GameObject go, bool was)
        {
            bool now = go.Live;
            if (!was && now) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && go.Live) Wake(mb);
            foreach (Transform k in go.transform.kids.ToArray())
                if (k.go.Live) Activate(k.go);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.comps.ToArray())
                if (c is MonoBehaviour mb) Disable(mb);
            foreach (Transform k in go.transform.kids.ToArray()) Deactivate(k.go);
        }

        static void Disable(MonoBehaviour mb)
        {
            StopRoutines(mb);
            if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.en) { if (mb.awake) Wake(mb); }
            else if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
        }

        // What Unity's serializer does for a new component: null public fields of [Serializable] plain classes get an instance.
        internal static void SerializerInit(Component c)
        {
            // Only public fields are filled here, unlike Unity's serializer, which also fills
            // private fields marked [SerializeField].
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (!f.IsNotSerialized && f.GetValue(c) == null && PlainSerializable(f.FieldType) && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
        }

        static bool PlainSerializable(Type t) =>
            t.IsClass && !t.IsArray && !t.IsAbstract && t != typeof(string) && (t.Attributes & TypeAttributes.Serializable) != 0
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");

        // ---- destroy ----

        internal static void DestroyLater(Object obj, float t)
        {
            if ((object)obj != null) doomed.Add((obj, t <= 0f ? float.MinValue : Time.time + t));
        }

        static void RunDestroys()
        {
            float now = Time.time + 1e-5f;
            List<(Object obj, float due)> due = doomed.FindAll(d => d.due <= now);
            doomed.RemoveAll(d => d.due <= now);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go) Kill(go);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c) { KillComponent(c); c.go.comps.Remove(c); }
            else obj.destroyed = true;
        }

        static void KillComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Disable(mb);
                if (mb.awake) Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed || go.dying) return;
            go.dying = true;
            foreach (Component c in go.comps.ToArray()) if (!(c is Transform)) KillComponent(c);
            foreach (Transform k in go.transform.kids.ToArray()) Kill(k.go);
            Transform t = go.transform;
            t.par?.kids.Remove(t);
            t.par = null;
            t.destroyed = go.destroyed = true;
            objects.Remove(go);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, null, map);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<object, object> kv in map)
                if (kv.Key is Component sc) CopyFields(sc, (Component)kv.Value, map);
            if (placed) { root.transform.lp = position; root.transform.lr = rotation; }
            if (root.Live) Activate(root);
            return original is Component oc ? (Object)map[oc] : root;
        }

        static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(s.name) { tag = s.tag, layer = s.layer, activeSelfField = s.activeSelfField };
            if (s.transform is RectTransform) g.UseRect();
            Transform t = g.transform;
            t.par = parent;
            parent?.kids.Add(t);
            map[s] = g;
            map[s.transform] = t;
            foreach (Component c in s.comps)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (Transform k in s.transform.kids) CopyTree(k.go, t, map);
            return g;
        }

        static void CopyFields(Component s, Component d, Dictionary<object, object> map)
        {
            if (s is Transform st)
            {
                Transform dt = (Transform)d;
                dt.lp = st.lp; dt.lr = st.lr; dt.ls = st.ls;
                if (st is RectTransform sr && dt is RectTransform dr)
                {
                    dr.anchoredPosition = sr.anchoredPosition; dr.offsetMin = sr.offsetMin; dr.offsetMax = sr.offsetMax;
                }
                return;
            }
            if (s is Behaviour sb) ((Behaviour)d).en = sb.en;
            // Every declared field is copied, private and [NonSerialized] ones included, unlike
            // Unity's Instantiate, which copies only serialized fields and leaves the others at
            // their initial values.
            for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All))
                    if (CopyValue(f.GetValue(s), map, out object v)) f.SetValue(d, v);
        }

        // False: a value Unity would not serialize (dictionaries, events...): the copy keeps its own.
        static bool CopyValue(object v, Dictionary<object, object> map, out object r)
        {
            r = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { if (map.TryGetValue(o, out object m)) r = m; return true; }
            Type t = v.GetType();
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { CopyValue(a.GetValue(i), map, out object e); n.SetValue(e, i); }
                r = n;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) { CopyValue(x, map, out object e); n.Add(e); }
                r = n;
                return true;
            }
            // MemberwiseClone is shallow, so lists or arrays held inside the copied object stay
            // shared with the original, unlike Unity's serializer, which copies nested serialized
            // data deeply.
            if (PlainSerializable(t)) { r = Shallow.Invoke(v, null); return true; }
            return false;
        }
        static readonly MethodInfo Shallow = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // ---- coroutines ----

        internal sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public bool done, endOfFrame;
            public int frame;
            public float until;
        }

        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator body)
        {
            if (body == null) return null;
            if (!mb.go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = mb, body = body };
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        internal static void StopRoutines(MonoBehaviour mb)
        {
            foreach (Routine r in routines) if (ReferenceEquals(r.owner, mb)) r.done = true;
        }

        static void Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) { r.done = true; return; }
            }
            catch (Exception e)
            {
                Debug.LogError("Exception in coroutine of " + r.owner.GetType().Name + ": " + e);
                r.done = true;
                return;
            }
            object y = r.body.Current;
            r.frame = Time.frameCount;
            r.endOfFrame = y is WaitForEndOfFrame;
            // Any other yielded value, such as a nested IEnumerator or a Coroutine, only waits one
            // frame here, unlike Unity, which waits until that inner routine has finished.
            r.until = y is WaitForSeconds w ? Time.time + w.seconds : float.MinValue;
        }

        // yield null: next frame; WaitForSeconds: game time; WaitForEndOfFrame: in the end-of-frame pass.
        static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.done || r.owner.destroyed) { r.done = true; continue; }
                if (r.endOfFrame != endOfFrame) continue;
                if (!endOfFrame && (Time.frameCount <= r.frame || Time.time < r.until - 1e-5f)) continue;
                Advance(r);
            }
            routines.RemoveAll(r => r.done);
        }
    }
}
