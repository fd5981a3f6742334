// A plain stand-in for Unity's engine, not Unity itself: objects, components and transforms, with
// only the members that the game's scripts and the start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        // As in Unity, a missing object is false in a condition.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !ReferenceEquals(a, b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> s_all = new List<GameObject>();
        internal readonly List<Component> m_components = new List<Component>();
        private bool m_active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            // Every object carries a RectTransform, so that UI components find one.
            Attach(new RectTransform());
            s_all.Add(this);
        }

        public Transform transform => (Transform)m_components[0];
        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            m_active = value;
        }

        public static GameObject Find(string name)
        {
            return s_all.Find(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// Creates the component through its constructor, public or not, and calls its Awake at
        /// once when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component);
            if (component is MonoBehaviour && activeInHierarchy)
                Frames.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            return m_components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// This object and all below it; as in Unity, inactive ones only when includeInactive.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = includeInactive || activeInHierarchy ? m_components.OfType<T>().ToList() : new List<T>();
            foreach (Transform child in transform)
                list.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return list.ToArray();
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            m_components.Add(component);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// The component whose class has this name.
        /// </summary>
        public Component GetComponent(string type)
        {
            return gameObject.m_components.Find(c => c.GetType().Name == type);
        }

        public T[] GetComponents<T>()
        {
            return gameObject.m_components.OfType<T>().ToArray();
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform m_parent;
        private readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Setting it moves the object under the new parent.
        /// </summary>
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                m_parent?.m_children.Remove(this);
                m_parent = value;
                value?.m_children.Add(this);
            }
        }

        /// <summary>
        /// A direct child of that name, active or not.
        /// </summary>
        public Transform FindChild(string name)
        {
            return m_children.Find(c => c.gameObject.name == name);
        }

        public IEnumerator GetEnumerator()
        {
            return m_children.GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class MonoBehaviour : Component
    {
        internal bool m_started;

        /// <summary>
        /// Runs the coroutine at once up to its first yield; the frames resume it after the Updates.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Frames.Start(routine);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Frames.Method(GetType(), methodName).Invoke(this, null));
        }
    }
}
