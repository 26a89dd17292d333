// Stand-in for the Unity engine: the object and component model.
// GameObjects hold components; MonoBehaviours get the Unity messages from UnityEngine.StandIn.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed_;

        public string name { get; set; }

        public static void Destroy(Object obj)
        {
            if (obj) Engine.Destroy(obj);
        }
        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.Root.gameObject.persistent_ = true;
        }
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Instantiate(original);
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists.destroyed_;
        }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = !x, yn = !y;
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }
        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && !this);
        }
        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }
        /// <summary>
        /// Gives the bare name, whereas Unity appends the type in parentheses.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    public class Component : Object
    {
        internal GameObject gameObject_;

        public GameObject gameObject { get { return gameObject_; } }
        public Transform transform { get { return gameObject_.transform; } }
        public T GetComponent<T>()
        {
            return gameObject_.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject_ != null && gameObject_.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken_;
        internal bool started_;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }

    public class Coroutine
    {
        internal Stack<IEnumerator> stack_ = new Stack<IEnumerator>();
        internal MonoBehaviour owner_;
        internal bool done_;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components_ = new List<Component>();
        internal bool persistent_;
        internal bool asset_;
        private bool active_ = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            var t = new Transform();
            t.gameObject_ = this;
            t.name = name;
            transform = t;
            components_.Add(t);
            Engine.Register(this);
        }

        public Transform transform { get; private set; }
        public int layer { get; set; }
        public bool activeSelf { get { return active_; } }
        public bool activeInHierarchy
        {
            get { return active_ && !destroyed_ && !asset_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        /// <summary>
        /// Deactivating only clears the flag and sends no messages, whereas Unity calls OnDisable
        /// on enabled behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active_ == value) return;
            active_ = value;
            if (value) Engine.WakeUp(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject_ = this;
            c.name = name;
            components_.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Awake(mb);
            return c;
        }
        public T GetComponent<T>()
        {
            foreach (var c in components_)
            {
                if (c is T t && !c.destroyed_) return t;
            }
            return default(T);
        }
        /// <summary>
        /// Collects from inactive children too, whereas Unity skips them unless includeInactive is
        /// true.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(list);
            return list.ToArray();
        }
        private void Collect<T>(List<T> list)
        {
            foreach (var c in components_)
            {
                if (c is T t && !c.destroyed_) list.Add(t);
            }
            foreach (var child in transform.children_) child.gameObject.Collect(list);
        }
    }

    public class Transform : Component
    {
        internal Transform parent_;
        internal readonly List<Transform> children_ = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Transform parent { get { return parent_; } }
        /// <summary>
        /// Adds up parent positions only and ignores parent rotation and scale, which Unity
        /// applies.
        /// </summary>
        public Vector3 position
        {
            get { return parent_ == null ? localPosition : parent_.position + localPosition; }
            set { localPosition = parent_ == null ? value : value - parent_.position; }
        }
        internal Transform Root { get { return parent_ == null ? this : parent_.Root; } }

        /// <summary>
        /// Keeps localPosition, so the world position moves with the new parent, whereas Unity's
        /// SetParent keeps the world position by default.
        /// </summary>
        public void SetParent(Transform parent)
        {
            if (parent_ != null) parent_.children_.Remove(this);
            parent_ = parent;
            if (parent != null) parent.children_.Add(this);
        }
    }

    public class PropertyAttribute : Attribute { }

    public sealed class SerializeField : Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}
