// Stand-in for the Unity engine (UnityEngine): the host API, frame loop, lifecycle, cloning, invokes and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // Set by the physics module; runs once a frame after the Updates with the scaled frame time.
        internal static Action<float> physicsStep;

        internal static readonly List<GameObject> objects = new List<GameObject>();       // not destroyed, prefab assets too
        internal static readonly List<Component> components = new List<Component>();      // not destroyed, creation order, no transforms
        internal static readonly List<(Object obj, float time)> pendingDestroys = new List<(Object, float)>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static Scene activeScene = new Scene("", -1);
        static bool building, inFrame;
        const float Eps = 1e-4f;   // due times compare with this slack, so 1/60 s steps don't miss by rounding
        static int pendingLoad = -1, lastOrder;

        internal class Invocation { public MonoBehaviour target; public string method; public float time, rate; }

        // ---- host API ----
        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
        public static GameObject CreatePrefab(string name) => new GameObject(name) { isPrefab = true };
        public static void SetLayerName(int layer, string name) => LayerMask.names[layer] = name;
        public static void PressKey(KeyCode key) => Input.Press(key);
        public static void Tap() => Input.Press(KeyCode.Mouse0);

        public static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; g.transform.destroyed = true; }
            foreach (var c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); pendingDestroys.Clear(); invokes.Clear(); coroutines.Clear(); scenes.Clear();
            activeScene = new Scene("", -1);
            building = inFrame = false;
            pendingLoad = -1;
            Time.Reset();
            Input.Reset();
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds * 60 - 1e-3); n > 0; n--) Step();
        }

        public static void Step(float dt = 1f / 60f)
        {
            inFrame = true;
            Time.Advance(dt);
            Input.NextFrame();
            var snapshot = components.ToArray();
            foreach (var c in snapshot) if (c.on && !c.started) Start(c);
            foreach (var c in snapshot)
            {
                if (c.on && !c.started) Start(c);
                if (c.on) Call(c, "Update");
            }
            // Physics runs exactly once a frame, after every Update and with the frame's scaled
            // delta time, unlike Unity, which runs FixedUpdate and the physics simulation on a
            // fixed time step before Update, zero, one or several times a frame.
            physicsStep?.Invoke(Time.deltaTime);
            foreach (var i in invokes.ToArray())
            {
                if (i.time > Time.time + Eps || !invokes.Contains(i)) continue;
                if (i.rate > 0) i.time += i.rate; else invokes.Remove(i);
                Call(i.target, i.method);
            }
            foreach (var co in coroutines.ToArray())
                if (!co.done && Ready(co)) Resume(co);
            foreach (var c in snapshot) if (c.on && c.started) Call(c, "LateUpdate");
            for (int k; (k = pendingDestroys.FindIndex(p => p.time <= Time.time + Eps)) >= 0;)
            {
                var o = pendingDestroys[k].obj;
                pendingDestroys.RemoveAt(k);
                DestroyNow(o);
            }
            inFrame = false;
            if (pendingLoad >= 0) { int s = pendingLoad; pendingLoad = -1; DoLoad(s); }
        }

        static void Start(Component c)
        {
            c.started = true;
            if (Call(c, "Start") is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
        }

        // ---- scenes ----
        internal static void LoadScene(int index)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene with build index " + index + " couldn't be loaded"); return; }
            if (inFrame) pendingLoad = index; else DoLoad(index);
        }
        static void DoLoad(int index)
        {
            foreach (var g in objects.ToArray())
                if (g && g.transform.parentT == null && !g.isPrefab && !g.keep) DestroyNow(g);
            activeScene = new Scene(scenes[index].name, index);
            Time.levelLoadTime = Time.time;
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            // As a scene file's objects all exist before scripts wake: Awake/OnEnable after the build, creation order.
            foreach (var c in components.ToArray()) Refresh(c);
        }

        // ---- lifecycle ----
        internal static void Attach(Component c, GameObject g)
        {
            c.gameObject = g;
            c.order = ++lastOrder;
            g.comps.Add(c);
            components.Add(c);
        }

        // Brings a component's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
        internal static void Refresh(Component c)
        {
            if (building || !c || c.gameObject.IsAsset) return;
            bool active = c.gameObject.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
                if (!c) return;
                active = c.gameObject.activeInHierarchy;
            }
            bool want = active && c.Enabled;
            if (want && !c.on) { c.on = true; Call(c, "OnEnable"); }
            else if (!want && c.on) { c.on = false; Call(c, "OnDisable"); }
            if (!active) StopCoroutines(co => co.owner == c);
        }
        internal static void RefreshTree(GameObject g)
        {
            if (building) return;
            foreach (var c in Subtree(g).OrderBy(c => c.order).ToArray()) Refresh(c);
        }
        static IEnumerable<Component> Subtree(GameObject g) =>
            g.comps.Where(c => !(c is Transform)).Concat(g.transform.children.ToArray().SelectMany(t => Subtree(t.gameObject)));
        static IEnumerable<GameObject> Objects(GameObject g) =>
            new[] { g }.Concat(g.transform.children.ToArray().SelectMany(t => Objects(t.gameObject)));

        internal static IEnumerable<Object> Live()
        {
            foreach (var g in objects.ToArray())
                if (!g.IsAsset && g.activeInHierarchy)
                {
                    yield return g;
                    foreach (var c in g.comps) yield return c;
                }
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                var list = Subtree(g).OrderBy(c => c.order).ToArray();
                foreach (var c in list) if (c.on) { c.on = false; Call(c, "OnDisable"); }
                foreach (var c in list) if (c.awoken) Call(c, "OnDestroy");
                g.transform.parentT?.children.Remove(g.transform);
                foreach (var x in Objects(g).ToArray()) { objects.Remove(x); x.destroyed = x.transform.destroyed = true; }
                foreach (var c in list) Kill(c);
            }
            else if (o is Component c && !(o is Transform))
            {
                if (c.on) { c.on = false; Call(c, "OnDisable"); }
                if (c.awoken) Call(c, "OnDestroy");
                c.gameObject.comps.Remove(c);
                Kill(c);
            }
            else if (!(o is Transform)) o.destroyed = true;
        }
        static void Kill(Component c)
        {
            components.Remove(c);   // before marking it: destroyed objects all equal null
            c.destroyed = true;
            c.on = false;
            invokes.RemoveAll(i => i.target == (object)c);
            StopCoroutines(co => co.owner == (object)c);
        }

        // ---- reflection calls ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // A method of the type or its bases, public or private, with no parameters (args = 0) or one (args = 1).
        static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(AnyInstance).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }
        internal static object Call(Object target, string name)
        {
            var m = Method(target.GetType(), name, 0);
            return m == null ? null : Invoke(m, target, null);
        }
        internal static bool CallMessage(Object target, string name, object value)
        {
            var m = Method(target.GetType(), name, 1);
            if (m != null && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
            {
                Invoke(m, target, new[] { value });
                return true;
            }
            if ((m = Method(target.GetType(), name, 0)) == null) return false;
            Invoke(m, target, null);
            return true;
        }
        // As the engine does, an exception in a script is logged and the frame goes on.
        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }
        internal static void LogException(Exception e)
        {
            string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Console.Out.WriteLine(e.GetType().Name + ": " + e.Message + (at != null ? " (" + at + ")" : ""));
        }

        // ---- coroutines ----
        internal static void Resume(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (co.done) return;
            if (!more)
            {
                co.done = true;
                coroutines.Remove(co);
                foreach (var p in coroutines.Where(p => p.wait == co && p.frame < Time.frameCount).ToArray()) Resume(p);
                return;
            }
            object y = co.routine.Current;
            if (y is IEnumerator nested) y = co.owner.StartCoroutine(nested);
            co.wait = y;
            co.until = y is WaitForSeconds w ? Time.time + w.seconds : 0;
            co.frame = Time.frameCount;
        }
        static bool Ready(Coroutine co)
        {
            if (co.frame >= Time.frameCount) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time + Eps >= co.until;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine n: return n.done;
                default: return true;
            }
        }
        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var co in coroutines.Where(c => which(c)).ToArray()) { co.done = true; coroutines.Remove(co); }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!(original is GameObject) && !(original is Component)) return original.CloneRaw();
            var src = (original as GameObject) ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            var root = CloneTree(src, null, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            root.name = src.name + "(Clone)";
            var t = root.transform;
            if (parent == null || worldStays)
            {
                t.localPosition = src.transform.position;
                t.localRotation = src.transform.rotation;
                t.localScale = src.transform.lossyScale;
            }
            if (parent != null) t.SetParentRaw(parent, worldStays);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            RefreshTree(root);
            return map[original];
        }
        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, self = src.self };
            var t = g.transform;
            map[src] = g;
            map[src.transform] = t;
            t.parentT = parent;
            parent?.children.Add(t);
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(n, g);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var ch in src.transform.children) CloneTree(ch.gameObject, t, map, pairs);
            return g;
        }
        // Copies fields as the engine's serialization would: for scripts the public and [SerializeField] ones,
        // for engine and plug-in types all but [NonSerialized]; references into the clone point at the copies.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                string ns = t.Namespace ?? "";
                bool engine = ns.StartsWith("UnityEngine") || ns.StartsWith("DG");
                foreach (var f in t.GetFields(AnyInstance))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !(f.IsPublic && !f.IsInitOnly) && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
        }
        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a when a.Rank == 1:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(CopyValue(x, map));
                    return list;
                // Any other reference value, such as an instance of a plain [Serializable] class,
                // ends up shared by the original and the clone, unlike Unity's Instantiate, which
                // serializes such fields and gives the clone its own copy.
                default: return v;
            }
        }
    }
}
