// Stand-in for Unity's UnityEngine (engine host): the frame loop, scenes, lifecycle messages, coroutines, Instantiate and pointer events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class EngineLoop
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        public static bool quit;
        public static int frameCount;
        public static event Action frameUpdate;
        public static event Action resetting;

        internal static double now;
        internal static bool building;
        internal static string nextScene;
        internal static readonly List<GameObject> objects = new List<GameObject>(); // scene objects in creation order
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<GameObject> assets = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        static List<string> guiRequests = new List<string>();
        static List<string> guiPresses = new List<string>(); // the requests of the last OnGUI pass that no button took

        internal static int fps => Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;

        public static void addScene(string name, Action build) => scenes[name] = build;

        // Awake waits until the builder has made the whole scene, then runs in creation order.
        public static void loadScene(string name)
        {
            // The old scene's objects are only marked destroyed, with no OnDisable or OnDestroy,
            // which Unity sends on a scene change.
            objects.ForEach(markTree);
            objects.Clear();
            sweep();
            building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            for (int i = 0; i < objects.Count; i++)
            {
                wakeComponents(objects[i], false);
            }
        }

        public static void step()
        {
            frameCount++;
            now += Time.deltaTime;
            List<MonoBehaviour> live = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && runs(b))
                {
                    b.started = true;
                    send(b, "Start");
                }
            }
            every(live, "Update");
            resume(false);
            try
            {
                frameUpdate?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            guiPresses = guiRequests;
            guiRequests = new List<string>();
            GUI.labels.Clear();
            // OnGUI runs once per frame here, whereas Unity calls it several times per frame, once
            // for each GUI event.
            every(live, "OnGUI");
            resume(true);
            foreach (Object o in doomed.ToArray())
            {
                kill(o);
            }
            doomed.Clear();
            objects.RemoveAll(g => g.destroyed);
            sweep();
            if (nextScene != null)
            {
                string s = nextScene;
                nextScene = null;
                loadScene(s);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // Runs frames until they add up to the seconds, each as long as the frame rate after it.
        public static void run(float seconds)
        {
            for (double t = 0; t < seconds - 1e-4 && !quit; t += Time.deltaTime)
            {
                step();
            }
        }

        public static void reset()
        {
            objects.Concat(assets).ToList().ForEach(markTree);
            objects.Clear();
            assets.Clear();
            coroutines.Clear();
            doomed.Clear();
            guiRequests.Clear();
            guiPresses.Clear();
            nextScene = null;
            building = quit = false;
            frameCount = 0;
            now = 0;
            Application.targetFrameRate = -1;
            resetting?.Invoke();
        }

        public static GameObject prefab(GameObject go)
        {
            go.transform.parentT?.children.Remove(go.transform);
            go.transform.parentT = null;
            markAsset(go);
            assets.Add(go);
            return go;
        }

        public static GameObject find(string path)
        {
            int cut = path.IndexOf('/');
            string first = cut < 0 ? path : path.Substring(0, cut);
            GameObject root = objects.FirstOrDefault(g => g.transform.parentT is null && g.name == first);
            if (root is null || cut < 0)
            {
                return root;
            }
            Transform t = root.transform.Find(path.Substring(cut + 1));
            return t is null ? null : t.go;
        }

        public static bool canReceive(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            for (Transform t = go.transform; !(t is null); t = t.parentT)
            {
                CanvasGroup cg = t.GetComponent<CanvasGroup>();
                if (cg != null && !cg.blocksRaycasts)
                {
                    return false;
                }
            }
            return true;
        }

        public static bool tap(GameObject go)
        {
            if (!pointerDown(go))
            {
                return false;
            }
            pointerUp(go);
            dispatch<IPointerClickHandler>(go, h => h.OnPointerClick(new PointerEventData()));
            return true;
        }

        public static bool pointerDown(GameObject go) => dispatch<IPointerDownHandler>(go, h => h.OnPointerDown(new PointerEventData()));

        public static bool pointerUp(GameObject go) => dispatch<IPointerUpHandler>(go, h => h.OnPointerUp(new PointerEventData()));

        public static void pressGui(string label) => guiRequests.Add(label);

        public static bool guiMissed(string label) => guiPresses.Contains(label);

        internal static bool guiPressed(string label)
        {
            int i = guiPresses.FindIndex(r => label.Replace("\n", " ") == r || label.Split('\n')[0] == r);
            if (i >= 0)
            {
                guiPresses.RemoveAt(i);
            }
            return i >= 0;
        }

        // The first object from go upwards with a handler gets the event, on each such component in order.
        static bool dispatch<T>(GameObject go, Action<T> call)
        {
            if (!canReceive(go))
            {
                return false;
            }
            for (Transform t = go.transform; !(t is null); t = t.parentT)
            {
                // Handlers on disabled behaviours are called too, whereas Unity's event dispatch
                // skips components that are not active and enabled.
                T[] handlers = t.go.components.OfType<T>().ToArray();
                if (handlers.Length > 0)
                {
                    foreach (T h in handlers)
                    {
                        try
                        {
                            call(h);
                        }
                        catch (Exception e)
                        {
                            Debug.LogError(e);
                        }
                    }
                    break;
                }
            }
            return true;
        }

        // ---- lifecycle ----

        static bool runs(MonoBehaviour b) => !b.destroyed && b.awakened && b.enabled && b.go.activeInHierarchy;

        static void every(List<MonoBehaviour> live, string message)
        {
            foreach (MonoBehaviour b in live)
            {
                if (b.started && runs(b))
                {
                    send(b, message);
                }
            }
        }

        // Calls the most-derived parameterless method of that name, private ones included; exceptions are logged as Unity does.
        internal static object send(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(message, Declared, null, Type.EmptyTypes, null);
                }
                methods[(type, message)] = m;
            }
            try
            {
                return m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return null;
            }
        }

        internal static void wake(MonoBehaviour b)
        {
            b.awakened = true;
            send(b, "Awake");
            if (b.enabled && b.go.activeInHierarchy)
            {
                send(b, "OnEnable");
            }
        }

        static void wakeComponents(GameObject g, bool reEnable)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed && g.activeInHierarchy)
                {
                    if (!b.awakened)
                    {
                        wake(b);
                    }
                    else if (reEnable && b.enabled)
                    {
                        send(b, "OnEnable");
                    }
                }
            }
        }

        internal static void activeChanged(GameObject g, bool was)
        {
            if (!was && g.activeInHierarchy)
            {
                activated(g);
            }
            else if (was && !g.activeInHierarchy)
            {
                // Deactivation only stops coroutines; no OnDisable is sent, unlike Unity, which
                // calls OnDisable on the enabled behaviours of the subtree.
                sweep();
            }
        }

        // g became active in the hierarchy: first Awake or OnEnable down its active subtree.
        static void activated(GameObject g)
        {
            if (building)
            {
                return;
            }
            wakeComponents(g, true);
            foreach (Transform t in g.transform.children.ToArray())
            {
                if (t.go.activeInHierarchy)
                {
                    activated(t.go);
                }
            }
        }

        /// <summary>
        /// Destroyed objects and components get no OnDisable or OnDestroy, unlike in Unity;
        /// destroying a Transform is silently skipped, where Unity logs an error.
        /// </summary>
        static void kill(Object o)
        {
            if (o is GameObject g)
            {
                g.transform.parentT?.children.Remove(g.transform);
                markTree(g);
            }
            else if (!(o is Transform))
            {
                (o as Component)?.go.components.Remove((Component)o);
                o.destroyed = true;
            }
        }

        static void markTree(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            g.transform.children.ForEach(t => markTree(t.go));
        }

        static void markAsset(GameObject g)
        {
            g.asset = true;
            objects.Remove(g);
            g.transform.children.ForEach(t => markAsset(t.go));
        }

        // ---- coroutines ----

        internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null || !owner.go.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started: " + (routine == null ? "no routine" : "the game object '" + owner.name + "' is inactive!"));
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            advance(c);
            return c;
        }

        static void advance(Coroutine c)
        {
            bool more = false;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            c.frame = frameCount;
            c.endOfFrame = y is WaitForEndOfFrame;
            // Any other yielded value, a Coroutine or nested IEnumerator included, resumes next
            // frame, whereas Unity waits for a yielded Coroutine or IEnumerator to finish.
            c.due = y is WaitForSeconds w ? now + w.seconds : 0;
        }

        // null resumes next frame, WaitForSeconds once that much game time has passed, WaitForEndOfFrame in the end pass.
        static void resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.endOfFrame == endOfFrame && (endOfFrame || c.frame < frameCount && now + 1e-5 >= c.due))
                {
                    advance(c);
                }
            }
        }

        // Stops the coroutines of destroyed or inactive behaviours.
        static void sweep()
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy)
                {
                    c.done = true;
                }
            }
        }

        // ---- Instantiate and serialized fields ----

        internal static GameObject clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var sources = new List<Component>();
            GameObject copy = copyTree(original, null, map, sources);
            foreach (Component s in sources)
            {
                foreach (FieldInfo f in serialized(s.GetType()))
                {
                    f.SetValue(map[s], remap(f.GetValue(s), map));
                }
            }
            sources.ForEach(s => fill((Component)map[s]));
            if (copy.activeInHierarchy)
            {
                activated(copy);
            }
            return copy;
        }

        static GameObject copyTree(GameObject s, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            // The copy keeps the original's name, whereas Unity's Instantiate appends (Clone) to
            // the root's name.
            var g = new GameObject(s.name, s.transform.GetType());
            g.activeSelf = s.activeSelf;
            if (!(parent is null))
            {
                g.transform.parentT = parent;
                parent.children.Add(g.transform);
            }
            map[s] = g;
            foreach (Component c in s.components)
            {
                map[c] = c is Transform ? g.transform : g.make(c.GetType());
                sources.Add(c);
            }
            foreach (Transform t in s.transform.children)
            {
                copyTree(t.go, g.transform, map, sources);
            }
            return g;
        }

        // References into the copied tree point at the copies; collections of Objects are new collections.
        static object remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object m) ? m : o;
            }
            if (v is UnityEventBase e)
            {
                return e.copy(x => remap(x, map));
            }
            Type t = v?.GetType();
            if (v is Array a && typeof(Object).IsAssignableFrom(t.GetElementType()))
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++)
                {
                    n.SetValue(remap(n.GetValue(i), map), i);
                }
                return n;
            }
            if (v is IList l && t.IsGenericType && typeof(Object).IsAssignableFrom(t.GetGenericArguments()[0]))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object x in l)
                {
                    n.Add(remap(x, map));
                }
                return n;
            }
            // Other values are shared, not copied: a [Serializable] class instance, a List of
            // non-Object elements or an array of them becomes the same instance in both objects,
            // whereas Unity's Instantiate gives the copy its own.
            return v;
        }

        // Null [Serializable] fields (and null elements of arrays of them) get a new instance, as Unity's serializer does.
        internal static void fill(Component c)
        {
            foreach (FieldInfo f in serialized(c.GetType()))
            {
                object v = f.GetValue(c);
                if (v == null && fillable(f.FieldType))
                {
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
                else if (v is Array a && fillable(a.GetType().GetElementType()))
                {
                    for (int i = 0; i < a.Length; i++)
                    {
                        if (a.GetValue(i) == null)
                        {
                            a.SetValue(Activator.CreateInstance(a.GetType().GetElementType()), i);
                        }
                    }
                }
            }
        }

        static bool fillable(Type t) => t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null;

        // Public or [SerializeField] instance fields, base classes included; not [NonSerialized], readonly or delegates.
        static FieldInfo[] serialized(Type type)
        {
            if (!fields.TryGetValue(type, out FieldInfo[] fs))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != typeof(Object); t = t.BaseType)
                {
                    // Fields of types Unity cannot serialize, such as a Dictionary or an
                    // interface, are included here and copied by clone, whereas Unity's
                    // Instantiate skips them.
                    list.AddRange(t.GetFields(Declared).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
                }
                fields[type] = fs = list.ToArray();
            }
            return fs;
        }
    }
}
