// Stand-in for the game engine's player loop (UnityEngine): the host registers scenes and prefabs,
// then runs frames; each frame wakes, starts and updates the scripts, steps the physics, coroutines,
// Invoke calls and tweens, and carries out destroys and scene loads at its end. Not the engine
// itself: nothing is drawn or heard.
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
        internal enum Building { None, Scene, Asset }

        internal static Building building;
        private static List<Transform> roots = new List<Transform>();
        private static List<Transform> assetRoots = new List<Transform>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
        private static List<Tuple<Object, double>> destroys = new List<Tuple<Object, double>>();
        private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static string pendingScene;

        public static int frameCount { get; private set; }

        /// <summary>
        /// Each frame moves the clock on by exactly this many seconds, however much real time has
        /// passed; in Unity, deltaTime follows the real length of the frame.
        /// </summary>
        public static float frameTime = 0.02f;

        /// <summary>
        /// The scene the host builds under a name; it is built again on every load.
        /// </summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>
        /// Makes objects that are assets: never awake, never found; only their copies live.
        /// </summary>
        public static T MakeAsset<T>(Func<T> make)
        {
            Building previous = building;
            building = Building.Asset;
            try { return make(); }
            finally { building = previous; }
        }

        public static void RegisterPrefab(string path, Object prefab) { prefabs[path] = prefab; }

        /// <summary>
        /// Loads the first scene and tells the scripts the application has focus. A start is a new
        /// launch: whatever an earlier one left, kept objects included, is gone.
        /// </summary>
        public static void Start(string sceneName)
        {
            foreach (Transform root in roots.ToList())
                DestroyNow(root.gameObject);
            LoadNow(sceneName);
            RunDestroys();
            foreach (MonoBehaviour mb in Behaviours(false))
                Send(mb, "OnApplicationFocus", true);
        }

        public static void Frame()
        {
            frameCount++;
            Time.Advance(frameTime);
            RunStarts();
            foreach (MonoBehaviour mb in Behaviours(true))
            {
                if (mb.started && mb != null && mb.enabled && mb.gameObject.activeInHierarchy)
                    Send(mb, "Update");
            }
            // Here Update runs before FixedUpdate, and FixedUpdate runs once per frame with the
            // frame's deltaTime. Unity runs FixedUpdate and its physics step first, zero or more
            // times a frame, at its fixed timestep.
            if (Time.deltaTime > 0)
            {
                foreach (MonoBehaviour mb in Behaviours(true))
                {
                    if (mb.started && mb != null && mb.enabled && mb.gameObject.activeInHierarchy)
                        Send(mb, "FixedUpdate");
                }
                Physics2D.Step(Time.deltaTime);
            }
            // No LateUpdate message is ever sent, so a script's LateUpdate never runs here; Unity
            // sends it every frame after Update.
            RunCoroutines();
            RunInvokes();
            LeanTween.Step(Time.deltaTime);
            EndOfFrame();
        }

        /// <summary>
        /// Start runs once, before the first Update of an active, enabled script.
        /// </summary>
        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in Behaviours(true))
            {
                if (mb.started || mb == null || !mb.enabled || !mb.gameObject.activeInHierarchy)
                    continue;
                mb.started = true;
                if (Call(mb, "Start", new object[0]) is IEnumerator routine)
                    StartCoroutine(mb, routine);
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done)
                    continue;
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                bool ready = false;
                Guard(() => ready = c.steppedFrame != frameCount && c.ready());
                if (ready)
                    Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static void RunInvokes()
        {
            foreach (var call in invokes.ToList())
            {
                if (call.Item3 > Time.exactTime + 1e-6)
                    continue;
                invokes.Remove(call);
                if (call.Item1 != null)
                    Call(call.Item1, call.Item2, new object[0]);
            }
        }

        private static void EndOfFrame()
        {
            RunDestroys();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadNow(name);
                RunDestroys();
                RunStarts();
            }
        }

        private static void RunDestroys()
        {
            foreach (var d in destroys.ToList())
            {
                if (d.Item2 > Time.exactTime + 1e-6)
                    continue;
                destroys.Remove(d);
                DestroyNow(d.Item1);
            }
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>
        /// Everything not kept goes, the scene is built and its active objects wake, then
        /// sceneLoaded is raised, before any Start.
        /// </summary>
        private static void LoadNow(string name)
        {
            foreach (Transform root in roots.ToList())
            {
                if (!root.gameObject.keepOnLoad)
                    DestroyNow(root.gameObject);
            }
            List<Transform> before = roots.ToList();
            building = Building.Scene;
            try { scenes[name](); }
            finally { building = Building.None; }
            foreach (Transform root in roots.ToList())
            {
                if (!before.Contains(root) && root.gameObject.activeInHierarchy)
                    Activate(root.gameObject);
            }
            SceneManager.RaiseLoaded(name);
        }

        internal static List<Transform> RootList(GameObject go) { return go.isAsset ? assetRoots : roots; }

        /// <summary>
        /// The live objects of the running scenes in tree order, prefabs left out.
        /// </summary>
        internal static IEnumerable<GameObject> LiveObjects(bool includeInactive)
        {
            foreach (Transform root in roots.ToList())
            {
                foreach (Transform t in root.Descendants(true))
                {
                    if (!t.gameObject.destroyed && (includeInactive || t.gameObject.activeInHierarchy))
                        yield return t.gameObject;
                }
            }
        }

        private static List<MonoBehaviour> Behaviours(bool activeOnly)
        {
            return LiveObjects(!activeOnly).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.awoken).ToList();
        }

        internal static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && mb != null && mb.gameObject.activeInHierarchy)
                Send(mb, "OnEnable");
        }

        /// <summary>
        /// An object that becomes active wakes: Awake the first time, then OnEnable, child by
        /// child.
        /// </summary>
        internal static void Activate(GameObject go)
        {
            if (building != Building.None || go.isAsset)
                return;
            foreach (Component c in go.components.ToList())
            {
                if (!go.activeInHierarchy)
                    return;
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.active)
                    Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            if (building != Building.None || go.isAsset)
                return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.awoken && mb.enabled)
                    Send(mb, "OnDisable");
                foreach (Coroutine c in coroutines.Where(c => c.owner == mb))
                    c.done = true;
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.active)
                    Deactivate(child.gameObject);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(Tuple.Create(obj, Time.exactTime + t));
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                    Deactivate(go);
                foreach (Transform t in go.transform.Descendants(true).ToList())
                {
                    foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>())
                    {
                        if (mb.awoken)
                            Send(mb, "OnDestroy");
                    }
                }
                foreach (Transform t in go.transform.Descendants(true).ToList())
                {
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components)
                        c.destroyed = true;
                }
                if (go.transform.parentTransform != null)
                    go.transform.parentTransform.children.Remove(go.transform);
                else
                    RootList(go).Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy)
                        Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
                obj.destroyed = true;
        }

        internal static Object Instantiate(Object original, Transform parent, bool atPosition, Vector3 position)
        {
            if ((object)original == null || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
                return (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Building previous = building;
            building = Building.Scene;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map)
                    CopyFields(pair.Key, pair.Value, map);
                if (parent != null)
                    copy.transform.SetParent(parent, false);
                if (atPosition)
                    copy.transform.position = position;
            }
            finally { building = previous; }
            if (copy.activeInHierarchy)
                Activate(copy);
            return original is Component ? map[original] : copy;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            bool rect = source.transform is RectTransform;
            GameObject go = new GameObject(source.name, rect ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = source.tag;
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPos = source.transform.localPos;
            go.transform.localEuler = source.transform.localEuler;
            go.transform.localScl = source.transform.localScl;
            if (rect)
                ((RectTransform)go.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>
        /// Copies a component's fields as the inspector holds them; references inside the copied
        /// tree point to the copies.
        /// </summary>
        private static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            if (!(source is Component) || source is Transform)
                return;
            for (Type t = source.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                // Every field is copied, private unserialized ones included, and a list or plain
                // class reference is shared with the source. Unity copies only serialized fields
                // and builds new instances of serialized lists and classes.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(source);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                        value = mapped;
                    else if (value is Events.UnityEventBase e)
                        value = e.Copy();
                    f.SetValue(copy, value);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            c.steppedFrame = frameCount;
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more)
            {
                c.done = true;
                return;
            }
            object current = c.routine.Current;
            if (current is WaitForSeconds w)
            {
                double at = Time.exactTime + w.seconds;
                c.ready = () => Time.exactTime + 1e-6 >= at;
            }
            else if (current is WaitUntil u)
                c.ready = u.predicate;
            else if (current is Coroutine other)
                c.ready = () => other.done;
            else
                c.ready = () => true;
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time)
        {
            invokes.Add(Tuple.Create(mb, name, Time.exactTime + time));
        }

        /// <summary>
        /// The most derived declaration of the name, of any access, as the engine finds its
        /// messages.
        /// </summary>
        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            if (methods.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                if (found != null)
                    break;
            }
            methods[key] = found;
            return found;
        }

        internal static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            if (FindMethod(mb.GetType(), name, args.Length) != null)
                Call(mb, name, args);
        }

        internal static object Call(MonoBehaviour mb, string name, object[] args)
        {
            MethodInfo method = FindMethod(mb.GetType(), name, args.Length);
            if (method == null)
                return null;
            object result = null;
            Guard(() => result = method.Invoke(mb, args));
            return result;
        }

        /// <summary>
        /// A script's exception is printed and the frame goes on, as the engine logs it.
        /// </summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                // Only the type, the message and the first stack line are printed; Unity's console
                // shows the full stack trace of an exception it logs.
                string frame = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
                Console.WriteLine("[error] " + e.GetType().Name + ": " + e.Message + " " + frame);
            }
        }
    }
}
