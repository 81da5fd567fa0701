// Stand-in for the game engine's player loop (UnityEngine), written from what src/ calls. Host is the
// host's part: the calls that the engine's editor, scenes and input would make, for the example, the
// tests and a person trying the game. They are listed in README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<string> scenes = new List<string>();
        internal static int activeScene;
        internal static int pendingScene = -1;
        internal static AsyncOperation pendingOperation;
        internal static double time;
        internal static float deltaTime;
        internal static int frame;
        static GameObject held;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs one frame of <paramref name="deltaTime"/> seconds of game time.</summary>
        public static void Step(float deltaTime = 0.02f)
        {
            frame++;
            Host.deltaTime = deltaTime;
            time += deltaTime;
            Input.keysDown.Clear();
            Input.keysDown.UnionWith(Input.keysNext);
            Input.keysNext.Clear();
            foreach (AsyncOperation operation in operations.ToArray()) { operation.Tick(); }
            operations.RemoveAll(o => o.isDone);

            foreach (Component c in LiveComponents())
            {
                if (!c.started && c.owner.activeInHierarchy && !(c is Behaviour b && !b.enabled))
                {
                    c.started = true;
                    Call(c, "Start", null);
                }
            }
            if (held != null) { SendMouse(held, "OnMouseDrag"); }
            foreach (Component c in LiveComponents())
            {
                if (!c.started || !c.owner.activeInHierarchy || c is Behaviour b && !b.enabled) { continue; }
                // Bodies move here once per frame, on the frame's deltaTime and before the
                // script's Update, whereas Unity moves them in its own physics step on a fixed
                // timestep; this stub also sends no FixedUpdate or LateUpdate, both of which Unity
                // calls.
                if (c is Rigidbody2D body) { body.Simulate(deltaTime); }
                Call(c, "Update", null);
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && coroutine.Ready) { coroutine.Run(); }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Component c in LiveComponents())
            {
                if (!(c is MonoBehaviour mono) || !c.owner.activeInHierarchy) { continue; }
                foreach (Invocation invocation in mono.invokes.ToArray())
                {
                    if (time < invocation.at - 1e-6 || !mono.invokes.Contains(invocation)) { continue; }
                    if (invocation.rate < 0) { mono.invokes.Remove(invocation); }
                    else { invocation.at += invocation.rate; }
                    Call(c, invocation.method, null);
                }
            }
            foreach ((Object obj, double at) in destroys.ToArray())
            {
                if (at > time + 1e-6) { continue; }
                destroys.Remove((obj, at));
                DestroyNow((GameObject)obj);
            }
            if (pendingScene >= 0) { SwitchScene(); }
            Input.keysDown.Clear();
        }

        /// <summary>Runs frames until <paramref name="seconds"/> of game time have passed.</summary>
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            double end = time + seconds - 1e-6;
            while (time < end) { Step(deltaTime); }
        }

        /// <summary>Presses the pointer on the object at a screen position; it stays held, and dragged every frame, until Release.</summary>
        public static void Press(GameObject go, Vector2 screenPosition)
        {
            Input.mousePosition = screenPosition;
            if (!go.activeInHierarchy) { return; }
            held = go;
            SendMouse(go, "OnMouseDown");
        }

        /// <summary>Moves the held pointer.</summary>
        public static void DragTo(Vector2 screenPosition) { Input.mousePosition = screenPosition; }

        public static void Release()
        {
            GameObject go = held;
            held = null;
            if (go != null) { SendMouse(go, "OnMouseUp"); }
        }

        /// <summary>Sends a mouse message to the scripts of an active object that have it; as in the engine, none need to.</summary>
        static void SendMouse(GameObject go, string message)
        {
            if (!go.activeInHierarchy) { return; }
            foreach (Component c in go.components.ToArray()) { Call(c, message, null); }
        }

        /// <summary>Presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { Input.keysNext.Add(key); }

        /// <summary>Sets the build list of scene names; the first becomes the active scene.</summary>
        public static void SetBuildList(params string[] sceneNames)
        {
            scenes.Clear();
            scenes.AddRange(sceneNames);
            activeScene = 0;
        }

        /// <summary>Puts an asset under a Resources path.</summary>
        public static void PutResource(string path, Object asset) { resources[path] = asset; }

        /// <summary>A game object kept out of the scene, as a prefab asset is: no messages, cloned by Instantiate.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name, true); }

        /// <summary>Destroys every object, the kept ones too, and starts time, input, scenes and assets afresh.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) { if (go.transform.parent == null) { DestroyNow(go); } }
            coroutines.Clear();
            operations.Clear();
            destroys.Clear();
            resources.Clear();
            scenes.Clear();
            SceneManager.ClearListeners();
            activeScene = 0;
            pendingScene = -1;
            pendingOperation = null;
            held = null;
            time = 0;
            frame = 0;
            deltaTime = 0;
            Input.mousePosition = Vector3.zero;
            Input.keysDown.Clear();
            Input.keysNext.Clear();
        }

        static List<Component> LiveComponents()
        {
            List<Component> live = new List<Component>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy) { live.AddRange(go.components); }
            }
            return live;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name), out found)) { return found; }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
                }
            }
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a message on a script; an IEnumerator result runs as a coroutine, and an exception is logged.</summary>
        internal static bool Call(Component c, string name, object value)
        {
            MonoBehaviour mono = c as MonoBehaviour;
            MethodInfo method = mono == null ? null : FindMethod(c.GetType(), name);
            if (method == null) { return false; }
            try
            {
                object result = method.Invoke(c, method.GetParameters().Length == 1 ? new[] { value } : null);
                if (result is IEnumerator routine) { mono.StartCoroutine(routine); }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) { return; }
            c.awoken = true;
            Call(c, "Awake", null);
        }

        /// <summary>Awakes the scripts of an object that has become active, and of its children.</summary>
        internal static void Awake(GameObject go)
        {
            if (!go.activeInHierarchy) { return; }
            foreach (Component c in go.components.ToArray()) { Awake(c); }
            foreach (Transform child in go.transform.children.ToArray()) { Awake(child.gameObject); }
        }

        /// <summary>Stops the coroutines and invokes of an object and of its children.</summary>
        internal static void Halt(GameObject go)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner.owner == go) { c.done = true; }
            }
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mono) { mono.invokes.Clear(); }
            }
            foreach (Transform child in go.transform.children) { Halt(child.gameObject); }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) { return; }
            foreach (Transform child in go.transform.children.ToArray()) { DestroyNow(child.gameObject); }
            Halt(go);
            foreach (Component c in go.components)
            {
                if (c.awoken) { Call(c, "OnDestroy", null); }
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
            if (go.transform.parent != null) { go.transform.parent.children.Remove(go.transform); }
        }

        /// <summary>Ends the frame's scene switch: the old scene's objects go, but for the kept ones.</summary>
        static void SwitchScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.keep && go.transform.parent == null) { DestroyNow(go); }
            }
            activeScene = index;
            if (pendingOperation != null) { pendingOperation.done = true; pendingOperation = null; }
            SceneManager.RaiseLoaded();
        }

        internal static Object Clone(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) { CopyFields(from, (Component)pair.Value, map); }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.parent = parent;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = source.transform.localScale;
            Awake(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = false;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform)) { map[c] = copy.AddComponent(c.GetType()); }
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parent = copy.transform;
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localScale = child.localScale;
                childCopy.transform.localAngle = child.localAngle;
            }
            copy.active = source.active;
            return copy;
        }

        /// <summary>Copies the public and serialized fields, pointing those at the original's objects at the copy's own.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour behaviour) { ((Behaviour)to).enabled = behaviour.enabled; }
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Any field that is public or marked SerializeField is copied, including
                    // readonly, NonSerialized and Dictionary fields, which Unity does not
                    // serialize and so does not copy on Instantiate.
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) { continue; }
                    object value = field.GetValue(from);
                    Object mapped;
                    if (value is Object o && map.TryGetValue(o, out mapped)) { value = mapped; }
                    // An array, list or other reference that is not an Object is handed over as it
                    // is, so the clone and the original share it; Unity's Instantiate gives the
                    // clone its own copy of serialized arrays, lists and serializable classes.
                    field.SetValue(to, value);
                }
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running routine: each frame it resumes once what it yielded is over.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        int resumeFrame;
        double resumeAt;
        object waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal bool Ready
        {
            get
            {
                return Host.frame >= resumeFrame && Host.time >= resumeAt - 1e-6
                    && !(waitFor is Coroutine c && !c.done) && !(waitFor is AsyncOperation o && !o.isDone);
            }
        }

        internal void Run()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    done = true;
                    return;
                }
                if (done) { return; }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitFor = top.Current;
                resumeFrame = Host.frame + 1;
                resumeAt = waitFor is WaitForSeconds wait ? Host.time + wait.seconds : 0;
                return;
            }
        }
    }
}
