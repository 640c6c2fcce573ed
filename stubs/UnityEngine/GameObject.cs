// Stand-in for the Unity engine's GameObject (plain, for running the scripts without Unity).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        static long nextComponentSeq;

        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_Active;           // the state the components were last told (Awake/OnEnable/OnDisable)
        internal bool m_Constructing;     // a clone being built: inactive until Instantiate finishes
        internal bool m_Destroying;
        internal bool m_DontDestroyOnLoad;
        string _tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(false, name)
        {
            RefreshActive();
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(bool constructing, string name)
        {
            m_Name = name ?? string.Empty;
            m_Constructing = constructing;
            m_Transform = new Transform();
            AttachComponent(m_Transform);
            EngineLoop.objects.Add(this);
        }

        internal void CheckAlive()
        {
            if (m_Destroyed)
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
        }

        public Transform transform
        {
            get { CheckAlive(); return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any non-null string is stored as the tag, while Unity throws a UnityException for a tag
        /// that is not defined in its tag manager.
        /// </summary>
        public string tag
        {
            get { return _tag; }
            set { _tag = value ?? "Untagged"; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroying || m_Destroyed) return false;
                Transform p = m_Transform.m_Parent;
                if (p == null) return !m_Constructing;
                return p.m_GameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            CheckAlive();
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            RefreshActive();
        }

        // Brings the components in line with activeInHierarchy: Awake/OnEnable when it turns
        // active, OnDisable (and the end of its coroutines) when it turns inactive; then children.
        internal void RefreshActive()
        {
            bool want = activeInHierarchy;
            if (want == m_Active) return;
            m_Active = want;
            Component[] comps = m_Components.ToArray();
            foreach (Component c in comps)
            {
                if (m_Active != want) break;
                if (c.m_Destroyed || c.m_GameObject != this) continue;
                if (want) EngineLoop.ActivateComponent(c);
                else EngineLoop.DeactivateComponent(c);
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (child.m_Parent == m_Transform && !child.m_Destroyed) child.m_GameObject.RefreshActive();
            }
        }

        // ---- components ----

        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            c.m_Seq = ++nextComponentSeq;
            m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) EngineLoop.behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            CheckAlive();
            if (componentType == typeof(Transform))
            {
                Debug.LogError("A GameObject can only have one Transform.");
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null) AddComponent(t);
                }
            }
            Component c = (Component)Cloner.CreateInstance(componentType);
            AttachComponent(c);
            if (m_Active) EngineLoop.ActivateComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            CheckAlive();
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed) return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            CheckAlive();
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            CheckAlive();
            List<T> result = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed) result.Add((T)(object)c);
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            CheckAlive();
            return FindInChildren<T>(this, includeInactive);
        }

        static T FindInChildren<T>(GameObject go, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return default(T);
            foreach (Component c in go.m_Components)
            {
                if (c is T && !c.m_Destroyed) return (T)(object)c;
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                T found = FindInChildren<T>(child.m_GameObject, includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            GetComponentsInChildren(includeInactive, result);
            return result.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            GetComponentsInChildren(false, results);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            CheckAlive();
            results.Clear();
            CollectInChildren(this, includeInactive, results);
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> results)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
            {
                if (c is T && !c.m_Destroyed) results.Add((T)(object)c);
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                CollectInChildren(child.m_GameObject, includeInactive, results);
            }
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
            CheckAlive();
            bool received = EngineLoop.SendMessageTo(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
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
            CheckAlive();
            bool received = false;
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (t.m_Destroyed) break;
                received |= EngineLoop.SendMessageTo(t.m_GameObject, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- finding ----

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string[] path = name.Split('/');
            bool fromRoot = name.StartsWith("/", StringComparison.Ordinal);
            List<string> parts = new List<string>();
            foreach (string p in path) if (p.Length > 0) parts.Add(p);
            if (parts.Count == 0) return null;
            foreach (GameObject go in EngineLoop.objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                Transform t = go.m_Transform;
                int i = parts.Count - 1;
                while (i >= 0 && t != null && t.m_GameObject.m_Name == parts[i])
                {
                    t = t.m_Parent;
                    i--;
                }
                if (i < 0 && (!fromRoot || t == null)) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined just gives null here, while Unity throws a UnityException.
            // With several matches, this returns the first created active object.
            foreach (GameObject go in EngineLoop.objects)
            {
                if (!go.m_Destroyed && go._tag == tag && go.activeInHierarchy) return go;
            }
            return null;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
