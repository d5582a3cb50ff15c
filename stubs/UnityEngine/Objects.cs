// Stand-in for the game engine's object model (UnityEngine): objects, game objects, components,
// behaviours and the transform tree. Only the members the game's scripts call; the engine itself is
// not rebuilt. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// A destroyed object equals null, as the engine's objects do.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null)
                return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // This marks the root of whatever hierarchy the target is in, whereas Unity applies
            // DontDestroyOnLoad only to root objects and warns on others.
            if (go != null)
                go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, false, Vector3.zero); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null, false, Vector3.zero); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent, false, Vector3.zero); }

        /// <summary>
        /// The rotation argument is ignored here; Unity gives the copy that rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Instantiate(original, null, true, position); }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.LiveObjects(false))
            {
                foreach (Component c in go.components)
                {
                    if (c is T t)
                        return t;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;
        internal bool keepOnLoad;
        private Transform ownTransform;

        public string tag = "Untagged";

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Contains(typeof(RectTransform));
            ownTransform = rect ? new RectTransform() : new Transform();
            ownTransform.gameObject = this;
            this.components.Add(ownTransform);
            isAsset = Engine.building == Engine.Building.Asset;
            Engine.RootList(this).Add(ownTransform);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                    AddComponent(type);
            }
        }

        public Transform transform { get { return ownTransform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = ownTransform; t != null; t = t.parentTransform)
                {
                    if (!t.gameObject.active)
                        return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool wasActive = activeInHierarchy;
            active = value;
            bool nowActive = activeInHierarchy;
            if (!wasActive && nowActive)
                Engine.Activate(this);
            else if (wasActive && !nowActive)
                Engine.Deactivate(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                    return t;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        /// <summary>
        /// Self first, then the children depth first in sibling order; inactive objects are
        /// skipped unless asked for.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            foreach (Transform t in ownTransform.Descendants(true))
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                    continue;
                result.AddRange(t.gameObject.components.OfType<T>());
            }
            return result.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (Engine.building == Engine.Building.None && !isAsset && activeInHierarchy)
                Engine.Wake(c);
            return c;
        }

        /// <summary>
        /// Finds an active object by name anywhere in the running scene.
        /// </summary>
        public static GameObject Find(string name)
        {
            // A name with slashes is compared as a whole here, whereas Unity reads it as a path
            // through the hierarchy.
            return Engine.LiveObjects(false).FirstOrDefault(g => g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Any tag string is accepted here; Unity throws for a tag not defined in its tag
            // manager.
            return Engine.LiveObjects(false).Where(g => g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject ownerObject;

        public GameObject gameObject { get { return ownerObject; } internal set { ownerObject = value; } }

        public Transform transform { get { return ownerObject.transform; } }

        public override string name { get { return ownerObject.name; } set { ownerObject.name = value; } }

        public string tag { get { return ownerObject.tag; } set { ownerObject.tag = value; } }

        public T GetComponent<T>() { return ownerObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return ownerObject.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return ownerObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
                    Engine.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        /// <summary>
        /// Starts the named method as a coroutine; a method that returns nothing just runs.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            object result = Engine.Call(this, methodName, new object[0]);
            return result is IEnumerator routine ? StartCoroutine(routine) : null;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Vector3 localEuler;
        internal Vector3 localScl = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        /// <summary>
        /// A direct child by name, active or not.
        /// </summary>
        public Transform Find(string n)
        {
            // A name with slashes is compared whole, whereas Unity's Transform.Find follows it as
            // a path down several levels.
            return children.FirstOrDefault(c => c.name == n);
        }

        public void SetAsLastSibling() { Siblings().Remove(this); Siblings().Add(this); }

        public void SetAsFirstSibling() { Siblings().Remove(this); Siblings().Insert(0, this); }

        private List<Transform> Siblings()
        {
            return parentTransform != null ? parentTransform.children : Engine.RootList(gameObject);
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this)
                throw new InvalidOperationException("A transform can't be its own parent: " + name);
            Vector3 pos = position;
            float z = WorldZ();
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            Siblings().Remove(this);
            parentTransform = p;
            Siblings().Add(this);
            // Only the world z angle is kept when worldPositionStays is true, and the x and y
            // angles stay local; Unity keeps the whole world rotation.
            if (worldPositionStays)
            {
                position = pos;
                localEuler.z = z - (p == null ? 0 : p.WorldZ());
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool nowActive = gameObject.activeInHierarchy;
            if (!wasActive && nowActive)
                Engine.Activate(gameObject);
            else if (wasActive && !nowActive)
                Engine.Deactivate(gameObject);
        }

        private static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        internal float WorldZ() { return localEuler.z + (parentTransform == null ? 0 : parentTransform.WorldZ()); }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 localEulerAngles { get { return localEuler; } set { localEuler = value; } }

        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null)
                    return localScl;
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
            }
        }

        public Vector3 eulerAngles
        {
            // Only the z angle is combined with the parents' angles; x and y come back as local
            // angles, unlike Unity, which gives the full world rotation.
            get { return new Vector3(localEuler.x, localEuler.y, Mathf.Repeat(WorldZ(), 360f)); }
            set { localEuler = new Vector3(value.x, value.y, value.z - (parentTransform == null ? 0 : parentTransform.WorldZ())); }
        }

        /// <summary>
        /// World position: the parent's position plus the local position scaled and turned by the
        /// parent.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set
            {
                if (parentTransform == null)
                {
                    localPos = value;
                    return;
                }
                // Rotation here is about z alone, so a parent's x or y angle has no effect on
                // positions, unlike in Unity.
                Vector3 d = Vector3.RotateZ(value - parentTransform.position, -parentTransform.WorldZ());
                Vector3 s = parentTransform.lossyScale;
                localPos = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }

        public Vector3 TransformPoint(Vector3 local)
        {
            Vector3 s = lossyScale;
            return position + Vector3.RotateZ(new Vector3(local.x * s.x, local.y * s.y, local.z * s.z), WorldZ());
        }

        internal IEnumerable<Transform> Descendants(bool self)
        {
            if (self)
                yield return this;
            foreach (Transform c in children.ToList())
            {
                foreach (Transform d in c.Descendants(true))
                    yield return d;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal Func<bool> ready;
        internal int steppedFrame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitUntil
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }
}
