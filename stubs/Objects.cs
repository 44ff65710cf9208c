// Stand-in for the Unity engine's object model (UnityEngine): Object with the engine's null rule,
// GameObject, Component, Transform and MonoBehaviour with its lifecycle and coroutines. The world
// they live in is the one static Engine (Engine.cs), which the example drives.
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

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b) return !a && !b;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o && this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Done at the end of the frame.</summary>
        public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = target is GameObject g ? g.transform : ((Component)target).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject g in Engine.objects.ToList())
            {
                if (!g.activeInHierarchy) continue;
                if (typeof(T) == typeof(GameObject)) return g as T;
                T found = g.GetComponent<T>();
                if (found) return found;
            }
            return null;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, parent, map);
            copy.name = source.name + "(Clone)";
            if (!Engine.building && copy.activeInHierarchy)
                foreach (GameObject g in copy.Hierarchy().Where(g => g.activeInHierarchy)) g.Enable();
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Instantiate(original, parent);
            Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        /// <summary>Copies the hierarchy with its components and points references inside it at the copy.</summary>
        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var made = new List<Component>();
            GameObject root = CopyObject(source, parent, map, made);
            foreach (Component c in made)
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(c);
                        if (value is Array array)
                        {
                            var copy = (Array)array.Clone();
                            for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
                            f.SetValue(c, copy);
                        }
                        else if (value is IList list)
                        {
                            var copy = (IList)Activator.CreateInstance(value.GetType());
                            foreach (object item in list) copy.Add(Map(item, map));
                            f.SetValue(c, copy);
                        }
                        else if (value is IDictionary)
                            f.SetValue(c, Activator.CreateInstance(value.GetType(), value));
                        else
                            f.SetValue(c, Map(value, map));
                    }
                }
            }
            return root;
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            return value is Object o && map.TryGetValue(o, out Object copy) ? copy : value;
        }

        static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> made)
        {
            var g = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            g.transform.SetParent(parent, false);
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (Component c in source.components.Skip(1))
            {
                // MemberwiseClone copies every field, private and NonSerialized ones included.
                // Unity's Instantiate copies only serialized fields and leaves the rest at the
                // values a new instance starts with.
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = g;
                if (copy is MonoBehaviour b) b.awoken = b.started = false;
                g.components.Add(copy);
                map[c] = copy;
                made.Add(copy);
            }
            foreach (Transform child in source.transform.children) CopyObject(child.gameObject, g.transform, map, made);
            return g;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent, asset;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string t) { return tag == t; }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>()
        {
            return Hierarchy().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (!Engine.building && !asset && activeInHierarchy && c is MonoBehaviour b) b.Enable();
            return c;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            List<GameObject> wasActive = Hierarchy().Where(g => g.activeInHierarchy).ToList();
            activeSelf = value;
            if (Engine.building || asset) return;
            foreach (GameObject g in Hierarchy())
            {
                if (g.activeInHierarchy && !wasActive.Contains(g)) g.Enable();
                else if (!g.activeInHierarchy && wasActive.Contains(g)) g.Send("OnDisable");
            }
        }

        /// <summary>Calls the method of that name on each script of this object, private ones too.</summary>
        public void SendMessage(string methodName) { Send(methodName); }

        /// <summary>
        /// SendMessage goes through here, so a method name that no script has is skipped silently.
        /// Unity's SendMessage by default logs an error when it finds no receiver.
        /// </summary>
        internal void Send(string method, object arg = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Call(method, arg);
        }

        internal void Enable()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Enable();
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.Hierarchy()) yield return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } }

        public bool CompareTag(string t) { return gameObject.CompareTag(t); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// This starts on an inactive GameObject too, whereas Unity refuses to start a coroutine on
        /// an inactive GameObject and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            c.Step();
            return c;
        }

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (!destroyed && gameObject.activeInHierarchy) Call("OnEnable");
        }

        internal void Call(string method, object arg = null)
        {
            Type type = GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, method)] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wakeTime;
        internal int lastFrame;

        /// <summary>Runs to the next yield; a coroutine goes on only on a later frame.</summary>
        internal void Step()
        {
            lastFrame = Engine.frameCount;
            Engine.coroutines.Remove(this);
            if (!routine.MoveNext()) return;
            // Only WaitForSeconds delays by time; any other yielded value resumes on a later
            // frame. That includes a Coroutine returned by StartCoroutine, which Unity would wait
            // on until it finishes.
            wakeTime = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0);
            Engine.coroutines.Add(this);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (!worldPositionStays) return;
            position = p;
            rotation = r;
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }

        /// <summary>The world scale, with rotations left out.</summary>
        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localRotation * Vector3.Scale(localScale, p) + localPosition;
            return parent == null ? local : parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parent == null ? p : parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        /// <summary>
        /// Only a direct child's name is matched, so a path such as "a/b" finds nothing here, while
        /// Unity's Find follows a slash-separated path through descendants.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }
        public Transform FindChild(string n) { return Find(n); }
    }
}
