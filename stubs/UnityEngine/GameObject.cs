// Stands in for the Unity engine: GameObject, Component and Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;
        internal bool sceneRoot;   // a root object that is in the scene (templates never are)
        internal bool destroying;  // set while its Destroy runs, so it no longer counts as live

        /// <summary>An active root object in the scene.</summary>
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            Attach(new RectTransform());
            if (inScene) Engine.AddRoot(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Active in the hierarchy, in the scene, not being destroyed: its scripts get messages.</summary>
        internal bool IsLive
        {
            get
            {
                for (Transform t = transform; ; t = t.parent)
                {
                    GameObject go = t.gameObject;
                    if (!go.m_Active || go.destroying || go.destroyed || Engine.quitting) return false;
                    if (t.parent == null) return go.sceneRoot;
                }
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            Engine.Refresh(this);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
        }

        /// <summary>Adds the required components first; a live object's new script gets Awake and OnEnable at once.</summary>
        public T AddComponent<T>() where T : Component
        {
            Component c = AddComponentQuietly(typeof(T));
            Engine.Refresh(this);
            return (T)c;
        }

        internal Component AddComponentQuietly(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponentQuietly(r.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T) return (T)(object)c;
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>This object or its children depth first; only active objects are searched.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>The first active object in the scene with this name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.ActiveSceneObjects())
                if (go.name == name) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        public override string name { get { return m_GameObject != null ? m_GameObject.name : base.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        /// <summary>Turning a script off or on sends OnDisable / OnEnable while its object is live.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject != null) Engine.Refresh(m_GameObject);
            }
        }
    }
}
