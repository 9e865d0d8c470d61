// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms.
// A plain object model that lets the game's scripts run: Awake on AddComponent / Instantiate,
// [SerializeField] references filled as a scene file would, destroyed objects compare equal to null.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class Object
    {
        static int next_id = 1;
        readonly int instance_id = next_id++;
        internal bool destroyed;

        public string name { get; set; } = "";

        public int GetInstanceID() => instance_id;

        // Unity's null: a destroyed object equals null
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u && u == this;
        public override int GetHashCode() => instance_id;

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be cloned in this stub; any other Object throws
            // ArgumentException, whereas Unity also instantiates components by copying their game
            // object.
            if (original is GameObject g) return (T)(Object)g.clone(null);
            throw new ArgumentException("cannot instantiate " + original);
        }

        // deferred to the end of the frame, as Unity does
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            // Destroying a Transform queues its whole game object here; Unity refuses to destroy a
            // Transform component and logs an error instead.
            PlayerLoop.destroy_queue.Add(obj is Transform t ? t.gameObject : obj);
        }

        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool is_asset;   // a prefab held by Resources, not in any scene
        bool active_self = true;

        public Transform transform { get; }

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            is_asset = asset;
            transform = new Transform();
            transform.attach(this);
            components.Add(transform);
            if (!asset) PlayerLoop.register(this);
        }

        public bool activeSelf => active_self;
        public bool activeInHierarchy => active_self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active_self = value;
            if (!was && activeInHierarchy) PlayerLoop.awake_hierarchy(this);
        }

        // only active objects, as Unity's Find
        public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            // When no live component of an engine type is found, this stub adds one and returns
            // it, whereas Unity returns null.
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            // what a missing scene or prefab holds: a blank stand-in component, never one of the game's own classes
            if (type.Assembly == typeof(Object).Assembly && !type.IsAbstract && typeof(Component).IsAssignableFrom(type)) return AddComponent(type);
            return null;
        }

        // only the ones it has
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (components.All(c => !r.type.IsInstanceOfType(c))) AddComponent(r.type);
            var comp = create_component(type);
            fill_serialized_fields(comp);
            if (!is_asset && activeInHierarchy) PlayerLoop.awake(comp);
            return comp;
        }

        internal Component create_component(Type type)
        {
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.attach(this);
            components.Add(comp);
            if (comp is Behaviour b && !is_asset) PlayerLoop.behaviours.Add(b);
            return comp;
        }

        // Unity fills a scene's references from the scene file: here each empty one gets a child named after the field
        void fill_serialized_fields(Component comp)
        {
            if (is_asset) return;
            for (var t = comp.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetCustomAttribute<SerializeField>() == null || f.GetValue(comp) != null) continue;
                    if (f.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
                    var child = transform.Find(f.Name)?.gameObject;
                    if (child == null)
                    {
                        child = new GameObject(f.Name);
                        child.transform.SetParent(transform);
                    }
                    f.SetValue(comp, f.FieldType == typeof(GameObject) ? child : child.GetComponent(f.FieldType) ?? child.AddComponent(f.FieldType));
                }
            }
        }

        // Instantiate: a copy with its components and children
        internal GameObject clone(Transform parent)
        {
            var copy = new GameObject(parent == null ? name + "(Clone)" : name);
            copy.active_self = active_self;
            copy.transform.copy_local(transform);
            if (parent != null) copy.transform.SetParent(parent);
            foreach (var c in components)
            {
                if (c is Transform) continue;
                // The copy takes every field of value, string or Object type, private ones
                // included, but no arrays or lists; Unity copies only serialized fields, and it
                // copies arrays and lists too.
                var cc = copy.create_component(c.GetType());
                // what Unity would serialize: values, strings and references to other objects and assets
                for (var t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.FieldType.IsValueType || f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType))
                            f.SetValue(cc, f.GetValue(c));
                if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
            }
            foreach (var child in transform.children.ToList()) child.gameObject.clone(copy.transform);
            if (parent == null && copy.activeInHierarchy) PlayerLoop.awake_hierarchy(copy);
            return copy;
        }
    }

    public class Component : Object
    {
        GameObject game_object;

        internal virtual void attach(GameObject g) { game_object = g; name = g.name; }

        public GameObject gameObject => game_object;
        public Transform transform => game_object?.transform;

        public T GetComponent<T>() => game_object.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour { }

    public sealed class Transform : Component
    {
        internal Transform() { }

        Transform parent_t;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        // parenting keeps the local values
        public Transform parent
        {
            get => parent_t;
            set => SetParent(value);
        }

        /// <summary>
        /// Unity's SetParent and parent setter keep the world position by default, while this stub
        /// keeps the local values.
        /// </summary>
        public void SetParent(Transform p)
        {
            parent_t?.children.Remove(this);
            parent_t = p;
            p?.children.Add(this);
        }

        // a direct child by name
        public Transform Find(string n) => children.FirstOrDefault(c => !c.destroyed && c.gameObject.name == n);

        public Vector3 position
        {
            get => position_of(localPosition);
            set => localPosition = parent_t == null ? value : parent_t.InverseTransformPoint(value);
        }

        public Vector3 TransformPoint(Vector3 p) => position_of(localRotation * Vector3.Scale(localScale, p) + localPosition);
        Vector3 position_of(Vector3 in_parent) => parent_t == null ? in_parent : parent_t.TransformPoint(in_parent);

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 p = (parent_t == null ? world : parent_t.InverseTransformPoint(world)) - localPosition;
            var q = localRotation;
            p = new Quaternion(-q.x, -q.y, -q.z, q.w) * p;
            return new Vector3(div(p.x, localScale.x), div(p.y, localScale.y), div(p.z, localScale.z));
        }
        static float div(float a, float b) => b == 0 ? 0 : a / b;

        internal void copy_local(Transform t)
        {
            localPosition = t.localPosition; localScale = t.localScale; localRotation = t.localRotation;
        }
    }
}
