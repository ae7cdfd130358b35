// Stand-in for the Unity engine: Transform and RectTransform, the object tree with its position, rotation and scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [SerializeField]
        private Vector3 m_LocalPosition;
        [SerializeField]
        private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField]
        private Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }

        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position { get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); } set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); } }

        public Quaternion rotation { get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; } set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; } }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        internal Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? local : m_Parent.TransformPoint(local);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null)
                p = m_Parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public Transform parent { get { return m_Parent; } set { SetParent(value); } }

        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException in this stub,
            // while Unity throws a UnityException reporting that the child is out of bounds.
            return m_Children[index];
        }

        // A child by name, or a path of names "a/b"; inactive objects too.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.m_Children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                    return null;
                t = next;
            }
            return t;
        }

        internal bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                if (t == p)
                    return true;
            }
            return false;
        }

        // Keeps the world position, rotation and scale.
        public void SetParent(Transform p)
        {
            if (ReferenceEquals(p, m_Parent))
                return;
            if (p != null && p.IsChildOf(this))
            {
                Debug.LogError("Can't make " + name + " a child of its own descendant " + p.name);
                return;
            }
            GameObject go = gameObject;
            bool was = go.IsRunning;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            SceneManagement.SceneData scene = root.gameObject.m_Scene;
            if (m_Parent != null)
                m_Parent.m_Children.Remove(this);
            else if (go.m_Scene != null)
            {
                go.m_Scene.roots.Remove(go);
                go.m_Scene = null;
            }
            m_Parent = p;
            if (p != null)
                p.m_Children.Add(this);
            else if (scene != null)
            {
                go.m_Scene = scene;
                scene.roots.Add(go);
            }
            position = wp;
            rotation = wr;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            go.Changed(was);
        }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, since nothing is reordered without a parent,
            // while Unity also reorders root objects within their scene's hierarchy.
            if (m_Parent == null)
                return;
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        // Turns the object about the axis through point, moving it and rotating it.
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    // A UI object's transform. Its position is in screen pixels (an overlay canvas); anchoredPosition is the local x, y.
    public sealed class RectTransform : Transform
    {
        [SerializeField]
        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField]
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField]
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }

        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        /// <summary>
        /// This stub's anchoredPosition is just the local x and y, with the anchors and size
        /// ignored and no pivot at all. In Unity it is the pivot's position relative to the
        /// anchors' reference point, so the two agree only for some layouts.
        /// </summary>
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
    }
}
