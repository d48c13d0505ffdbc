// Stand-in for Unity's UnityEngine core (objects, game objects, components, transforms, the life
// cycle messages, coroutines and the game clock), written from what this project calls. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// A destroyed object equals null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        /// <summary>
        /// Destroys a game object with its children at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = (GameObject)obj;
            go.transform.SetParent(null);
            go.DestroyTree();
        }

        /// <summary>
        /// Keeps the object's root through SceneManager.LoadScene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = target is GameObject ? ((GameObject)target).transform : ((Component)target).transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            t.gameObject.keep = true;
        }

        /// <summary>
        /// Copies the hierarchy with what Unity serializes; references into it point at the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree((GameObject)(Object)original, map);
            copy.name += "(Clone)";
            copy.transform.SetParent(parent);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.EnterScene();
            return (T)(Object)copy;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.activeSelf = source.activeSelf;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
            {
                map[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
            }
            return copy;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type t = field.FieldType;
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
                    if (serialized && !field.IsNotSerialized && !field.IsInitOnly && (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)))
                    {
                        object value = field.GetValue(from);
                        Object mapped;
                        if (value is Object && map.TryGetValue((Object)value, out mapped))
                        {
                            value = mapped;
                        }
                        field.SetValue(to, value);
                    }
                }
            }
        }

        /// <summary>
        /// The components of type T on active objects in the scene.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return StandIn.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToArray();
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        /// <summary>
        /// A prefab asset, or a copy being built: outside the scene, sent no messages.
        /// </summary>
        internal bool asset;

        public bool activeSelf { get; internal set; }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            activeSelf = true;
            AddComponent(typeof(Transform));
            if (!asset)
            {
                StandIn.objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split(new[] { '/' }, 2);
            foreach (GameObject go in StandIn.objects)
            {
                Transform found = !go.activeInHierarchy || go.name != path[0] ? null : path.Length == 1 ? go.transform : go.transform.Find(path[1]);
                if (found != null)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (!asset && activeInHierarchy)
            {
                (component as MonoBehaviour)?.Enable();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// The components of type T on this object and its active children, parents first.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return Tree().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && !asset)
            {
                EnableTree();
            }
        }

        /// <summary>
        /// Awake (once) and OnEnable for the scripts that are now active, parents first.
        /// </summary>
        private void EnableTree()
        {
            foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>())
            {
                if (behaviour != null)
                {
                    behaviour.Enable();
                }
            }
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.ToArray().SelectMany(child => child.gameObject.Tree()));
        }

        internal void EnterScene()
        {
            foreach (GameObject go in Tree())
            {
                go.asset = false;
                StandIn.objects.Add(go);
            }
            EnableTree();
        }

        internal void DestroyTree()
        {
            foreach (GameObject go in Tree())
            {
                StandIn.objects.Remove(go);
                go.destroyed = true;
                go.components.ForEach(component => component.destroyed = true);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>
        /// A child by name, or a path of names separated by '/'; inactive children count.
        /// </summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found?.children.FirstOrDefault(child => child.gameObject.name == part);
            }
            return found;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            if (coroutine.Step())
            {
                StandIn.coroutines.Add(coroutine);
            }
            return coroutine;
        }

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            Send("OnEnable");
        }

        /// <summary>
        /// Calls a life cycle message if the script declares it; an exception is logged, as Unity does.
        /// </summary>
        internal void Send(string message)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(this, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogError(e.InnerException);
                    }
                    return;
                }
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private int resumeFrame;
        private double resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Due
        {
            get { return Time.frameCount >= resumeFrame && StandIn.clock >= resumeTime - 1e-6; }
        }

        /// <summary>
        /// Runs to the next yield; false when the routine has ended.
        /// </summary>
        internal bool Step()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeFrame = Time.frameCount + 1;
            resumeTime = StandIn.clock + (wait == null ? 0 : wait.seconds);
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float time
        {
            get { return (float)StandIn.clock; }
        }

        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// The stand-in's own, not Unity's: what the host (the player) or a test does between frames.
    /// </summary>
    public static class StandIn
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static double clock;

        /// <summary>
        /// The labels that OnGUI drew in the last frame.
        /// </summary>
        public static readonly List<string> Labels = new List<string>();
        public static bool QuitRequested { get; internal set; }

        public static void SetDataFolders(string dataPath, string persistentDataPath)
        {
            Application.dataPath = dataPath;
            Application.persistentDataPath = persistentDataPath;
        }

        public static void RegisterScene(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        /// <summary>
        /// One frame: Start where it is due, Update, the coroutines that are due, then OnGUI.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            clock += deltaTime;
            Labels.Clear();
            Send("Start");
            Send("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                bool running = coroutine.owner != null && coroutine.owner.gameObject.activeInHierarchy;
                if (!running || coroutine.Due && !coroutine.Step())
                {
                    coroutines.Remove(coroutine);
                }
            }
            Send("OnGUI");
        }

        /// <summary>
        /// Lets that much game time pass in frames of 1/50 s.
        /// </summary>
        public static void Wait(float seconds)
        {
            for (double end = clock + seconds - 1e-6; clock < end;)
            {
                RunFrame((float)Math.Min(0.02, end + 1e-6 - clock));
            }
        }

        /// <summary>
        /// Destroys every object, kept ones too, and stops every coroutine.
        /// </summary>
        public static void Reset()
        {
            DestroyRoots(true);
            coroutines.Clear();
            QuitRequested = false;
        }

        /// <summary>
        /// Destroys the root objects with their children; those DontDestroyOnLoad keeps only when
        /// keptToo is set.
        /// </summary>
        internal static void DestroyRoots(bool keptToo)
        {
            foreach (GameObject go in objects.Where(go => go.transform.parent == null && (keptToo || !go.keep)).ToArray())
            {
                Object.Destroy(go);
            }
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                // Start goes to scripts not yet started, the other messages to started ones.
                if (behaviour != null && behaviour.gameObject.activeInHierarchy && behaviour.started == (message != "Start"))
                {
                    behaviour.started = true;
                    behaviour.Send(message);
                }
            }
        }
    }
}
