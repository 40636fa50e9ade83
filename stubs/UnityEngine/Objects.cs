// Stands in for the Unity engine: objects, components and their hierarchy, no more than the scripts call.
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        // A destroyed or missing object tests false.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>
        /// Only game objects can be destroyed here: a component passed in throws an
        /// InvalidCastException, whereas Unity removes just that component.
        /// </summary>
        public static void Destroy(Object o) => Engine.doomed.Add((GameObject)o);

        public static Object FindObjectOfType(Type type) =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

        /// <summary>
        /// Copies the object, its children and their components. Fields that point inside the
        /// original point at the copy's own part; the copy starts afresh.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            foreach (var c in original.transform.GetComponentsInChildren<Component>())
            {
                copies[c.gameObject] = copies.GetValueOrDefault(c.gameObject) ?? (Object)c.gameObject.MemberwiseClone();
                copies[c] = (Object)c.MemberwiseClone();
            }
            foreach (var copy in copies.Values)
            {
                // Every field is carried over, private and unserialized ones too, whereas Unity's
                // Instantiate copies only serialized fields.
                for (var t = copy.GetType(); t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(copy) is Object o && copies.TryGetValue(o, out var mine))
                            f.SetValue(copy, mine);
                if (copy is GameObject g)
                {
                    g.components = g.components.Select(c => (Component)copies[c]).ToList();
                    Engine.objects.Add(g);
                }
                if (copy is Transform tr) tr.children = tr.children.Select(c => (Transform)copies[c]).ToList();
                if (copy is MonoBehaviour m) m.started = false;
            }
            var root = (GameObject)copies[original];
            root.transform.parent = null;
            return root;
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag, and FindGameObjectsWithTag of an unknown tag gives
        /// none, unlike Unity, which throws for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        /// <summary>A Transform type among the types becomes the object's transform.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = (Transform)Add(types.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            foreach (var t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) Add(t);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>The object's own components first, then its children's, depth first.</summary>
        public T[] GetComponentsInChildren<T>() =>
            GetComponents<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        static readonly Dictionary<(Type, string), MethodInfo> messages = new();

        // The engine calls its messages by name, private ones included.
        internal void Send(string message, params object[] args)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { method?.Invoke(this, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException); }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = new Quaternion(0, 0, 0, 1);
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            // Unlike Unity's parent setter, which keeps the world position, this keeps
            // localPosition, so the object moves with its new parent.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        // Positions follow the parent's; rotation and scale are the object's own.
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation { get => localRotation; set => localRotation = value; }
    }

    public class RectTransform : Transform { }
}
