// Stand-in for the Unity engine (UnityEngine): objects, components and transforms, with only the
// members that the game's scripts and the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        public string name;

        /// <summary>False for null and, as in Unity, once the object has been destroyed.</summary>
        public static implicit operator bool(Object obj) => obj != null && !obj._destroyed;

        /// <summary>
        /// A live copy of a GameObject (or of the GameObject of a component, returning the copy's
        /// component): tag, name plus "(Clone)", children, and each component's public and
        /// [SerializeField] fields, with references into the copied hierarchy pointing at the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var root = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = Copy(root, null, map);
            foreach (var (from, to) in map)
                if (from is Component && !(from is Transform))
                    for (var type = from.GetType(); type != typeof(Object); type = type.BaseType)
                        foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                                field.SetValue(to, Remap(field.GetValue(from), map));
            copy.name += "(Clone)";
            copy.transform.position = position;
            return (T)map[original];
        }

        private static GameObject Copy(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            var to = new GameObject(from.name) { tag = from.tag };
            to.SetActive(from.activeSelf);
            to.transform.parent = parent;
            to.transform.localPosition = from.transform.localPosition;
            map[from] = to;
            map[from.transform] = to.transform;
            foreach (var component in from._components)
            {
                var copy = (Component)Activator.CreateInstance(component.GetType());
                copy.gameObject = to;
                to._components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in from.transform)
                Copy(child.gameObject, to.transform, map);
            return to;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
                return map.GetValueOrDefault(obj, obj);
            if (!(value is IList list))
                return value;
            var copy = (IList)Activator.CreateInstance(value.GetType());
            foreach (var item in list)
                copy.Add(Remap(item, map));
            return copy;
        }

        /// <summary>The GameObject leaves the scene, with its children, at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine._toDestroy.Add((GameObject)obj);

        public static T FindObjectOfType<T>() where T : Object => Engine.Active<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>A new GameObject is live in the scene until Engine.MakePrefab takes it out.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine._live.Add(this);
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            _components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>Positions only: rotation and scale are ignored.</summary>
    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get => _parent;
            set
            {
                var world = position;
                _parent?._children.Remove(this);
                _parent = value;
                _parent?._children.Add(this);
                position = world;
            }
        }

        public void Translate(float x, float y, float z) => localPosition = localPosition + new Vector3(x, y, z);

        public Transform FindChild(string name) => _children.Find(child => child.gameObject.name == name);

        public void DetachChildren()
        {
            foreach (var child in _children.ToList())
                child.parent = null;
        }

        public IEnumerator GetEnumerator() => _children.GetEnumerator();
    }
}
