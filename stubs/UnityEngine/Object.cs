// Stand-in for the Unity engine (not the engine itself): scene objects, components and
// behaviours, with only the members that src/ calls. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything in a scene: a name, copying and destroying.
    /// </summary>
    public class Object
    {
        private string m_name;
        internal bool destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        /// <summary>
        /// Copies a prefab or scene object with its children, components and their field values.
        /// Awake runs on the copy once the scene is loaded.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            return EngineLoop.Copy(original);
        }

        public static void Destroy(Object obj)
        {
            EngineLoop.Destroy(obj);
        }

        /// <summary>
        /// There is only one scene, so nothing needs to survive a load.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
        }
    }

    /// <summary>
    /// A scene object: a transform, a list of components and an active flag.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private bool m_activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            attach(transform);
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get { return m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool wasActive = activeInHierarchy;
            m_activeSelf = value;
            EngineLoop.ActiveChanged(this, wasActive);
        }

        public T GetComponent<T>() where T : class
        {
            for (int i = 0; i < components.Count; i++)
                if (components[i] is T found) return found;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T comp = new T();
            attach(comp);
            EngineLoop.Added(comp);
            return comp;
        }

        internal void attach(Component comp)
        {
            comp.gameObject = this;
            components.Add(comp);
        }
    }

    /// <summary>
    /// Something attached to a game object.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Position, scale and the parent/child hierarchy. Positions are kept as given: a child does
    /// not follow its parent.
    /// </summary>
    public class Transform : Component
    {
        private Transform m_parent;
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return m_parent; } set { SetParent(value); } }

        public int childCount { get { return children.Count; } }

        public void SetParent(Transform newParent)
        {
            if (m_parent != null) m_parent.children.Remove(this);
            m_parent = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    /// <summary>
    /// A game script. Its life-cycle methods and Invoke targets are found by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool enabledCalled;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time, -1);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
