// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform. Nothing is drawn; Engine runs their lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool m_Destroyed;

        public virtual string name { get; set; }

        internal virtual bool alive => !m_Destroyed;

        /// <summary>
        /// A destroyed object tests as false and equal to null, as in Unity.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && obj.alive;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = x, yAlive = y;
            return xAlive && yAlive ? ReferenceEquals(x, y) : xAlive == yAlive;
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Instantiate(original);
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Unity honours DontDestroyOnLoad only on a root object and warns otherwise; this stub
            // marks the child's whole root hierarchy to be kept.
            Transform root = target is GameObject go ? go.transform : ((Component)target).transform;
            while (root.m_Parent != null)
            {
                root = root.m_Parent;
            }
            root.gameObject.m_DontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.s_Objects)
            {
                T found = go.activeInHierarchy ? go.GetComponent<T>() : null;
                if (found)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_IsPrefab;
        [NonSerialized] internal bool m_DontDestroy;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, where Unity gives a plain Transform
            // to objects that are not UI.
            Attach(new RectTransform());
            Engine.Register(this);
        }

        public Transform transform => (Transform)m_Components[0];

        public GameObject gameObject => this;

        public bool activeInHierarchy => m_ActiveSelf && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            m_ActiveSelf = value;
            Engine.Awaken(this);
        }

        internal Component Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Attach((Component)Activator.CreateInstance(typeof(T), true));
            Engine.Awaken(this);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T found && component.alive)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Depth first through this object and its children, active ones only.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>
        /// An active object by name or "a/b" path; a leading "/" looks among the root objects only.
        /// </summary>
        public static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in Engine.s_Objects)
            {
                if (go.name != parts[0] || (rootOnly && go.transform.m_Parent != null))
                {
                    continue;
                }
                Transform found = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the method of that name, with the value when it takes one, on every script here.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in m_Components.ToArray())
            {
                var method = component is MonoBehaviour ? Engine.Method(component.GetType(), methodName, 1) : null;
                // A message that no script takes is dropped silently here; Unity's default
                // RequireReceiver option logs an error.
                if (method != null)
                {
                    Engine.Invoke(component, method, value);
                }
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        internal override bool alive => !m_Destroyed && !m_GameObject.m_Destroyed;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject.transform;

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: changing it calls no OnEnable or OnDisable, unlike Unity's property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopAllCoroutines(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public int childCount => m_Children.Count;

        public void SetParent(Transform parent)
        {
            m_Parent?.m_Children.Remove(this);
            // Local position, scale and angles stay as they are; Unity's SetParent keeps the world
            // position by default and changes the local values instead.
            m_Parent = parent;
            m_Parent?.m_Children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        /// <summary>
        /// A child by name or "a/b" path, active or not.
        /// </summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.m_Children.Find(child => child.name == part);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        public int GetSiblingIndex()
        {
            return m_Parent != null ? m_Parent.m_Children.IndexOf(this) : 0;
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent.m_Children.Insert(Math.Min(Math.Max(index, 0), m_Parent.m_Children.Count), this);
            }
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        /// <summary>
        /// Goes by index, so reordering siblings inside a foreach is safe, as in Unity.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < childCount; i++)
            {
                yield return GetChild(i);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }
}
