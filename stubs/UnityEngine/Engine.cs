// Stand-in for the Unity engine, written from what src/ calls: the host API (scenes, prefabs, frames,
// keys), the frame loop, messages sent by reflection, coroutines, cloning and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<string> Output = Console.WriteLine;
        public static float FrameTime = 0.02f;
        public static string SceneName { get; private set; }
        public static bool QuitRequested { get; internal set; }

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        internal static readonly List<GameObject> all = new List<GameObject>(); // creation order, prefabs too
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<AsyncOperation> loadOps = new List<AsyncOperation>();
        static string pendingScene, asyncScene;
        static int asyncFrame;
        static bool building, inFrame;
        internal static bool loading;
        static int frame;
        static double accumulator;

        // No messages while a scene is being built, or before the first scene.
        static bool Quiet => building || SceneName == null;

        public static void Print(string line) => Output(line);
        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterPrefab(string path, Object asset) => prefabs[path] = asset;
        public static GameObject CreatePrefab(string name) => new GameObject(name) { prefab = true };
        public static void SetKeys(params string[] held) => Input.next = new HashSet<string>(held);

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        public static void Step()
        {
            inFrame = true;
            try
            {
                frame++;
                Input.previous = Input.current;
                Input.current = Input.next;
                Time.unscaledDeltaTime = FrameTime;
                Time.deltaTime = FrameTime * Time.timeScale;
                Time.now += Time.deltaTime;
                foreach (var mb in Live<MonoBehaviour>()) if (mb.live && !mb.destroyed) EnsureStarted(mb);
                accumulator += Time.deltaTime;
                while (accumulator >= Time.fixedDeltaTime - 1e-6)
                {
                    Each("FixedUpdate");
                    Physics2D.Simulate(Time.fixedDeltaTime);
                    accumulator -= Time.fixedDeltaTime;
                }
                // Unity also sends LateUpdate every frame after Update and the coroutines. This
                // loop sends only FixedUpdate and Update.
                Each("Update");
                foreach (var co in coroutines.ToArray())
                    if (!co.stopped && co.frame < frame && Time.now >= co.resumeAt - 1e-6)
                        Advance(co);
                coroutines.RemoveAll(c => c.stopped);
                Animator.UpdateAll(Time.deltaTime);
                while (destroyQueue.Count > 0)
                {
                    var list = destroyQueue.ToArray();
                    destroyQueue.Clear();
                    foreach (var o in list) Kill(o);
                }
            }
            finally { inFrame = false; }
            // An async load finishes at the end of a frame after the one that asked for it.
            if (asyncScene != null && asyncFrame < frame) { pendingScene = asyncScene; asyncScene = null; }
            FlushLoads();
        }

        static void Each(string message)
        {
            foreach (var mb in Live<MonoBehaviour>())
            {
                if (!mb.live || mb.destroyed) continue;
                EnsureStarted(mb);
                if (mb.live) Call(mb, message);
            }
        }

        static void EnsureStarted(MonoBehaviour mb)
        {
            if (mb.started) return;
            mb.started = true;
            Call(mb, "Start");
        }

        // The button's onClick runs as inside a frame: a scene it loads comes after it.
        public static void Click(string buttonName)
        {
            inFrame = true;
            try { GameObject.Find(buttonName)?.GetComponent<UI.Button>()?.onClick.Invoke(); }
            finally { inFrame = false; }
            FlushLoads();
        }

        public static void Reset()
        {
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            all.Clear(); scenes.Clear(); prefabs.Clear(); destroyQueue.Clear(); coroutines.Clear(); loadOps.Clear();
            pendingScene = asyncScene = SceneName = null;
            QuitRequested = false;
            frame = 0;
            accumulator = Time.now = 0;
            Time.timeScale = 1;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Input.previous = new HashSet<string>(); Input.current = Input.next = new HashSet<string>();
            Assertions.Assert.raiseExceptions = false;
        }

        // ---- objects and scenes ----

        static bool InScene(GameObject g)
        {
            var t = g.transform;
            while (t.parentT is not null) t = t.parentT;
            return !g.destroyed && !t.gameObject.prefab;
        }

        public static IEnumerable<GameObject> Objects() => all.Where(InScene).ToArray();

        internal static IEnumerable<T> Live<T>() where T : Component =>
            Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => !c.destroyed).ToArray();

        internal static bool LayersIgnored(int a, int b) => Settings.ignored.Contains((a, b));

        public static void LoadScene(string name)
        {
            pendingScene = name;
            if (!inFrame && !loading) FlushLoads();
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation();
            loadOps.Add(op);
            asyncScene = name;
            asyncFrame = frame;
            return op;
        }

        static void FlushLoads()
        {
            if (pendingScene == null) return;
            loading = true;
            try
            {
                while (pendingScene != null)
                {
                    var name = pendingScene;
                    pendingScene = null;
                    foreach (var g in all.ToArray()) if (g.transform.parentT is null && !g.prefab) Kill(g);
                    SceneName = name;
                    Print("scene: " + name);
                    building = true;
                    // A scene name that was never registered throws KeyNotFoundException here,
                    // after the old scene's roots are already gone. Unity logs an error and leaves
                    // the current scene loaded.
                    try { scenes[name](); }
                    finally { building = false; }
                    // Awake + OnEnable in creation order, skipping those that had them already.
                    foreach (var g in all.ToArray())
                        foreach (var c in g.components.ToArray())
                            if (c is MonoBehaviour mb) RefreshOne(mb);
                }
                foreach (var op in loadOps) op.isDone = true;
                loadOps.Clear();
            }
            finally { loading = false; }
        }

        // Brings the messages of go's hierarchy up to date with its state: Awake + OnEnable when it
        // is first active in a scene, OnEnable/OnDisable on later changes.
        internal static void Refresh(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) RefreshOne(mb);
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void RefreshOne(MonoBehaviour mb)
        {
            if (Quiet || mb.Dead) return;
            var go = mb.gameObject;
            if (!mb.awake && InScene(go) && go.activeInHierarchy)
            {
                mb.awake = true;
                Call(mb, "Awake");
            }
            bool active = InScene(go) && go.activeInHierarchy && !mb.Dead;
            if (active && mb.awake && mb.enabled && !mb.live)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
            else if (mb.live && (!active || !mb.enabled))
            {
                mb.live = false;
                Call(mb, "OnDisable");
            }
            if (!active) StopCoroutines(mb);
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) Kill(child.gameObject);
                foreach (var c in go.components.ToArray()) Kill(c);
                go.destroyed = true;
                go.transform.parentT?.children.Remove(go.transform);
                all.Remove(go);
                return;
            }
            if (o is MonoBehaviour mb)
            {
                if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                // A failure while a scene unloads is logged, and the unload goes on.
                try { if (mb.awake) Call(mb, "OnDestroy"); }
                catch (Exception e) when (loading) { Debug.LogError(e.GetType().Name + ": " + e.Message); }
                StopCoroutines(mb);
            }
            o.destroyed = true;
            if (o is Component comp && !(o is Transform)) comp.gameObject.components.Remove(comp);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The most derived declaration of that name, public or private.
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        internal static object Invoke(MethodInfo m, object target, object arg) =>
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);

        static void Call(MonoBehaviour mb, string message, object arg = null)
        {
            var m = Method(mb.GetType(), message);
            // Invoke passes exceptions through unwrapped, so outside the OnDestroy catch in Kill a
            // throwing message aborts the current Step or load. Unity logs the exception and goes
            // on with the other scripts and the frame.
            if (m != null) Invoke(m, mb, arg);
        }

        internal static void Send(GameObject go, string message, object arg)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.Dead) Call(mb, message, arg);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines) if (c.owner == (object)mb) c.stopped = true;
        }

        // Runs the coroutine to its next yield: null waits a frame, WaitForSeconds scaled time.
        static void Advance(Coroutine co)
        {
            co.frame = frame;
            co.resumeAt = 0;
            // Any other yielded value, including a nested Coroutine or IEnumerator, only waits one
            // frame here. Unity waits for a yielded coroutine to finish.
            if (!co.routine.MoveNext()) co.stopped = true;
            else if (co.routine.Current is WaitForSeconds w) co.resumeAt = Time.now + w.seconds;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go is null)
            {
                // A non-GameObject original is copied member by member, so its lists, arrays and
                // [Serializable] instances are shared with the copy. Unity clones such an asset
                // through serialization, which gives the copy its own.
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(go, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, false);
            root.name = go.name + "(Clone)";
            root.transform.localPosition = place ? position : go.transform.position;
            if (place) root.transform.rotation = rotation;
            Refresh(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject g, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name) { tag = g.tag, layer = g.layer, active = g.active };
            map[g] = copy;
            map[g.transform] = copy.transform;
            copy.transform.localPosition = g.transform.localPosition;
            copy.transform.rotation = g.transform.rotation;
            copy.transform.localScale = g.transform.localScale;
            foreach (var c in g.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = copy;
                copy.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in g.transform.children)
            {
                var t = CloneTree(child.gameObject, map).transform;
                t.parentT = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }

        // Stand-in types and [Serializable] classes: every field; project scripts: public and
        // [SerializeField] fields only (the rest keep their initialisers).
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool every)
        {
            // A public field of a type the serializer skips, such as a Dictionary, reaches the
            // clone as the very same instance. Unity leaves such a field at the clone's own
            // initialiser.
            for (var t = src.GetType(); t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                if (t != typeof(MonoBehaviour))
                    foreach (var f in t.GetFields(Declared))
                        if (every || t.Assembly == typeof(Object).Assembly || f.IsPublic && !f.IsInitOnly || f.IsDefined(typeof(SerializeField)))
                            f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var na = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) list.Add(CopyValue(e, map));
                return list;
            }
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.Assembly.FullName.StartsWith("System"))
            {
                var n = Activator.CreateInstance(t, true);
                CopyFields(v, n, map, true);
                return n;
            }
            return v;
        }
    }
}
