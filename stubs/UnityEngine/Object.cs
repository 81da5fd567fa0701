// Stand-in for the game engine's object model (UnityEngine), written from what src/ calls: objects,
// game objects, components, behaviours and transforms. The frame loop that drives them is Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>A destroyed object equals null, as the engine's does.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        /// <summary>
        /// Here only the same reference is Equal, so a destroyed object is not Equal to null.
        /// Unity's Equals compares as its == does, where a destroyed object does equal null.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Clones the whole object, the component's or the game object's, with its children.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            return (T)Host.Clone(original, position, rotation, parent);
        }

        /// <summary>Destroys the game object at the end of the frame, or <paramref name="t"/> seconds later.</summary>
        public static void Destroy(Object obj, float t = 0) { Host.destroys.Add((obj, Host.time + t)); }

        /// <summary>The game destroys and keeps whole game objects only.</summary>
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).keep = true; }

        /// <summary>
        /// Gives the bare name. Unity's ToString adds the type in brackets, as in "name
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;
        internal bool keep;

        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            this.isAsset = isAsset;
            transform = new Transform { owner = this };
            components.Add(transform);
            if (!isAsset) { Host.objects.Add(this); }
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !isAsset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) { return; }
            active = value;
            if (value) { Host.Awake(this); }
            else { Host.Halt(this); }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            components.Add(component);
            if (activeInHierarchy) { Host.Awake(component); }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) { if (c is T t) { return t; } }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components) { if (c is T t) { found.Add(t); } }
            return found.ToArray();
        }

        /// <summary>Calls the method on every script of this object; an inactive object gets no message.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) { return; }
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                received |= Host.Call(c, methodName, value);
            }
            if (!received) { Debug.LogError("SendMessage " + methodName + " has no receiver!"); }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain property, so setting it runs no OnEnable or OnDisable, as Unity's does.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Invocation> invokes = new List<Invocation>();

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Host.coroutines.Add(coroutine);
            coroutine.Run();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Host.FindMethod(GetType(), methodName).Invoke(this, null));
        }

        /// <summary>Stops the routine; starting the same IEnumerator again resumes it where it stopped.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Host.coroutines)
            {
                if (c.owner == this && c.routine == routine) { c.done = true; }
            }
        }

        public void Invoke(string methodName, float time) { invokes.Add(new Invocation(methodName, Host.time + time, -1)); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new Invocation(methodName, Host.time + time, repeatRate));
        }

        public void CancelInvoke() { invokes.Clear(); }
    }

    internal class Invocation
    {
        public readonly string method;
        public double at;
        public readonly float rate;

        public Invocation(string method, double at, float rate) { this.method = method; this.at = at; this.rate = rate; }
    }

    /// <summary>Position, rotation about z and scale, relative to the parent.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal float localAngle;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                float worldAngle = WorldAngle;
                if (parentTransform != null) { parentTransform.children.Remove(this); }
                parentTransform = value;
                if (value != null) { value.children.Add(this); }
                position = worldPosition;
                // Position and angle are carried over, but localScale stays as it was, so under a
                // scaled parent the world scale changes. Unity's parent setter also adjusts
                // localScale to keep the world scale.
                localAngle = worldAngle - (value == null ? 0 : value.WorldAngle);
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return new Quaternion(WorldAngle); }
            set { localAngle = value.angle - (parentTransform == null ? 0 : parentTransform.WorldAngle); }
        }

        /// <summary>Read back in 0 to 360; only z counts.</summary>
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = new Quaternion(value.z); }
        }

        float WorldAngle { get { return localAngle + (parentTransform == null ? 0 : parentTransform.WorldAngle); } }

        Vector3 TransformPoint(Vector3 point)
        {
            Vector3 scaled = new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
            double a = localAngle * Math.PI / 180;
            Vector3 local = new Vector3((float)(scaled.x * Math.Cos(a) - scaled.y * Math.Sin(a)),
                (float)(scaled.x * Math.Sin(a) + scaled.y * Math.Cos(a)), scaled.z) + localPosition;
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 p = (parentTransform == null ? world : parentTransform.InverseTransformPoint(world)) - localPosition;
            double a = -localAngle * Math.PI / 180;
            return new Vector3((float)(p.x * Math.Cos(a) - p.y * Math.Sin(a)) / localScale.x,
                (float)(p.x * Math.Sin(a) + p.y * Math.Cos(a)) / localScale.y, p.z / localScale.z);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T instance = (T)Activator.CreateInstance(typeof(T), true);
            // The new instance is named after its type. In Unity a new ScriptableObject's name is
            // empty.
            instance.name = typeof(T).Name;
            return instance;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is dropped, so AddComponent here adds none of the required components,
        /// which Unity adds along with the requested one.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }

    /// <summary>A private field that is copied when the object is cloned, as public fields are.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
