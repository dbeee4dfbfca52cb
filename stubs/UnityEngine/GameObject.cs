// Stand-in for the game engine's API (UnityEngine): GameObject, a named holder of components in a hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>An object of the scene: a Transform, components and an active state.</summary>
    public sealed class GameObject : Object
    {
        internal const int Loaded = 0, Kept = 1, Asset = 2;
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal int m_Scene;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!register) return;
            m_Scene = EngineLoop.s_Building > 0 ? Asset : Loaded;
            if (m_Scene != Asset) EngineLoop.s_Roots.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy { get { return m_ActiveSelf && (m_Transform.m_Parent is null || m_Transform.m_Parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            EngineLoop.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (m_Transform is RectTransform rt) return rt;
                var nt = new RectTransform();
                nt.m_GameObject = this;
                m_Transform.CopyValuesTo(nt);
                nt.m_Parent = m_Transform.m_Parent;
                if (!(nt.m_Parent is null)) nt.m_Parent.m_Children[nt.m_Parent.m_Children.IndexOf(m_Transform)] = nt;
                nt.m_Children.AddRange(m_Transform.m_Children);
                foreach (Transform child in nt.m_Children) child.m_Parent = nt;
                m_Transform.m_Destroyed = true;
                m_Components[m_Components.IndexOf(m_Transform)] = nt;
                return m_Transform = nt;
            }
            foreach (Attribute a in type.GetCustomAttributes(true))
                if (a.GetType().Name == "RequireComponent")
                    foreach (FieldInfo f in a.GetType().GetFields().Where(f => f.FieldType == typeof(Type)))
                        if (f.GetValue(a) is Type req && GetComponent(req) is null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour b) EngineLoop.Refresh(b);
            return c;
        }

        public T GetComponent<T>() { foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c; return null; }
        public T[] GetComponents<T>() { return m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found, true);
            return found.ToArray();
        }
        /// <summary>The object searched is always included; its descendants only when active, unless asked.</summary>
        static void Collect<T>(GameObject go, bool includeInactive, List<T> found, bool self)
        {
            if (!self && !includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components) if (c is T t && !c.m_Destroyed) found.Add(t);
            foreach (Transform child in go.m_Transform.m_Children) Collect(child.gameObject, includeInactive, found, false);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = m_Transform; !(t is null); t = t.m_Parent)
                if (includeInactive || t.gameObject.activeInHierarchy) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }

        /// <summary>Calls the method (private too) on each component of this active object that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                Type t = c.GetType();
                MethodInfo m = value == null ? MonoBehaviour.FindMethod(t, methodName, 0) ?? MonoBehaviour.FindMethod(t, methodName, 1) : MonoBehaviour.FindMethod(t, methodName, 1) ?? MonoBehaviour.FindMethod(t, methodName, 0);
                if (m == null || c.m_Destroyed) continue;
                received = true;
                EngineLoop.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Only the name is compared, so a name with slashes matches just an object named exactly
        /// that; Unity's GameObject.Find also reads such a name as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in EngineLoop.RootObjects())
                foreach (GameObject go in root.Tree()) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>This object and its descendants, in hierarchy order.</summary>
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in m_Transform.m_Children.ToArray())
                foreach (GameObject go in child.gameObject.Tree()) yield return go;
        }

        internal void SetScene(int scene)
        {
            foreach (GameObject go in Tree()) go.m_Scene = scene;
        }
    }
}
