// Stand-in for Unity's engine (not Unity): the frame loop, object lifecycle, cloning and the host's API.
//
// Host API: AddScene registers a scene builder; Boot loads the first scene; Frame runs one frame of 0.02 s
// (Start, FixedUpdate and new contacts while time runs, Update, Invoke timers and coroutines, LateUpdate,
// OnGUI, then the pending Destroy and LoadScene); Run(s) runs frames for s seconds of frame time;
// Shutdown sends OnDisable to every live component, then OnApplicationQuit; Reset forgets everything.
// SceneManager.GetActiveScene().GetRootGameObjects() gives every live scene root in creation order,
// the DontDestroyOnLoad ones included. Objects made while Host.MakingAssets is true are assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 s of unscaled time here, unlike Unity, whose frame time
        /// follows the real clock.
        /// </summary>
        public const float Step = 0.02f;
        public static bool MakingAssets { get; set; }
        public static bool QuitRequested => Engine.quit;

        public static void AddScene(string name, Action build) => Engine.builders[name] = build;
        public static void Boot(string firstScene) => Engine.Load(firstScene);

        public static void Frame() => Engine.Frame();
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0 && !Engine.quit; i--) Engine.Frame();
        }

        public static void Shutdown()
        {
            // Sends OnDisable to live behaviours before OnApplicationQuit and never sends
            // OnDestroy; Unity sends OnApplicationQuit first, then OnDisable and OnDestroy.
            var all = Engine.live.FindAll(b => !b.dead && b.go.activeInHierarchy);
            foreach (var b in Engine.live.ToArray())
                if (b.live && !b.dead) { b.live = false; Engine.Call(b, "OnDisable"); }
            foreach (var b in all) Engine.Call(b, "OnApplicationQuit");
        }

        // Forgets every object, scene, asset, builder, timer, coroutine, key and cached pref; time and Random start over.
        public static void Reset()
        {
            Engine.objs.Clear(); Engine.assets.Clear(); Engine.live.Clear(); Engine.timers.Clear();
            Engine.coroutines.Clear(); Engine.doomed.Clear(); Engine.builders.Clear();
            Engine.scene = ""; Engine.nextScene = null; Engine.building = Engine.quit = MakingAssets = false;
            Engine.now = Engine.fixedTime = 0; Engine.frame = 0; Engine.version++;
            Time.timeScale = 1f;
            Resources.registry.Clear(); Input.Clear(); PlayerPrefs.Forget(); Physics.touching.Clear();
            // The fixed seed gives the same Random sequence on every run, whereas Unity seeds
            // Random differently at each launch.
            Random.InitState(12345);   // the seed Random starts with
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => Host.Step * timeScale;
        /// <summary>
        /// This is read-only here, whereas Unity's fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime => Host.Step;
        public static float time => (float)Engine.now;
    }

    internal static class Engine
    {
        internal sealed class Timer { public Object target; public string method; public double due; }   // no method: a delayed Destroy

        internal static readonly List<GameObject> objs = new List<GameObject>(), assets = new List<GameObject>();
        internal static readonly List<Behaviour> live = new List<Behaviour>();   // woken behaviours, in waking order
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string scene = "", nextScene;
        internal static bool building, quit;
        internal static double now, fixedTime;
        internal static int frame, version, moves;   // version: objects or components came or went; moves: a transform changed

        // ---- frame loop ----
        internal static void Frame()
        {
            frame++;
            now += Time.deltaTime;
            Input.BeginFrame();
            for (int i = 0; i < live.Count; i++)
            {
                var b = live[i];
                if (b.live && !b.started && !b.dead) { b.started = true; Call(b, "Start"); }
            }
            for (fixedTime += Time.deltaTime; fixedTime >= Host.Step * 0.999; fixedTime -= Host.Step)
            {
                Each("FixedUpdate");
                Physics.Contacts();
            }
            Each("Update");
            RunTimers();
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.dead || !co.owner.go.activeInHierarchy) co.done = true;
                else if (frame > co.frame && now + 1e-5 >= co.due) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
            Each("LateUpdate");
            GUI.Labels.Clear();
            Each("OnGUI");
            while (doomed.Count > 0)
            {
                var d = doomed.ToArray();
                doomed.Clear();
                foreach (var o in d) Kill(o);
            }
            if (nextScene != null) { var n = nextScene; nextScene = null; Load(n); }
            Cleanup();
        }

        static void Each(string message)
        {
            for (int i = 0, n = live.Count; i < n; i++)
            {
                var b = live[i];
                if (b.live && b.started && !b.dead) Call(b, message);
            }
        }

        static void RunTimers()
        {
            var fire = new List<Timer>();
            timers.RemoveAll(t => { if (t.due > now + 1e-5) return false; fire.Add(t); return true; });
            foreach (var t in fire.OrderBy(t => t.due))
            {
                if (t.target.dead) continue;
                if (t.method == null) doomed.Add(t.target);
                else if (!Call(t.target, t.method))
                    Debug.LogError("Trying to Invoke method: " + t.target.GetType().Name + "." + t.method + " couldn't be called.");
            }
        }

        internal static void Step(Coroutine co)
        {
            co.frame = frame;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) co.done = true;
            else co.due = co.routine.Current is WaitForSeconds w ? now + w.seconds : 0;
        }

        // ---- messages: found by name up the class chain, private ones included ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static bool Call(Object target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = key.Item1; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length && !x.IsGenericMethodDefinition);
                methods[key] = m;
            }
            if (m == null) return false;
            // The return value is dropped, so a message written as an IEnumerator, such as
            // IEnumerator Start, never runs its body; Unity starts it as a coroutine.
            try { m.Invoke(target, args); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
            return true;
        }

        // ---- lifecycle ----
        internal static void Register(GameObject g, bool asAsset)
        {
            g.asset = asAsset;
            (asAsset ? assets : objs).Add(g);
            version++;
        }

        internal static void Attach(GameObject g, Component c)
        {
            c.go = g;
            g.comps.Add(c);
            Defaults(c, 0);
            version++;
        }

        // Awake once the object is first active in the hierarchy; OnEnable/OnDisable as "enabled and active" changes.
        internal static void Sync(Behaviour b)
        {
            var g = b.go;
            if (building || g is null || g.asset || b.dead) return;
            if (!b.awoken)
            {
                if (!g.activeInHierarchy) return;
                b.awoken = true;
                live.Add(b);
                Call(b, "Awake");
            }
            bool want = b.enabled && g.activeInHierarchy && !b.dead;
            if (want != b.live) { b.live = want; Call(b, want ? "OnEnable" : "OnDisable"); }
        }

        internal static void Refresh(GameObject g)
        {
            if (building || g.asset || g.dead) return;
            foreach (var c in g.comps.ToArray()) if (c is Behaviour b) Sync(b);
            foreach (var k in g.transform.kids.ToArray()) Refresh(k.go);
        }

        internal static void MakeAsset(GameObject g)
        {
            if (!g.asset) { g.asset = true; objs.Remove(g); assets.Add(g); version++; }
            foreach (var c in g.comps) if (c is Behaviour b) { b.live = false; live.Remove(b); }
            foreach (var k in g.transform.kids) MakeAsset(k.go);
        }

        /// <summary>
        /// Destroy sends OnDisable but never OnDestroy, which Unity sends to each destroyed
        /// behaviour.
        /// </summary>
        static void Kill(Object o)
        {
            if (o.dead) return;
            if (o is GameObject g)
            {
                Disable(g);
                MarkDead(g);
                g.transform.Link(null);
            }
            else if (o is Component c)
            {
                // Destroying a Transform is silently ignored here, whereas Unity logs an error for
                // it.
                if (c is Transform) return;
                if (c is Behaviour b && b.live) { b.live = false; Call(b, "OnDisable"); }
                c.dead = true;
                c.go.comps.Remove(c);
            }
            else o.dead = true;
            version++;
        }
        static void Disable(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
                if (c is Behaviour b && b.live) { b.live = false; Call(b, "OnDisable"); }
            foreach (var k in g.transform.kids.ToArray()) Disable(k.go);
        }
        static void MarkDead(GameObject g)
        {
            g.dead = true;
            foreach (var c in g.comps) c.dead = true;
            foreach (var k in g.transform.kids) MarkDead(k.go);
        }
        static void Cleanup()
        {
            objs.RemoveAll(g => g.dead);
            assets.RemoveAll(g => g.dead);
            live.RemoveAll(b => b.dead);
        }

        // Unloads the scene (all but DontDestroyOnLoad), runs its builder with waking held back, then wakes the new objects.
        internal static void Load(string name)
        {
            if (!builders.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it has no builder."); return; }
            foreach (var g in objs.ToArray())
                if (!g.dead && g.transform.parent is null && !g.keep) Kill(g);
            Cleanup();
            scene = name;
            building = true;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building = false; }
            foreach (var g in objs.ToArray())
                if (g.transform.parent is null) Refresh(g);
        }

        // ---- cloning and serialized state ----
        static readonly Assembly engineAsm = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object orig, Transform parent, bool pose, Vector3 pos, Quaternion rot)
        {
            if (orig == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = orig as GameObject ?? (orig as Component)?.gameObject;
            if (src is null) { var o = orig.CopyShallow(); o.name = orig.name + "(Clone)"; return o; }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var made = new List<GameObject>();
            var root = CopyTree(src, map, made);
            foreach (var kv in map)
                if (kv.Key is Component c) { CopyFields(c, kv.Value, map, 0); Defaults(kv.Value, 0); }
            root.name = src.name + "(Clone)";
            Transform t = root.transform;
            if (parent is null) { t.localPosition = src.transform.position; t.localRotation = src.transform.rotation; }
            else t.Link(parent);
            if (pose) { t.position = pos; t.rotation = rot; }
            bool asAsset = Host.MakingAssets || (parent is object && parent.go.asset);
            foreach (var g in made) Register(g, asAsset);
            Refresh(root);
            return (Object)map[orig];
        }

        static GameObject CopyTree(GameObject s, Dictionary<object, object> map, List<GameObject> made)
        {
            var g = new GameObject(s.name, true) { tag = s.tag, layer = s.layer, self = s.self };
            map[s] = g;
            made.Add(g);
            foreach (var c in s.comps)
            {
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.go = g;
                g.comps.Add(d);
                map[c] = d;
            }
            foreach (var k in s.transform.kids) CopyTree(k.go, map, made).transform.Link(g.transform);
            return g;
        }

        // Serialized fields: public or [SerializeField], not static, readonly or [NonSerialized]; in the game's own
        // types only those of a type Unity serializes (engine types keep their marked state whatever its type).
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        && (t.Assembly == engineAsm || CanSerialize(f.FieldType, false)))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }
        static bool CanSerialize(Type t, bool element) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || t.Assembly == engineAsm && !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray
            || !element && t.IsArray && t.GetArrayRank() == 1 && CanSerialize(t.GetElementType(), true)
            || !element && IsList(t) && CanSerialize(t.GetGenericArguments()[0], true)
            || UserSerializable(t);
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool UserSerializable(Type t) =>
            t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && t.Assembly != typeof(object).Assembly
            && !typeof(Delegate).IsAssignableFrom(t);

        internal static object New(Type t) =>
            t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        static void CopyFields(object s, object d, Dictionary<object, object> map, int depth)
        {
            foreach (var f in Fields(s.GetType())) f.SetValue(d, Copy(f.GetValue(s), map, depth));
        }

        // Serializable classes, arrays and lists deep; objects inside the copied hierarchy (also delegate targets) remapped.
        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                case null: case string _: return v;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Delegate d:
                    return Delegate.Combine(Array.ConvertAll(d.GetInvocationList(), x =>
                        x.Target is object && map.TryGetValue(x.Target, out var nt) ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x));
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                    return na;
            }
            var t = v.GetType();
            if (IsList(t))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) l.Add(Copy(e, map, depth + 1));
                return l;
            }
            if (t.IsPrimitive || t.IsEnum || depth > 10 || t.IsValueType && t.Assembly == engineAsm
                || !(t.Assembly == engineAsm || UserSerializable(t))) return v;
            var n = New(t);
            CopyFields(v, n, map, depth + 1);
            return n;
        }

        // No serialized string, array, list or serializable-class field of the game's types is left null.
        internal static void Defaults(object o, int depth)
        {
            if (depth > 7) return;
            foreach (var f in Fields(o.GetType()))
            {
                Type t = f.FieldType;
                if (f.DeclaringType.Assembly == engineAsm || t.IsValueType || typeof(Object).IsAssignableFrom(t)
                    || typeof(Delegate).IsAssignableFrom(t)) continue;
                var v = f.GetValue(o);
                if (v is null) f.SetValue(o, v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : New(t));
                if (v is IList l)
                {
                    Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    if (UserSerializable(e) && !e.IsValueType)
                        for (int i = 0; i < l.Count; i++) { if (l[i] is null) l[i] = New(e); Defaults(l[i], depth + 1); }
                }
                else if (!(v is string) && t.Assembly != engineAsm) Defaults(v, depth + 1);
            }
        }
    }
}
