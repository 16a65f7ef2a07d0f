// Stand-in for the Unity engine's player loop (not the engine itself): it loads the one scene,
// runs the behaviours' life cycle and Invokes on game time, and copies and destroys objects.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The loop that the start and the tests drive. Nothing runs while a scene is being built;
    /// Load wakes it, and Run advances game time in fixed steps of Time.fixedDeltaTime: each step
    /// FixedUpdate, then the Invokes that are due, then Update.
    /// </summary>
    public static class EngineLoop
    {
        private class Invocation
        {
            public MonoBehaviour target;
            public MethodInfo method;
            public double due;
            public float rate;
            public long order;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();
        private static long invokeOrder;

        public static bool loaded { get; private set; }
        internal static double time;

        /// <summary>
        /// Exceptions thrown by the scripts; the loop logs them and goes on, as the engine does.
        /// </summary>
        public static readonly List<Exception> errors = new List<Exception>();

        /// <summary>
        /// Drops the scene and everything the loop holds, for a new scene.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            errors.Clear();
            loaded = false;
            time = 0;
            Camera.s_main = null;
            Social.Active = null;
            Debug.callback = null;
            Input.Clear();
            Resources.Clear();
        }

        /// <summary>
        /// Loads the built scene: every active behaviour gets Awake, then OnEnable, then Start.
        /// </summary>
        public static void Load()
        {
            loaded = true;
            List<MonoBehaviour> active = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (inScene(go) && go.activeInHierarchy)
                    foreach (Component comp in go.components)
                        if (comp is MonoBehaviour mb) active.Add(mb);
            foreach (MonoBehaviour mb in active) awake(mb);
            foreach (MonoBehaviour mb in active) enable(mb);
            runStarts();
        }

        public static void Run(float seconds)
        {
            int steps = (int)Math.Round(seconds / Time.fixedDeltaTime);
            for (int i = 0; i < steps; i++) Step();
        }

        public static void Step()
        {
            time += Time.fixedDeltaTime;
            runStarts();
            // Each step runs FixedUpdate exactly once, then Update once, unlike Unity, where one
            // frame may run FixedUpdate zero or several times.
            foreach (MonoBehaviour mb in liveBehaviours()) if (mb.started) call(mb, "FixedUpdate");
            runInvokes();
            runStarts();
            foreach (MonoBehaviour mb in liveBehaviours()) call(mb, "Update");
            Input.buttonDown = false;
            Input.buttonUp = false;
        }

        /// <summary>
        /// The components of the loaded scene whose type has the given name, in creation order.
        /// </summary>
        public static List<Component> FindComponents(string typeName)
        {
            List<Component> found = new List<Component>();
            foreach (GameObject go in objects)
                if (inScene(go))
                    foreach (Component comp in go.components)
                        if (comp.GetType().Name == typeName) found.Add(comp);
            return found;
        }

        internal static void Added(Component comp)
        {
            if (!(comp is MonoBehaviour mb)) return;
            Type type = mb.GetType();
            if (find(type, "Start") != null || find(type, "FixedUpdate") != null || find(type, "Update") != null)
                behaviours.Add(mb);
            if (loaded && inScene(mb.gameObject) && mb.gameObject.activeInHierarchy)
            {
                awake(mb);
                enable(mb);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!loaded || !inScene(go) || go.activeInHierarchy == wasActive) return;
            List<MonoBehaviour> changed = new List<MonoBehaviour>();
            collect(go.transform, changed);
            foreach (MonoBehaviour mb in changed)
            {
                if (wasActive)
                {
                    mb.enabledCalled = false;
                    call(mb, "OnDisable");
                }
                else
                {
                    awake(mb);
                    enable(mb);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string methodName, float delay, float rate)
        {
            MethodInfo method = find(target.GetType(), methodName);
            // A missing method throws here, unlike Unity, whose Invoke only logs an error.
            if (method == null) throw new MissingMethodException(target.GetType().Name, methodName);
            invokes.Add(new Invocation { target = target, method = method, due = time + delay, rate = rate, order = invokeOrder++ });
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            // Destruction happens within this call and no OnDisable or OnDestroy runs, unlike
            // Unity, which delays destruction to the end of the frame and calls both.
            if (obj is GameObject go)
            {
                go.transform.SetParent(null);
                markDestroyed(go.transform);
            }
            else if (obj is Component comp)
            {
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
        }

        internal static GameObject Copy(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = copyTree(original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    copyFields(pair.Key, pair.Value, map);
            foreach (Object made in map.Values)
                if (made is MonoBehaviour mb) Added(mb);
            return copy;
        }

        private static GameObject copyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name, unlike Unity's Instantiate, which appends (Clone),
            // and it takes position and scale but not rotation.
            GameObject go = new GameObject(source.name);
            if (!source.activeSelf) go.SetActive(false);
            go.transform.position = source.transform.position;
            go.transform.localScale = source.transform.localScale;
            go.transform.SetParent(parent);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component comp in source.components)
            {
                if (comp is Transform) continue;
                Component made = (Component)Activator.CreateInstance(comp.GetType());
                go.attach(made);
                map[comp] = made;
            }
            for (int i = 0; i < source.transform.childCount; i++)
                copyTree(source.transform.GetChild(i).gameObject, go.transform, map);
            return go;
        }

        /// <summary>
        /// Engine components copy every field; a script copies its public fields, as the engine
        /// copies only what it serialises. References inside the copied tree point at the copies.
        /// </summary>
        private static void copyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            Type type = source.GetType();
            if (!copiedFields.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != typeof(Component); t = t.BaseType)
                {
                    bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                    // Script fields are copied only when public, unlike Unity, which also copies
                    // private fields marked SerializeField.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((engine || f.IsPublic) && !f.IsInitOnly && f.DeclaringType != typeof(MonoBehaviour))
                            list.Add(f);
                }
                fields = list.ToArray();
                copiedFields[type] = fields;
            }
            foreach (FieldInfo f in fields)
            {
                object value = f.GetValue(source);
                if (value is Object obj && map.TryGetValue(obj, out Object mapped)) value = mapped;
                f.SetValue(target, value);
            }
        }

        private static void markDestroyed(Transform t)
        {
            t.gameObject.destroyed = true;
            for (int i = 0; i < t.childCount; i++) markDestroyed(t.GetChild(i));
        }

        private static bool inScene(GameObject go)
        {
            return !go.isAsset && !go.destroyed;
        }

        private static bool alive(MonoBehaviour mb)
        {
            return !mb.destroyed && inScene(mb.gameObject) && mb.gameObject.activeInHierarchy;
        }

        private static List<MonoBehaviour> liveBehaviours()
        {
            behaviours.RemoveAll(mb => mb.destroyed || mb.gameObject.destroyed);
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in behaviours) if (alive(mb)) live.Add(mb);
            return live;
        }

        private static void collect(Transform t, List<MonoBehaviour> into)
        {
            foreach (Component comp in t.gameObject.components)
                if (comp is MonoBehaviour mb) into.Add(mb);
            for (int i = 0; i < t.childCount; i++)
                if (t.GetChild(i).gameObject.activeSelf) collect(t.GetChild(i), into);
        }

        private static void awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            call(mb, "Awake");
        }

        private static void enable(MonoBehaviour mb)
        {
            if (mb.enabledCalled) return;
            mb.enabledCalled = true;
            call(mb, "OnEnable");
        }

        private static void runStarts()
        {
            foreach (MonoBehaviour mb in liveBehaviours())
            {
                if (mb.started || !alive(mb)) continue;
                mb.started = true;
                call(mb, "Start");
            }
        }

        private static void runInvokes()
        {
            while (true)
            {
                Invocation next = null;
                foreach (Invocation inv in invokes)
                    if (inv.due <= time + 1e-6 && (next == null || inv.due < next.due || (inv.due == next.due && inv.order < next.order)))
                        next = inv;
                if (next == null) return;
                if (next.rate > 0) next.due += next.rate;
                else invokes.Remove(next);
                if (next.target.destroyed || next.target.gameObject.destroyed)
                {
                    invokes.Remove(next);
                    continue;
                }
                invoke(next.target, next.method);
            }
        }

        private static void call(MonoBehaviour mb, string methodName)
        {
            MethodInfo method = find(mb.GetType(), methodName);
            if (method != null) invoke(mb, method);
        }

        private static void invoke(MonoBehaviour mb, MethodInfo method)
        {
            try
            {
                method.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
            }
        }

        private static MethodInfo find(Type type, string methodName)
        {
            if (methods.TryGetValue((type, methodName), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methods[(type, methodName)] = found;
            return found;
        }
    }

    /// <summary>
    /// Game time, advanced by the loop in fixed steps.
    /// </summary>
    public static class Time
    {
        /// <summary>
        /// fixedDeltaTime has no setter here, while Unity lets scripts change it; deltaTime below
        /// is the same constant, while in Unity's Update it is the length of the last frame.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get { return (float)EngineLoop.time; } }
    }
}
