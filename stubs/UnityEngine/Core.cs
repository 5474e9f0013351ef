// Stand-in for the Unity engine: objects, components, their life cycle, transforms, coroutines,
// invokes, scene loading and the frame loop. Engine is the host's part that Unity itself plays.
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
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Clone(original, position, rotation);
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (!IsNull(obj))
            {
                Engine.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Engine.now + t));
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // For a component or a child object this keeps its whole root hierarchy across loads,
            // unlike Unity, which only keeps root objects and warns when handed one that has a
            // parent.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.FindAll<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool dontDestroy;
        Transform transformValue;

        /// <summary>
        /// Any string is taken as a tag here; in Unity, setting a tag that is not in the project's
        /// tag list throws, and comparing against one logs an error.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform
        {
            get { return transformValue; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transformValue.parent == null || transformValue.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue != value)
            {
                activeSelfValue = value;
                Engine.SyncTree(this);
            }
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            Engine.components.Add(c);
            if (c is Transform)
            {
                transformValue = (Transform)c;
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.type) == null)
                {
                    AddComponent(req.type);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Serialization.ApplyDefaults(c, 0);
            Attach(c);
            Engine.SyncComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            if (includeInactive || go.activeInHierarchy)
            {
                found.AddRange(go.components.OfType<T>());
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, found, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            // The name must match whole; Unity's GameObject.Find also reads a name containing '/'
            // as a path down the hierarchy, which this search does not.
            return Engine.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, live, started;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public bool CompareTag(string value)
        {
            return owner.CompareTag(value);
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    Engine.SyncComponent(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Engine.Routine r = new Engine.Routine { owner = this, body = routine };
            Engine.routines.Add(r);
            Engine.Advance(r);
            return new Coroutine();
        }

        public void StopAllCoroutines()
        {
            Engine.routines.RemoveAll(r => r.owner == this);
        }

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, -1);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // A repeatRate of zero or less gives a single call here, which is how Invoke works;
            // Unity's InvokeRepeating rejects such a rate with an exception. A name with no
            // matching method is dropped silently when due, where Unity logs that the method
            // couldn't be called.
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Engine.now + time, rate = repeatRate });
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentValue;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return parentValue == null ? this : parentValue.root; }
        }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.position + parentValue.rotation * Vector3.Scale(parentValue.lossyScale, localPosition); }
            set { localPosition = parentValue == null ? value : Divide(Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position), parentValue.lossyScale); }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
            }
            parentValue = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = p == null ? scale : Divide(scale, p.lossyScale);
            }
            Engine.SyncTree(gameObject);
        }

        public Transform Find(string n)
        {
            // Only direct children are searched, by exact name; Unity's Transform.Find also takes
            // a path of names separated by '/' to reach deeper children.
            return children.FirstOrDefault(c => c.name == n);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These fields are stored apart from localPosition here, so setting one moves nothing
        /// else; in Unity, anchoredPosition and the offsets are tied to the transform's position
        /// and size.
        /// </summary>
        public Vector2 anchoredPosition;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class MultilineAttribute : Attribute
    {
    }

    public class SpaceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    /// <summary>
    /// Unity's serialization rules: which fields an inspector holds, their defaults, and the deep
    /// copy that Instantiate makes of them.
    /// </summary>
    static class Serialization
    {
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serializable(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        static bool Serializable(Type t)
        {
            // An array or list whose elements are themselves arrays or lists passes this check,
            // unlike Unity, which does not serialize such nested collections; a multi-dimensional
            // array fails here as it does there.
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            }
            if (t.IsGenericType)
            {
                return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        static bool PlainClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        internal static void ApplyDefaults(object target, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(target) != null || depth > 7)
                {
                    continue;
                }
                if (t.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (t.IsGenericType || PlainClass(t))
                {
                    object value = Activator.CreateInstance(t);
                    ApplyDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        internal static void Copy(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object copy;
                return map.TryGetValue(o, out copy) ? copy : o;
            }
            Type t = value.GetType();
            if (t.IsArray)
            {
                Array a = (Array)value;
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                }
                return n;
            }
            if (value is IList && t.IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    n.Add(CopyValue(item, map, depth + 1));
                }
                return n;
            }
            if (PlainClass(t) && depth < 8)
            {
                object n = Activator.CreateInstance(t);
                Copy(value, n, map, depth + 1);
                return n;
            }
            // A [Serializable] struct is copied as a whole here, so any list, array or class
            // instance inside it stays shared between the clone and the original; Unity's
            // Instantiate gives the clone its own copies of them.
            return value;
        }
    }

    /// <summary>
    /// The host's side of the engine: the frame loop and the registries behind it.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double due;
        }

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
        }

        const double Epsilon = 1e-5;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static double now;
        static int frame;
        static bool building;

        public static bool HasQuit { get; internal set; }

        /// <summary>
        /// One frame: time, pending Starts, Updates, due invokes and coroutines, physics, then the
        /// end of the frame (due destroys and a pending scene load).
        /// </summary>
        public static void Step(float seconds)
        {
            frame++;
            // deltaTime is the given seconds times timeScale, with no upper limit; Unity clamps it
            // to Time.maximumDeltaTime, a third of a second by default.
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;

            List<Component> pending;
            while ((pending = components.Where(c => !c.started && c.live && c is MonoBehaviour).ToList()).Count > 0)
            {
                foreach (Component c in pending)
                {
                    if (c.live && !c.started)
                    {
                        c.started = true;
                        Send(c, "Start");
                    }
                }
            }
            foreach (Component c in components.ToList())
            {
                if (c.live && c.started)
                {
                    Send(c, "Update");
                }
            }
            foreach (Invocation i in invokes.ToList())
            {
                if (invokes.Contains(i) && now >= i.due - Epsilon)
                {
                    if (i.rate > 0)
                    {
                        i.due += i.rate;
                    }
                    else
                    {
                        invokes.Remove(i);
                    }
                    Send(i.owner, i.method);
                }
            }
            foreach (Routine r in routines.ToList())
            {
                if (routines.Contains(r) && frame > r.frame && now >= r.due - Epsilon)
                {
                    Advance(r);
                }
            }
            // Physics runs here once per frame with the whole frame's deltaTime, after Updates,
            // invokes and coroutines; Unity advances physics in fixed time steps before Update.
            Physics2D.Simulate(Time.deltaTime);
            DestroyDue();
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>
        /// Destroys every object, DontDestroyOnLoad ones too, and forgets pending loads, invokes,
        /// coroutines, input and time.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            components.Clear();
            routines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            SceneManagement.SceneManager.pending = null;
            Physics2D.contacts.Clear();
            Input.Reset();
            now = 0;
            frame = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            HasQuit = false;
        }

        internal static IEnumerable<T> FindAll<T>()
        {
            return components.Where(c => !c.destroyed && c.owner.activeInHierarchy).OfType<T>();
        }

        internal static void BuildScene(Action build)
        {
            int first = components.Count;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (Component c in components.Skip(first).ToList())
            {
                SyncComponent(c);
            }
            DestroyDue();
        }

        internal static void Send(Component c, string method, params object[] args)
        {
            if (c.destroyed)
            {
                return;
            }
            Type type = c.GetType();
            string key = type.FullName + "." + method + "/" + args.Length;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                }
                methods[key] = m;
            }
            if (m == null)
            {
                return;
            }
            try
            {
                IEnumerator routine = m.Invoke(c, args) as IEnumerator;
                if (routine != null)
                {
                    ((MonoBehaviour)c).StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
        }

        internal static void Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    routines.Remove(r);
                    return;
                }
            }
            catch (Exception e)
            {
                routines.Remove(r);
                Debug.LogError(e.ToString());
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.frame = frame;
            // Only WaitForSeconds delays by time; any other yielded value, including the Coroutine
            // that a nested StartCoroutine returns, resumes on the next frame, whereas Unity waits
            // for a yielded coroutine to finish.
            r.due = wait != null ? now + wait.seconds : 0;
        }

        /// <summary>
        /// Brings a component's life cycle in line with its object's state: Awake once when first
        /// active in the hierarchy, OnEnable and OnDisable as it goes live and back.
        /// </summary>
        internal static void SyncComponent(Component c)
        {
            if (building || c.destroyed || c is Transform)
            {
                return;
            }
            if (!c.owner.activeInHierarchy)
            {
                routines.RemoveAll(r => r.owner == c);
                if (c.live)
                {
                    c.live = false;
                    Send(c, "OnDisable");
                }
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            bool live = !c.destroyed && c.owner.activeInHierarchy && (b == null || b.enabled);
            if (live && !c.live)
            {
                c.live = true;
                Send(c, "OnEnable");
            }
            else if (!live && c.live)
            {
                c.live = false;
                Send(c, "OnDisable");
            }
        }

        internal static void SyncTree(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                SyncComponent(c);
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                SyncTree(child.gameObject);
            }
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            int first = components.Count;
            bool wasBuilding = building;
            building = true;
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    Serialization.Copy(pair.Key, pair.Value, map, 0);
                }
            }
            building = wasBuilding;
            foreach (Component c in components.Skip(first).ToList())
            {
                SyncComponent(c);
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfValue = source.activeSelf;
            Transform s = source.transform, t = go.transform;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            if (s is RectTransform)
            {
                ((RectTransform)t).anchoredPosition = ((RectTransform)s).anchoredPosition;
                ((RectTransform)t).offsetMin = ((RectTransform)s).offsetMin;
                ((RectTransform)t).offsetMax = ((RectTransform)s).offsetMax;
            }
            if (parent != null)
            {
                t.SetParent(parent, false);
            }
            map[source] = go;
            map[s] = t;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.Attach(n);
                    map[c] = n;
                }
            }
            foreach (Transform child in s.children)
            {
                CloneTree(child.gameObject, t, map);
            }
            return go;
        }

        static void DestroyDue()
        {
            foreach (KeyValuePair<Object, double> p in pendingDestroys.ToList())
            {
                if (now >= p.Value - Epsilon)
                {
                    pendingDestroys.Remove(p);
                    DestroyNow(p.Key);
                }
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                DestroyTree(go);
                go.transform.SetParent(null, false);
            }
            else if (component != null && !(component is Transform))
            {
                Forget(component);
                component.owner.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                Forget(c);
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                DestroyTree(child.gameObject);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>
        /// OnDisable if live, OnDestroy if awoken, then the component leaves every registry.
        /// </summary>
        static void Forget(Component c)
        {
            if (c.live)
            {
                c.live = false;
                Send(c, "OnDisable");
            }
            if (c.awoken)
            {
                Send(c, "OnDestroy");
            }
            c.destroyed = true;
            components.Remove(c);
            routines.RemoveAll(r => r.owner == c);
            invokes.RemoveAll(i => i.owner == c);
        }

        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.ToList())
            {
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroy)
                {
                    DestroyNow(go);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pending;

        /// <summary>
        /// The build settings' scene list: a scene is its name and the builder that makes its objects.
        /// </summary>
        public static void Register(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void LoadScene(string sceneName)
        {
            if (!scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pending = sceneName;
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            string name = pending;
            pending = null;
            Engine.UnloadScene();
            Engine.BuildScene(scenes[name]);
        }
    }
}
