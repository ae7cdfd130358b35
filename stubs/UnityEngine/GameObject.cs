// Stand-in for the Unity engine: GameObject, its component list, active flags and lookups.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        // The scene of a root object; null on children and on objects in no scene (view templates).
        internal SceneData m_Scene;
        private string m_Tag = "Untagged";

        public GameObject(string name) : this(name, false)
        {
            SceneManager.MoveRoot(this, SceneManager.ActiveData);
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            m_Transform = rect ? new RectTransform() : new Transform();
            Attach(m_Transform);
        }

        public Transform transform { get { return m_Transform; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, whose tag setter throws when
        /// the tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy { get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); } }

        internal bool IsLive { get { return !m_Destroyed && m_Transform.root.gameObject.m_Scene != null; } }

        // In a scene and active in the hierarchy: gets messages.
        internal bool IsRunning { get { return IsLive && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            bool was = IsRunning;
            m_ActiveSelf = value;
            Changed(was);
        }

        internal void Changed(bool wasRunning)
        {
            bool now = IsRunning;
            if (now && !wasRunning)
                Activate();
            else if (wasRunning && !now)
                Deactivate();
        }

        // Awake (first time) and OnEnable for each component, then the active children.
        private void Activate()
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour && IsRunning)
                    Engine.Wake((MonoBehaviour)c);
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf && IsRunning)
                    child.gameObject.Activate();
            }
        }

        private void Deactivate()
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour)
                    Engine.Sleep((MonoBehaviour)c);
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                    child.gameObject.Deactivate();
            }
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour)
                Engine.s_Behaviours.Add((MonoBehaviour)c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            AddRequired(componentType);
            if (componentType == typeof(RectTransform))
                return m_Transform is RectTransform ? m_Transform : MakeRect();
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                Debug.LogError("Can't add component 'Transform' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour && IsRunning)
                Engine.Wake((MonoBehaviour)c);
            return c;
        }

        // Adds what [RequireComponent] on that type asks for, if missing.
        internal void AddRequired(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.m_Type0) == null)
                    AddComponent(r.m_Type0);
            }
        }

        // Adding a RectTransform replaces the plain Transform; it is only added to new objects (no parent, no
        // children, default position, rotation and scale), so nothing is copied over.
        private RectTransform MakeRect()
        {
            Transform old = m_Transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = this;
            m_Components[0] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            List<T> list = new List<T>();
            Collect(this, typeof(T), false, list);
            return list.Count > 0 ? list[0] : default(T);
        }

        // Components of that type on go and its descendants, depth first; inactive ones only if asked.
        internal static void Collect<T>(GameObject go, Type type, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (Component c in go.m_Components)
            {
                if (type.IsInstanceOfType(c))
                    list.Add((T)(object)c);
            }
            foreach (Transform child in go.m_Transform.m_Children)
                Collect(child.gameObject, type, includeInactive, list);
        }

        public void SendMessage(string methodName, object value = null)
        {
            Engine.SendMessage(this, methodName, value);
        }

        // An active object by name, or by a path "a/b" (an active object a with a descendant path b).
        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (SceneData scene in SceneManager.s_Scenes.ToArray())
            {
                foreach (GameObject root in scene.roots.ToArray())
                {
                    GameObject found = FindIn(root.transform, first, rest);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        private static GameObject FindIn(Transform t, string first, string rest)
        {
            if (!t.gameObject.m_ActiveSelf)
                return null;
            if (t.name == first)
            {
                Transform r = rest == null ? t : t.Find(rest);
                if (r != null && r.gameObject.activeInHierarchy)
                    return r.gameObject;
            }
            foreach (Transform child in t.m_Children)
            {
                GameObject found = FindIn(child, first, rest);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
