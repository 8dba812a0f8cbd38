// Stand-in for the game engine (not the engine itself): objects, components, behaviours and the
// attributes the scripts carry. Only what the game's scripts call; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything a scene holds; a destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        [NonSerialized]
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        internal static GameObject Owner(Object o) => o as GameObject ?? ((Component)o).gameObject;

        //------------------------------------------------------------------------------
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Copy(original, null);
            Owner(copy).transform.position = position;
            Owner(copy).transform.rotation = rotation;
            // The copy is always made active here, whereas Unity keeps the original's active
            // state, so an inactive prefab gives an inactive clone.
            Owner(copy).SetActive(true);
            return copy;
        }

        //------------------------------------------------------------------------------
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            T copy = Copy(original, parent);
            // This overload also forces the copy active, unlike Unity.
            Owner(copy).SetActive(true);
            return copy;
        }

        //------------------------------------------------------------------------------
        public static void Destroy(Object obj, float t = 0)
        {
            if (Alive(obj))
            {
                Engine.destroys.Add((obj, Engine.now + t));
            }
        }

        //------------------------------------------------------------------------------
        public static void DontDestroyOnLoad(Object target)
        {
            // Any object is marked here, whereas Unity applies DontDestroyOnLoad only to root
            // objects and their components and logs a warning for a child.
            Owner(target).kept = true;
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// Deep copy of the original's object, children and components, left inactive; references
        /// into the original point at the copy's own parts.
        /// </summary>
        static T Copy<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            Clone(Owner(original), parent, map);
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly))
                        {
                            f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                        }
                    }
                }
            }
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false, source.transform is RectTransform) { tag = source.tag, layer = source.layer };
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Skip(1))
            {
                map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            go.transform.Attach(parent);
            foreach (var child in source.transform.children.ToList())
            {
                Clone(child.gameObject, go.transform, map).activeSelf = child.gameObject.activeSelf;
            }
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out var copy) ? copy : o;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }

    //------------------------------------------------------------------------------
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, true, false) { }

        public GameObject(string name, params Type[] components) : this(name, true, components.Contains(typeof(RectTransform))) { }

        internal GameObject(string name, bool active, bool rect)
        {
            this.name = name;
            activeSelf = active;
            Attach(rect ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; internal set; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        //------------------------------------------------------------------------------
        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        //------------------------------------------------------------------------------
        public T AddComponent<T>() where T : Component
        {
            foreach (RequireComponent need in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(need.type) == null)
                {
                    Attach((Component)Activator.CreateInstance(need.type, true));
                }
            }
            var component = Attach((Component)Activator.CreateInstance(typeof(T), true));
            Engine.Wake(this);
            return (T)component;
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        //------------------------------------------------------------------------------
        Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => activeInHierarchy
            ? components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray()
            : new T[0];

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        public bool CompareTag(string tag) => this.tag == tag;

        //------------------------------------------------------------------------------
        /// <summary>
        /// Calls the named method on every behaviour of this object, as animation events do.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var behaviour in components.OfType<Behaviour>().ToList())
            {
                Engine.Send(behaviour, methodName);
            }
        }

        //------------------------------------------------------------------------------
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that no object carries gives an empty array in this stub, whereas Unity throws
        /// when the tag is not defined in its tag list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
    }

    //------------------------------------------------------------------------------
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    //------------------------------------------------------------------------------
    public class Behaviour : Component
    {
        public bool enabled = true;
        [NonSerialized]
        internal bool awoken, started;
    }

    //------------------------------------------------------------------------------
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        /// <summary>
        /// Nothing is invoked later in the stand-in, so there is nothing to cancel.
        /// </summary>
        public void CancelInvoke(string methodName) { }
    }

    //------------------------------------------------------------------------------
    public sealed class Coroutine
    {
        internal Component owner;
        internal IEnumerator body;
        internal int frame;
        internal Func<bool> ready;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    //------------------------------------------------------------------------------
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are ignored in this stub, whereas Unity's RangeAttribute keeps them in its
        /// min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }
}
