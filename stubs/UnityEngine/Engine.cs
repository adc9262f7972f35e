// Stand-in for the Unity engine's object model and player loop: Object, GameObject, the component
// classes and Transform, with a scene of game objects that Engine steps a frame at a time. Not
// Unity itself: only what the game's scripts and the start call, written from how they call it.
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
        public string name;

        /// <summary>
        /// As in Unity, a destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xIsNull = x is null || x.destroyed, yIsNull = y is null || y.destroyed;
            return xIsNull || yIsNull ? xIsNull && yIsNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            // Equals compares references only, so a destroyed object does not Equals null here,
            // unlike Unity, whose Equals follows the same rule as ==.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Engine.Copy(original);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The rotation is ignored here, unlike Unity, which gives the copy that rotation.
            GameObject copy = Engine.Copy(original);
            copy.transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // Only a GameObject can be destroyed here: passing a component makes the cast throw,
            // unlike Unity, which removes that component from its object.
            Engine.Destroy((GameObject)obj, t);
        }

        public static void DestroyObject(Object obj, float t)
        {
            Engine.Destroy((GameObject)obj, t);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        internal long order;

        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal Component CopyTo(GameObject target)
        {
            // Every field is copied shallowly, private and non-serialized ones included, and a
            // list or array is shared with the original; Unity copies only serialized fields and
            // gives the copy its own lists.
            var copy = (Component)MemberwiseClone();
            copy.awoken = copy.started = false;
            target.Add(copy);
            return copy;
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            // The first step runs at once, as in Unity; the rest run a frame at a time.
            if (routine.MoveNext())
            {
                // Whatever the routine yields, it resumes on the next frame here, unlike Unity,
                // which waits as the yielded value says (for example WaitForSeconds).
                Engine.Coroutines.Add(Tuple.Create(this, routine, Engine.FrameCount));
            }
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Invokes.Add(Tuple.Create(this, methodName, Time.time + time));
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Roots.Add(this);
        }

        public string tag = "Untagged";

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public IEnumerable<Component> Components { get { return _components; } }

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent here, unlike Unity.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        public Component AddComponent(Type componentType)
        {
            return Add((Component)Activator.CreateInstance(componentType));
        }

        public T GetComponent<T>()
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return Engine.Tree(this, false).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            component.order = Engine.NextOrder++;
            _components.Add(component);
            return component;
        }

        internal GameObject CopyInto(Transform parent, Dictionary<Object, Object> copies)
        {
            // Every copied object gets "(Clone)" here, children included; Unity renames only the
            // copied root.
            var copy = new GameObject(name + "(Clone)") { tag = tag, activeSelf = activeSelf };
            copy.transform.SetParent(parent);
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in _components.Where(c => !(c is Transform)))
            {
                copies[component] = component.CopyTo(copy);
            }
            foreach (Transform child in transform.Children.ToList())
            {
                child.gameObject.CopyInto(copy.transform, copies);
            }
            return copy;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();

        /// <summary>
        /// Position is stored on its own here, so moving a parent does not move its children,
        /// unlike Unity.
        /// </summary>
        public Vector3 position { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            if (parent != null)
            {
                parent.Children.Remove(this);
            }
            else
            {
                Engine.Roots.Remove(gameObject);
            }
            parent = newParent;
            if (parent != null)
            {
                parent.Children.Add(this);
            }
            else
            {
                Engine.Roots.Add(gameObject);
            }
        }
    }

    /// <summary>
    /// The player's side of the engine, which Unity keeps to itself: the loaded scene, the scenes
    /// that can be loaded by name, and the frame loop.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<Tuple<MonoBehaviour, IEnumerator, int>> Coroutines = new List<Tuple<MonoBehaviour, IEnumerator, int>>();
        internal static readonly List<Tuple<MonoBehaviour, string, float>> Invokes = new List<Tuple<MonoBehaviour, string, float>>();
        private static readonly List<Tuple<GameObject, float>> Destroys = new List<Tuple<GameObject, float>>();
        private static readonly Dictionary<Tuple<Type, string>, MethodInfo> Messages = new Dictionary<Tuple<Type, string>, MethodInfo>();
        internal static long NextOrder;
        internal static int FrameCount;
        internal static string LevelToLoad;

        /// <summary>
        /// Builds each scene by name, as its saved scene file would.
        /// </summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        public static string SceneName { get; private set; }

        /// <summary>
        /// The game objects of the loaded scene, parents before their children.
        /// </summary>
        public static IEnumerable<GameObject> All
        {
            get { return Roots.ToList().SelectMany(root => Tree(root, true)); }
        }

        /// <summary>
        /// The active game objects of the loaded scene, parents before their children.
        /// </summary>
        public static IEnumerable<GameObject> Active
        {
            get { return Roots.ToList().SelectMany(root => Tree(root, false)); }
        }

        /// <summary>
        /// Takes a game object out of the scene, to be kept as a prefab.
        /// </summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            Roots.Remove(gameObject);
            return gameObject;
        }

        public static void Load(string sceneName)
        {
            foreach (GameObject root in Roots.ToList())
            {
                Remove(root);
            }
            Coroutines.Clear();
            Invokes.Clear();
            Destroys.Clear();
            SceneName = sceneName;
            Scenes[sceneName]();
        }

        /// <summary>
        /// One frame: Awake and then Start on the new components of active objects, Update on
        /// every active one, then coroutines, due Invoke calls, due destroys and a level load.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            FrameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<Component> active = Active.SelectMany(g => g.Components).ToList();
            // Awake waits for the next frame here; Unity runs it at once when a component is added
            // to, or instantiated on, an active object.
            foreach (Component component in active.Where(c => !c.awoken))
            {
                component.awoken = true;
                Send(component, "Awake");
            }
            foreach (Component component in active.Where(c => !c.started).OrderBy(c => c.order).ToList())
            {
                component.started = true;
                Send(component, "Start");
            }
            foreach (Component component in active.Where(Alive))
            {
                Send(component, "Update");
            }
            foreach (var coroutine in Coroutines.ToList())
            {
                if (coroutine.Item3 == FrameCount)
                {
                    continue;
                }
                if (!Alive(coroutine.Item1) || !Run(() => coroutine.Item2.MoveNext()))
                {
                    Coroutines.Remove(coroutine);
                }
            }
            foreach (var call in Invokes.Where(i => i.Item3 <= Time.time).ToList())
            {
                Invokes.Remove(call);
                if (!call.Item1.destroyed)
                {
                    Send(call.Item1, call.Item2);
                }
            }
            foreach (var destroy in Destroys.Where(d => d.Item2 <= Time.time).ToList())
            {
                Destroys.Remove(destroy);
                Remove(destroy.Item1);
            }
            if (LevelToLoad != null)
            {
                string sceneName = LevelToLoad;
                LevelToLoad = null;
                Load(sceneName);
                // The new scene's first frame.
                Frame(deltaTime);
            }
        }

        internal static IEnumerable<GameObject> Tree(GameObject gameObject, bool withInactive)
        {
            if (!withInactive && !gameObject.activeSelf)
            {
                return Enumerable.Empty<GameObject>();
            }
            return new[] { gameObject }.Concat(gameObject.transform.Children.ToList().SelectMany(c => Tree(c.gameObject, withInactive)));
        }

        internal static GameObject Copy(GameObject original)
        {
            // As in Unity, links between the copied objects are pointed at the copies.
            var copies = new Dictionary<Object, Object>();
            GameObject copy = original.CopyInto(null, copies);
            foreach (Component component in copies.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only fields that hold an Object directly are pointed at the copies;
                        // Unity also does this for references inside serialized lists and arrays.
                        Object value = field.GetValue(component) as Object;
                        if (value != null && copies.ContainsKey(value))
                        {
                            field.SetValue(component, copies[value]);
                        }
                    }
                }
            }
            return copy;
        }

        internal static void Destroy(GameObject gameObject, float t)
        {
            Destroys.Add(Tuple.Create(gameObject, Time.time + t));
        }

        private static bool Alive(Component component)
        {
            return !component.destroyed && component.gameObject.activeInHierarchy;
        }

        private static void Remove(GameObject gameObject)
        {
            foreach (GameObject child in Tree(gameObject, true))
            {
                child.destroyed = true;
                foreach (Component component in child.Components)
                {
                    component.destroyed = true;
                }
            }
            if (gameObject.transform.parent != null)
            {
                gameObject.transform.parent.Children.Remove(gameObject.transform);
            }
            Roots.Remove(gameObject);
        }

        private static void Send(Component component, string message)
        {
            var key = Tuple.Create(component.GetType(), message);
            if (!Messages.TryGetValue(key, out MethodInfo method))
            {
                method = Messages[key] = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            }
            if (method != null)
            {
                Run(() => method.Invoke(component, null));
            }
        }

        private static bool Run(Func<object> step)
        {
            // As in Unity, a script's exception is logged and the frame goes on.
            try
            {
                return step() is bool more && more;
            }
            catch (Exception e)
            {
                Debug.LogError(e.InnerException ?? e);
                return false;
            }
        }
    }
}
