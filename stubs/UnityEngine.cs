// Stand-in for the Unity engine, not Unity itself: the plain part of the UnityEngine API that the
// game's scripts and the example call. Objects live in one scene list, a destroyed Object compares
// equal to null, and Host.Frame runs one frame (Awake, Start, Update); Instantiate wakes the copy
// at once. Positions follow the parent's position; rotation is kept per object.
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
        public string name;
        internal bool destroyed;

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.Live().SelectMany(g => g.components).OfType<T>().ToArray();
        }

        public static void Destroy(Object obj)
        {
            // Only GameObjects can be destroyed here: passing a component throws
            // InvalidCastException, whereas Unity removes just that component. Destruction is also
            // immediate, while Unity waits until the end of the current frame.
            GameObject go = (GameObject)obj;
            go.transform.SetParent(null);
            go.DestroyTree();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = copy is GameObject go ? go.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        /// <summary>Copies the object with its components and children; references inside the copy
        /// point at the copied parts.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            source.CopyTree(map, null);
            foreach (Object part in map.Values)
            {
                for (Type t = part.GetType(); t != typeof(Component) && t != typeof(GameObject); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(part, Remap(f.GetValue(part), map));
                    }
                }
            }
            // As in Unity, an instantiated active object wakes at once.
            foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy).ToList())
            {
                b.awoken = true;
                Host.Call(b, "Awake");
            }
            return (T)map[original];
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        /// <summary>Stand-in only: a prefab asset, kept out of the running scene.</summary>
        public bool isAsset;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            scene.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        /// <summary>
        /// Only sets the flag; Unity also calls OnEnable or OnDisable, and Awake on a first
        /// activation.
        /// </summary>
        public void SetActive(bool value) { active = value; }
        public bool CompareTag(string value) { return tag == value; }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Host.Frame, whereas Unity calls it at once when the object
            // is active.
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        /// <summary>Calls the named method, private ones too, on each component that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToList())
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // A name that no component has is skipped silently; Unity's default SendMessage
                // logs an error when nothing receives it.
                if (m != null) Host.Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        public static GameObject Find(string name) { return Live().FirstOrDefault(g => g.name == name); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Live().Where(g => g.tag == tag).ToArray(); }

        internal static List<GameObject> Live()
        {
            return scene.Where(g => !g.transform.root.gameObject.isAsset && g.activeInHierarchy).ToList();
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map, Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, layer = layer, active = active };
            copy.transform.SetParent(parent);
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components.Skip(1))
            {
                Component clone = c.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b) b.awoken = b.started = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.CopyTree(map, copy.transform);
            return copy;
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyTree();
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => b.awoken)) Host.Call(b, "OnDestroy");
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            scene.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public bool CompareTag(string value) { return gameObject.CompareTag(value); }
        internal Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    public class Transform : Component
    {
        Vector3 localPosition;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }
        public Transform root { get { return parent == null ? this : parent.root; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            position = world;
        }

        public void Rotate(Vector3 eulerAngles)
        {
            rotation = rotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Empty, so parameters are not stored, unlike in Unity's Animator.
        /// </summary>
        public void SetBool(string name, bool value) { }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// No sound plays, and isPlaying never turns back off, whereas Unity clears it when the
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics
    {
        /// <summary>True where the segment crosses an enabled box collider on a layer in the mask.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            // Only BoxColliders count, as axis-aligned boxes that ignore the object's rotation.
            // Unity tests every collider shape and rotation, and does not report a collider the
            // line starts inside, which this test does.
            foreach (BoxCollider box in GameObject.Live().SelectMany(g => g.GetComponents<BoxCollider>()))
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Vector3 min = box.transform.position + box.center - box.size * 0.5f, max = min + box.size;
                float enter = 0, exit = 1;
                for (int axis = 0; axis < 3 && enter <= exit; axis++)
                {
                    float from = start[axis], step = end[axis] - start[axis];
                    if (Math.Abs(step) < 1e-6f)
                    {
                        if (from < min[axis] || from > max[axis]) exit = -1;
                        continue;
                    }
                    float t1 = (min[axis] - from) / step, t2 = (max[axis] - from) / step;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit) return true;
            }
            return false;
        }
    }

    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime;
        public static float timeScale = 1;
    }

    /// <summary>Stand-in only: what Unity's player loop does for one frame.</summary>
    public static class Host
    {
        public static void Frame(float seconds = 0.02f)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = GameObject.Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
            foreach (MonoBehaviour b in live.Where(b => !b.started && b.enabled)) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in live.Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy)) Call(b, "Update");
        }

        internal static void Call(MonoBehaviour b, string method)
        {
            if (b.destroyed) return;
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m != null) Invoke(b, m, null);
        }

        internal static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine(message); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>
        /// Values live only in memory for the process; Unity writes PlayerPrefs to disk and keeps
        /// them between runs.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        /// <summary>
        /// Never returns max, while Unity's float Range can return it.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Mathf
    {
        public static float Min(float a, float b) { return Math.Min(a, b); }
    }

    public static class Application
    {
        /// <summary>Stand-in only: the last address asked for.</summary>
        public static string openedURL;
        /// <summary>
        /// Opens nothing, unlike Unity: the address is only kept and logged.
        /// </summary>
        public static void OpenURL(string url) { openedURL = url; Debug.Log("OpenURL: " + url); }
    }

    public class HideInInspector : Attribute { }

    public class Header : Attribute
    {
        public Header(string header) { }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public float this[int axis] { get { return axis == 0 ? x : axis == 1 ? y : z; } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
        static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        internal static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z), t = 2 * Cross(u, v);
            return v + q.w * t + Cross(u, t);
        }
        public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        /// <summary>Degrees, applied in Unity's order: z, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
        }

        static Quaternion Axis(float degrees, float ax, float ay, float az)
        {
            double half = degrees * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.Rotate(q, v); }
    }
}
