// Stands in for UnityEngine.GameObject: components, active state, tags, layers, find, messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Template;
        internal bool m_DontDestroyOnLoad;
        Transform m_Transform;
        string m_Tag = "Untagged";

        /// <summary>
        /// A plain field that keeps any int; Unity accepts only layers 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object", false)
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        // A template object (from a prefab file, or a placeholder) is not in the scene and never runs.
        internal GameObject(string name, bool template)
        {
            this.name = name;
            m_Template = template;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!template)
            {
                PlayerLoop.Register(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is accepted, and null or empty becomes Untagged; Unity rejects a tag that
            // is not defined in the Tag Manager.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string tag)
        {
            // A plain string comparison, so an undefined tag just gives false; Unity reports an
            // error for a tag that is not defined.
            return m_Tag == tag;
        }

        // ---- active state ----

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf)
                {
                    return false;
                }
                Transform p = m_Transform.m_Parent;
                return ReferenceEquals(p, null) || p.gameObject.activeInHierarchy;
            }
        }

        // Unity 4's obsolete property: reads the state in the hierarchy, writes SetActive.
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            PlayerLoop.ActiveChanged(this, was);
        }

        public void SetActiveRecursively(bool state)
        {
            SetActive(state);
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                child.gameObject.SetActiveRecursively(state);
            }
        }

        public bool isStatic { get; set; }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            Type t = TypeFinder.Find(className);
            if (t == null)
            {
                Debug.LogError("AddComponent: no component type named " + className);
                return null;
            }
            return AddComponent(t);
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return m_Transform;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && !needed.IsAbstract && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            Serialization.FillDefaults(c);
            m_Components.Add(c);
            PlayerLoop.ComponentAdded(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && TypeFinder.NameMatches(c.GetType(), type))
                {
                    return c;
                }
            }
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> found = new List<Component>();
            CollectComponents(type, found);
            return found.ToArray();
        }

        public T[] GetComponents<T>()
        {
            return Cast<T>(GetComponents(typeof(T)));
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        void CollectComponents(Type type, List<Component> found)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    found.Add(c);
                }
            }
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component[] all = GetComponentsInChildren(type, includeInactive);
            return all.Length > 0 ? all[0] : null;
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T), false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return GetComponentsInChildren(type, false);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            CollectInChildren(type, includeInactive, found);
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), false));
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            CollectComponents(type, found);
            foreach (Transform child in m_Transform.m_Children)
            {
                child.gameObject.CollectInChildren(type, includeInactive, found);
            }
        }

        public Component GetComponentInParent(Type type)
        {
            Component[] all = GetComponentsInParent(type, false);
            return all.Length > 0 ? all[0] : null;
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    t.gameObject.CollectComponents(type, found);
                }
            }
            return found.ToArray();
        }

        public T[] GetComponentsInParent<T>()
        {
            return Cast<T>(GetComponentsInParent(typeof(T), false));
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            return Cast<T>(GetComponentsInParent(typeof(T), includeInactive));
        }

        static T[] Cast<T>(Component[] all)
        {
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++)
            {
                result[i] = (T)(object)all[i];
            }
            return result;
        }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Deliver(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = Broadcast(methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        bool Broadcast(string methodName, object parameter)
        {
            bool received = Deliver(methodName, parameter);
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                received |= child.gameObject.Broadcast(methodName, parameter);
            }
            return received;
        }

        public void SendMessageUpwards(string methodName)
        {
            SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessageUpwards(string methodName, object value)
        {
            SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            SendMessageUpwards(methodName, null, options);
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                received |= t.gameObject.Deliver(methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
            }
        }

        // Messages reach every component of an active object, enabled or not.
        bool Deliver(string methodName, object value)
        {
            if (m_Destroyed || !activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (!c.m_Destroyed && PlayerLoop.CallMessage(c, methodName, value))
                {
                    received = true;
                }
            }
            return received;
        }

        // ---- finding ----

        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.IndexOf('/') >= 0)
            {
                bool fromRoot = name.StartsWith("/");
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? null : path.Substring(slash + 1);
                foreach (GameObject go in PlayerLoop.SceneObjects())
                {
                    if (go.name != first || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    if (fromRoot && !ReferenceEquals(go.m_Transform.m_Parent, null))
                    {
                        continue;
                    }
                    Transform found = rest == null ? go.m_Transform : go.m_Transform.Find(rest);
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined finds nothing and gives null here, while Unity throws a
            // UnityException.
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                if (go.m_Tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array here; Unity throws for it.
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                if (go.m_Tag == tag && go.activeInHierarchy)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }
    }
}
