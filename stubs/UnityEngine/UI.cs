// Stand-in for Unity's UI: UnityEvent with persistent (view-bound) listeners, Text, Image, Button and CanvasGroup.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        // Listeners bound in a view: a target object, one of its public methods and its arguments (null for none).
        internal sealed class PersistentCall
        {
            internal Object target;
            internal MethodInfo method;
            internal object[] args;
        }

        internal List<PersistentCall> m_Persistent = new List<PersistentCall>();

        internal void AddPersistent(Object target, MethodInfo method, object[] args)
        {
            m_Persistent.Add(new PersistentCall { target = target, method = method, args = args });
        }

        // A copy for Instantiate: persistent calls re-pointed through map; runtime listeners are not copied.
        internal UnityEventBase CloneMapped(Dictionary<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (PersistentCall c in m_Persistent)
                copy.AddPersistent((Object)Object.CopyValue(c.target, map), c.method, (object[])Object.CopyValue(c.args, map));
            return copy;
        }

        internal static MethodInfo FindTarget(Type type, string method, bool hasArg)
        {
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name == method && m.GetParameters().Length == (hasArg ? 1 : 0))
                    return m;
            }
            return null;
        }

        protected void InvokePersistent()
        {
            foreach (PersistentCall c in m_Persistent.ToArray())
            {
                if (c.target == null)
                    continue;
                try
                {
                    c.method.Invoke(c.target, c.args);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        // The view-bound listeners first, then those added in code.
        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction call in m_Calls.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        /// <summary>
        /// Setting the color here only stores it and runs no dirty-vertices callbacks. Unity's
        /// Graphic marks its vertices dirty when the color changes.
        /// </summary>
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = string.Empty;
        [SerializeField]
        private int m_FontSize = 14;
        private UnityAction m_OnDirtyVertices;

        // A change marks the vertices dirty: the registered callbacks run while the Text is active and enabled.
        public virtual string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (m_Text == value)
                    return;
                m_Text = value;
                SetVerticesDirty();
            }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set
            {
                if (m_FontSize != value)
                {
                    m_FontSize = value;
                    SetVerticesDirty();
                }
            }
        }

        public void RegisterDirtyVerticesCallback(UnityAction action)
        {
            m_OnDirtyVertices += action;
        }

        private void SetVerticesDirty()
        {
            if (isActiveAndEnabled && m_OnDirtyVertices != null)
                m_OnDirtyVertices();
        }
    }

    public class Image : Graphic
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        /// <summary>
        /// The setter here only stores the flag. In Unity, changing interactable also updates the
        /// selectable's visual transition state.
        /// </summary>
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }
}

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
    }
}
