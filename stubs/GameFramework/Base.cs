// Stand-in for UnityGameFramework.Runtime's core: GameEntry, the component base, the base component, Log, VarInt32, GetOrAddComponent.
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.Event;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public enum ShutdownType
    {
        Quit,
    }

    /// <summary>
    /// The registry of the framework's components: each one adds itself in its Awake.
    /// </summary>
    public static class GameEntry
    {
        private static readonly List<GameFrameworkComponent> s_Components = new List<GameFrameworkComponent>();

        public static T GetComponent<T>() where T : GameFrameworkComponent
        {
            for (int i = 0; i < s_Components.Count; i++)
            {
                T component = s_Components[i] as T;
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// A component of a type already registered replaces the old one, as after a restart the
        /// launcher's new components take the place of the destroyed ones.
        /// </summary>
        internal static void RegisterComponent(GameFrameworkComponent component)
        {
            s_Components.RemoveAll(c => c == null || c.GetType() == component.GetType());
            s_Components.Add(component);
        }

        /// <summary>
        /// Destroys the framework's object (the launcher) and quits the application (Quit is the
        /// only shutdown type).
        /// </summary>
        public static void Shutdown(ShutdownType shutdownType)
        {
            Log.Info("Shutdown Game Framework ({0})...", shutdownType.ToString());
            BaseComponent baseComponent = GetComponent<BaseComponent>();
            if (baseComponent != null)
            {
                UnityEngine.Object.Destroy(baseComponent.gameObject);
            }
            s_Components.Clear();
            Application.Quit();
        }
    }

    public abstract class GameFrameworkComponent : MonoBehaviour
    {
        protected virtual void Awake()
        {
            GameEntry.RegisterComponent(this);
        }

        internal void FireEvent(GameEventArgs e)
        {
            EventComponent eventComponent = GameEntry.GetComponent<EventComponent>();
            if (eventComponent == null)
            {
                Log.Warning("Event component is invalid, event '{0}' is dropped.", e.GetType().Name);
                return;
            }
            eventComponent.Fire(this, e);
        }
    }

    /// <summary>
    /// Work handed to a component's next Update: each action runs in the first Update of a later
    /// frame than the one it was added in.
    /// </summary>
    internal sealed class FrameQueue
    {
        private readonly List<KeyValuePair<int, Action>> m_Actions = new List<KeyValuePair<int, Action>>();

        public void Add(Action action)
        {
            m_Actions.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }

        public void Run()
        {
            int frame = Time.frameCount;
            for (int i = 0; i < m_Actions.Count;)
            {
                if (m_Actions[i].Key >= frame)
                {
                    i++;
                    continue;
                }
                Action action = m_Actions[i].Value;
                m_Actions.RemoveAt(i);
                action();
            }
        }
    }

    public sealed class BaseComponent : GameFrameworkComponent
    {
        [SerializeField]
        private bool m_EditorResourceMode = false;

        [SerializeField]
        private string m_GameVersion = "1.0.0";

        /// <summary>
        /// Read only by AdBanner.LoadAndShowBanner, which returns at once (no banner) when it is
        /// true; the resource component loads assets the same way either way.
        /// </summary>
        public bool EditorResourceMode
        {
            get { return m_EditorResourceMode; }
        }

        protected override void Awake()
        {
            base.Awake();
            GameFramework.Version.GameVersion = m_GameVersion;
        }

        public void ResetNormalGameSpeed()
        {
            Time.timeScale = 1f;
        }
    }

    public static class Log
    {
        public static void Info(string message)
        {
            Debug.Log(message);
        }

        public static void Info(string format, params object[] args)
        {
            Debug.Log(string.Format(format, args));
        }

        public static void Warning(string message)
        {
            Debug.LogWarning(message);
        }

        public static void Warning(string format, params object[] args)
        {
            Debug.LogWarning(string.Format(format, args));
        }

        public static void Error(string message)
        {
            Debug.LogError(message);
        }

        public static void Error(string format, params object[] args)
        {
            Debug.LogError(string.Format(format, args));
        }
    }

    public sealed class VarInt32 : Variable<int>
    {
        public static implicit operator VarInt32(int value)
        {
            VarInt32 varValue = new VarInt32();
            varValue.Value = value;
            return varValue;
        }

        public static implicit operator int(VarInt32 value)
        {
            return value.Value;
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// In the engine's namespace so that scripts importing only UnityEngine and FenriNex see it.
    /// </summary>
    public static class UnityExtension
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            if (component == null)
            {
                component = gameObject.AddComponent<T>();
            }
            return component;
        }
    }
}
