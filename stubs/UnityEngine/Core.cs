// Stand-in for the game engine's object model (UnityEngine): objects, components, the scene, messages
// and coroutines, with the host class Engine that plays frames. A plain object model, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed or missing object equals null and is false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<object, object>();
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            // The copy keeps the original's name, whereas Unity appends (Clone) to it.
            GameObject clone = Clone(source, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, map);
            clone.active = source.active;
            Engine.Awaken(clone);
            return (Object)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            // Inactive until the whole copy is made, so that no Awake sees it half done.
            var clone = new GameObject(source.name) { tag = source.tag, active = false };
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (var component in source.components.Where(k => !(k is Transform)))
                map[component] = clone.Attach((Component)Activator.CreateInstance(component.GetType()));
            foreach (var child in source.transform.children)
            {
                GameObject copy = Clone(child.gameObject, map);
                copy.active = child.gameObject.active;
                copy.transform.SetParent(clone.transform);
            }
            return clone;
        }

        // Copies what the engine would serialize: fields below Component, with references into the
        // cloned tree pointed at their copies, and lists, arrays and serializable classes copied.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Every instance field goes through here, private and non-serialized ones included,
            // whereas Unity's Instantiate copies only serialized fields, which are public ones or
            // those marked SerializeField.
            for (var type = from.GetType(); type != typeof(Component) && type != typeof(object); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(to, Copy(field.GetValue(from), map));
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Copy(copy.GetValue(i), map), i);
                return copy;
            }
            var type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(Copy(item, map));
                return list;
            }
            if (type.IsClass && type.IsSerializable && !(value is Object) && !(value is string))
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        // Destroyed at the end of the frame.
        public static void Destroy(Object obj) { Engine.toDestroy.Add(obj); }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.objects.Add(this);
        }

        internal Component Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            return component;
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            active = value;
            Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = (T)Attach(new T());
            Engine.Awaken(this);
            return component;
        }

        public T GetComponent<T>() where T : class { return components.FirstOrDefault(c => c is T && !c.destroyed) as T; }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            var found = components.OfType<T>().ToList();
            foreach (var child in transform.children.Where(t => t.gameObject.activeInHierarchy))
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        // Calls the method of that name, private ones too, on every component of this object.
        public void SendMessage(string methodName, object value = null)
        {
            // If no component has a method of that name, nothing happens. Unity's SendMessage,
            // whose default options require a receiver, logs an error in that case.
            foreach (var component in components.ToArray())
            {
                MethodInfo method = Engine.Method(component.GetType(), methodName);
                if (method != null) Engine.Invoke(method, component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        /// <summary>
        /// This matches the name alone, whereas Unity also accepts a path with / that it follows
        /// down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return owner.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(coroutine);
            Engine.Resume(coroutine);
            return coroutine;
        }

        // Stops the coroutine running that very iterator: a new iterator stops nothing.
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var coroutine in Engine.coroutines.Where(c => c.routine == routine)) coroutine.done = true;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal Func<bool> ready;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Keeps the local position, rotation and scale under the new parent.
        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        /// <summary>
        /// Local position, rotation and scale stay as they were, whereas Unity's one-argument
        /// SetParent keeps the world position and changes the local values.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            Engine.Awaken(gameObject);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// This searches only direct children by name, whereas Unity's Find also accepts a path
        /// with / to search deeper.
        /// </summary>
        public Transform Find(string childName) { return children.FirstOrDefault(c => c.name == childName); }
        public Transform FindChild(string childName) { return Find(childName); }

        public Quaternion rotation { get { return parent == null ? localRotation : parent.rotation * localRotation; } }
        public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 local = Quaternion.Inverse(parent.rotation) * (value - parent.position), scale = parent.lossyScale;
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            Vector3 moved = point + turn * (position - point);
            Quaternion world = turn * rotation;
            localRotation = parent == null ? world : Quaternion.Inverse(parent.rotation) * world;
            position = moved;
        }
    }

    /// <summary>The host's side: plays frames, resets the scene, holds the keys.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static double time;
        internal static int frame;
        internal static object levelToLoad;
        static double fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>One frame of the given length.</summary>
        public static void Step(float deltaTime = 0.02f)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            Input.NextFrame();
            var actions = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (var action in actions) action();

            var live = Live().ToList();
            foreach (var component in live.Where(c => !c.started && IsLive(c)))
            {
                component.started = true;
                Call(component, "Start");
            }
            for (fixedTime += deltaTime; fixedTime >= 0.02 - 1e-9; fixedTime -= 0.02)
                CallAll(live, "FixedUpdate");
            CallAll(live, "Update");
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.owner == null || !coroutine.owner.gameObject.activeInHierarchy) coroutine.done = true;
                else if (!coroutine.done && coroutine.ready()) Resume(coroutine);
            }
            coroutines.RemoveAll(c => c.done);
            CallAll(live, "LateUpdate");
            AudioSource.Mix(deltaTime);
            Microphone.Record(deltaTime);

            var destroyed = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (var obj in destroyed) Destroy(obj);
            if (levelToLoad != null)
            {
                Clear();
                Application.Loaded(levelToLoad);
                levelToLoad = null;
            }
        }

        /// <summary>Frames of 0.02 s until that much time has passed.</summary>
        public static void Run(float seconds)
        {
            for (double end = time + seconds - 1e-6; time < end;) Step();
        }

        /// <summary>An empty scene at time 0.</summary>
        public static void Reset()
        {
            Clear();
            toDestroy.Clear();
            nextFrame.Clear();
            time = fixedTime = 0;
            frame = 0;
            levelToLoad = null;
            Input.Clear();
            Application.Loaded(0);
            PlayerPrefs.Reload();
            Microphone.End(null);
        }

        /// <summary>What Input.GetKey and GetKeyDown see from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool down) { Input.Set(key, down); }

        static void Clear()
        {
            foreach (var root in objects.Where(g => g.transform.parent == null).ToList()) Destroy(root);
            coroutines.Clear();
        }

        static IEnumerable<Component> Live() { return objects.SelectMany(g => g.components).Where(IsLive); }

        static bool IsLive(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled); }

        static void CallAll(List<Component> live, string message)
        {
            foreach (var component in live.Where(c => c.started && IsLive(c))) Call(component, message);
        }

        static void Destroy(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) Destroy(child.gameObject);
                foreach (var component in go.components.ToList()) Destroy(component);
                go.transform.SetParent(null);
                objects.Remove(go);
            }
            else if (obj is Component component)
            {
                if (component.awoken) Call(component, "OnDestroy");
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        // Awake for the components of an active object (and its children) that haven't had it.
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var component in go.components.Where(c => !c.awoken).ToList())
            {
                component.awoken = true;
                Call(component, "Awake");
            }
            foreach (var child in go.transform.children.ToList()) Awaken(child.gameObject);
        }

        internal static void Resume(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext()) { coroutine.done = true; return; }
            object current = coroutine.routine.Current;
            int yieldFrame = frame;
            double until = current is WaitForSeconds wait ? time + wait.seconds - 1e-6 : 0;
            if (current is WaitForSeconds) coroutine.ready = () => time >= until;
            else if (current is Coroutine nested) coroutine.ready = () => nested.done;
            else if (current is WWW www) coroutine.ready = () => www.isDone;
            else coroutine.ready = () => frame > yieldFrame;
        }

        internal static IEnumerable<Component> Receivers(string message)
        {
            return Live().Where(c => c.started && Method(c.GetType(), message) != null).ToList();
        }

        internal static void Call(Component component, string message, params object[] args)
        {
            MethodInfo method = Method(component.GetType(), message);
            if (method != null) Invoke(method, component, args.Length == 0 ? null : args);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 2);
            return methods[(type, name)] = found;
        }

        internal static void Invoke(MethodInfo method, object target, object[] args)
        {
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}
