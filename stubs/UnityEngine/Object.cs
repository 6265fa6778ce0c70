// Stand-in for the Unity engine (not Unity's code): the object model the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool IsAlive { get { return !destroyed; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || !o.IsAlive; }

        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Engine.pendingDestroy.Add(obj);
        }

        /// <summary>Destroys the object once t seconds of game time have passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (obj) Engine.timedDestroy.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keepOnLoad = true;
        }

        /// <summary>A deep copy of a GameObject (or of the GameObject of a component), named "X(Clone)".</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // An original that is neither a GameObject nor a Component also ends up here, while
            // Unity can copy other objects such as ScriptableObjects.
            if (!source) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>();
            GameObject copy = source.CloneTree(null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Value is Component c) c.RemapReferences(map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (!Engine.building) copy.AwakeTree();
            if (original is Component oc) return map[oc] as Object;
            return copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool keepOnLoad;
        internal bool isPrefab;
        internal bool awoken;

        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfValue || destroyed) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        /// <summary>The legacy property: reads the hierarchy state, writes the object's own.</summary>
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            var before = transform.Tree().Where(t => t.gameObject.activeInHierarchy).ToList();
            activeSelfValue = value;
            Engine.ActivationChanged(before, transform);
        }

        /// <summary>Sets this object and every descendant.</summary>
        public void SetActiveRecursively(bool state)
        {
            var before = transform.Tree().Where(t => t.gameObject.activeInHierarchy).ToList();
            foreach (Transform t in transform.Tree()) t.gameObject.activeSelfValue = state;
            Engine.ActivationChanged(before, transform);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            foreach (Transform t in transform.Tree())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            foreach (Transform t in transform.Tree())
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components)
                        if (c is T found && !c.destroyed) list.Add(found);
            return list.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (awoken && activeInHierarchy && !Engine.building) Engine.Awake(c);
            return c;
        }

        public void SendMessage(string methodName) { Messages.Send(this, methodName, null); }
        public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value); }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null); }
        public void BroadcastMessage(string methodName, object value)
        {
            bool any = false;
            foreach (Transform t in transform.Tree().ToList())
                if (t.gameObject.activeInHierarchy) any |= Messages.Deliver(t.gameObject, methodName, value);
            if (!any) Messages.NoReceiver(this, methodName);
        }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy) any |= Messages.Deliver(t.gameObject, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Messages.NoReceiver(this, methodName);
        }

        /// <summary>The first active object by name, or by a path such as "a/b/c".</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            string rest = string.Join("/", parts.Skip(1));
            foreach (GameObject go in Engine.objects.ToList())
            {
                if (go.destroyed || go.isPrefab || go.name != parts[0]) continue;
                Transform found = rest.Length == 0 ? go.transform : go.transform.Find(rest);
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }

        internal GameObject CloneTree(Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(name) { tag = tag, activeSelfValue = activeSelfValue };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Component c in components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = c.CloneComponent();
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.CloneTree(copy.transform, map);
            return copy;
        }

        internal void AwakeTree()
        {
            foreach (Transform t in transform.Tree().ToList())
                if (t.gameObject.activeInHierarchy) Engine.AwakeObject(t.gameObject);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        internal override bool IsAlive { get { return !destroyed && gameObject != null && !gameObject.destroyed; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
        public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object value) { gameObject.BroadcastMessage(methodName, value); }
        public void SendMessageUpwards(string methodName, object value) { gameObject.SendMessageUpwards(methodName, value); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { gameObject.SendMessageUpwards(methodName, value, options); }

        internal virtual Component CloneComponent()
        {
            // MemberwiseClone copies every field, private ones included, and shares lists and
            // arrays with the source. Unity's Instantiate copies only serialized data, which gives
            // the copy its own serialized lists and leaves other fields at their initial values.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = null;
            copy.destroyed = false;
            return copy;
        }

        /// <summary>Fields that pointed into the copied hierarchy point into the copy.</summary>
        internal void RemapReferences(Dictionary<object, object> map)
        {
            for (Type t = GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(this);
                    // Only a field whose value is itself a copied object is redirected. An element
                    // of a list or array still points into the source, whereas Unity also remaps
                    // serialized references inside those.
                    if (v != null && map.TryGetValue(v, out object mapped)) f.SetValue(this, mapped);
                }
        }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (gameObject != null && gameObject.activeInHierarchy && gameObject.awoken && this is MonoBehaviour mb)
                    Messages.CallEvent(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string methodName)
        {
            if (cache.TryGetValue((type, methodName), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == methodName && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            cache[(type, methodName)] = m;
            return m;
        }

        internal static object Call(MonoBehaviour target, MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                if (value != null && !pt.IsInstanceOfType(value) && value is IConvertible) value = Convert.ChangeType(value, pt);
                args[0] = value;
            }
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        /// <summary>Calls an engine event (Awake, Update, ...) if the script defines it.</summary>
        internal static object CallEvent(MonoBehaviour target, string name, object value = null)
        {
            MethodInfo m = Find(target.GetType(), name);
            return m == null ? null : Call(target, m, value);
        }

        internal static bool Deliver(GameObject go, string methodName, object value)
        {
            bool any = false;
            foreach (Component c in go.components.ToList())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                MethodInfo m = Find(mb.GetType(), methodName);
                if (m == null) continue;
                any = true;
                object result = Call(mb, m, value);
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            return any;
        }

        internal static void Send(GameObject go, string methodName, object value)
        {
            if (!go.activeInHierarchy) return;
            if (!Deliver(go, methodName, value)) NoReceiver(go, methodName);
        }

        internal static void NoReceiver(GameObject go, string methodName)
        {
            Debug.LogError("SendMessage " + methodName + " has no receiver on " + go.name + "!");
        }
    }
}
