// Stand-in for the Unity engine: Object, the base of engine objects (name, Instantiate as a deep copy, Destroy, null after Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = string.Empty;
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value ?? string.Empty; } }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            return (other == null || !ReferenceEquals(o, null)) && this == o;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        // A destroyed object compares equal to null, as in Unity.
        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Only GameObjects and components can be copied in this stub, since Clone takes every
        /// other original as a component; Unity's Instantiate also copies other Object types, such
        /// as a ScriptableObject.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original);
        }

        // Takes effect at the end of the frame (Engine.Step), with OnDestroy.
        public static void Destroy(Object obj)
        {
            Engine.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // A component passed here is ignored in this stub, unlike Unity, which applies
            // DontDestroyOnLoad to the component's root GameObject.
            GameObject go = target as GameObject;
            if (go == null)
                return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            SceneManager.MoveRoot(go, SceneManager.DontDestroyScene);
        }

        // Copies the tree of a GameObject (or of a component's GameObject), a root in every use, to a new root:
        // components get their serialized fields, and references to objects inside the tree point at the copies.
        private static Object Clone(Object original)
        {
            if (IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    foreach (FieldInfo f in SerializedFields(pair.Key.GetType()))
                        f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
                }
            }
            root.name = src.name + "(Clone)";
            SceneManager.MoveRoot(root, SceneManager.ActiveData);
            return original is Component ? map[original] : root;
        }

        private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(src.name, src.transform is RectTransform);
            copy.m_ActiveSelf = src.m_ActiveSelf;
            copy.tag = src.tag;
            map[src] = copy;
            map[src.transform] = copy.transform;
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                Component c = (Component)Activator.CreateInstance(src.m_Components[i].GetType(), true);
                copy.Attach(c);
                map[src.m_Components[i]] = c;
            }
            foreach (Transform child in src.transform.m_Children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(cc.transform);
            }
            return copy;
        }

        internal static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is UnityEventBase)
                return ((UnityEventBase)value).CloneMapped(map);
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array src = (Array)value;
                Array a = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                    a.SetValue(CopyValue(src.GetValue(i), map), i);
                return a;
            }
            if (value is IList)
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    list.Add(CopyValue(item, map));
                return list;
            }
            return value;
        }

        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // The fields Unity would serialize: public or [SerializeField], not readonly/[NonSerialized], of a serializable type.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] result;
            if (s_Fields.TryGetValue(type, out result))
                return result;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType))
                        list.Add(f);
                }
            }
            result = list.ToArray();
            s_Fields[type] = result;
            return result;
        }

        /// <summary>
        /// Fields whose type is a plain class marked [Serializable] are left out here, so a clone
        /// keeps their default values, while Unity serializes and copies such fields.
        /// </summary>
        private static bool IsSerializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
        }
    }
}
