// Stand-in for Unity's object model (Object, GameObject, Component, MonoBehaviour, Transform):
// not the engine, only the members that the game's scripts, the host and the tests call.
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

        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = original.Clone(null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        /// <summary>
        /// With no delay the object goes at once here, whereas Unity destroys it after the current
        /// Update loop.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0)
                Engine.destroys.Add((obj, Engine.time + t));
            else if (obj is GameObject go)
                go.DestroyNow();
            else if (obj is Component c && !c.destroyed)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>The components of the type on the active objects of the scene.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent(type)).Where(c => c != null).ToArray();
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        bool activeSelf = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool active { get => activeSelf; set => activeSelf = value; }

        public void SetActive(bool value) => activeSelf = value;

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            // Scripts get Awake only at the next Step here, whereas Unity calls Awake during
            // AddComponent and Instantiate.
            if (inScene && c is MonoBehaviour b)
                Engine.behaviours.Add(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found)
                    return found;
            return default;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

        internal GameObject Clone(Transform parent)
        {
            var clone = new GameObject(name + "(Clone)") { tag = tag, layer = layer, activeSelf = activeSelf };
            clone.transform.parent = parent;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            clone.transform.localRotation = transform.localRotation;
            foreach (Component c in components.Skip(1))
                clone.Add(c.Copy());
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Clone(clone.transform);
            return clone;
        }

        internal void DestroyNow()
        {
            if (destroyed)
                return;
            destroyed = true;
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyNow();
            transform.parent?.children.Remove(transform);
            foreach (Component c in components)
                c.destroyed = true;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy()
        {
            // Fields are copied shallowly, so references to objects in the original hierarchy
            // still point there; Unity remaps such references to the clone's own objects.
            var copy = (Component)MemberwiseClone();
            if (copy is MonoBehaviour b)
                b.awoken = b.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);

        /// <summary>Runs the named method to its first yield now, the rest in the frame loop.</summary>
        public void StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)Method(GetType(), methodName).Invoke(this, null);
            var coroutine = new Engine.Coroutine { owner = this, routine = routine };
            if (coroutine.Advance())
                Engine.coroutines.Add(coroutine);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
                methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m;
        }

        /// <summary>Calls a message method if the script has one; an exception is logged, as the engine does.</summary>
        internal void Send(string name, params object[] args)
        {
            MethodInfo m = Method(GetType(), name);
            if (m == null)
                return;
            try
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        internal Vector3 localPosition;

        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// Returns the local rotation even under a parent; Unity combines the parents' rotations.
        /// </summary>
        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        /// <summary>World position: a child follows its parent's position and scale.</summary>
        public Vector3 position
        {
            // Rotation is ignored here, unlike Unity, where a parent's rotation also turns the
            // child's position.
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : Vector3.Unscale(value - parent.position, parent.lossyScale);
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }
    }
}
