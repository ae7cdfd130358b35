// Stand-in for GameFramework's event module: handlers by event id, fired events queued for the event component's next Update.
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.Event;

namespace GameFramework.Event
{
    public abstract class GameEventArgs : EventArgs
    {
        public abstract int Id { get; }
    }
}

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// The framework's events: each type's id is its type's hash code.
    /// </summary>
    public abstract class FrameworkEventArgs<T> : GameEventArgs where T : FrameworkEventArgs<T>
    {
        public static readonly int EventId = typeof(T).GetHashCode();

        public override int Id
        {
            get { return EventId; }
        }
    }

    public sealed class EventComponent : GameFrameworkComponent
    {
        private readonly Dictionary<int, List<EventHandler<GameEventArgs>>> m_Handlers = new Dictionary<int, List<EventHandler<GameEventArgs>>>();
        private readonly Queue<KeyValuePair<object, GameEventArgs>> m_Events = new Queue<KeyValuePair<object, GameEventArgs>>();

        public void Subscribe(int id, EventHandler<GameEventArgs> handler)
        {
            if (handler == null)
            {
                throw new GameFrameworkException("Event handler is invalid.");
            }
            List<EventHandler<GameEventArgs>> handlers;
            if (!m_Handlers.TryGetValue(id, out handlers))
            {
                handlers = new List<EventHandler<GameEventArgs>>();
                m_Handlers.Add(id, handlers);
            }
            else if (handlers.Contains(handler))
            {
                throw new GameFrameworkException(string.Format("Event '{0}' not allow duplicate handler.", id.ToString()));
            }
            handlers.Add(handler);
        }

        public void Unsubscribe(int id, EventHandler<GameEventArgs> handler)
        {
            if (handler == null)
            {
                throw new GameFrameworkException("Event handler is invalid.");
            }
            List<EventHandler<GameEventArgs>> handlers;
            if (!m_Handlers.TryGetValue(id, out handlers) || !handlers.Remove(handler))
            {
                throw new GameFrameworkException(string.Format("Event '{0}' not exists specified handler.", id.ToString()));
            }
        }

        /// <summary>
        /// Queues the event; its handlers get it in this component's next Update.
        /// </summary>
        public void Fire(object sender, GameEventArgs e)
        {
            if (e == null)
            {
                throw new GameFrameworkException("Event is invalid.");
            }
            m_Events.Enqueue(new KeyValuePair<object, GameEventArgs>(sender, e));
        }

        private void Update()
        {
            // Events fired by the handlers below wait for the next Update.
            int count = m_Events.Count;
            while (count-- > 0)
            {
                KeyValuePair<object, GameEventArgs> pair = m_Events.Dequeue();
                HandleEvent(pair.Key, pair.Value);
            }
        }

        private void HandleEvent(object sender, GameEventArgs e)
        {
            List<EventHandler<GameEventArgs>> handlers;
            if (!m_Handlers.TryGetValue(e.Id, out handlers))
            {
                return;
            }
            // A handler may subscribe or unsubscribe others (a procedure change does): one that
            // was removed meanwhile is skipped.
            EventHandler<GameEventArgs>[] snapshot = handlers.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                if (handlers.Contains(snapshot[i]))
                {
                    snapshot[i](sender, e);
                }
            }
        }
    }
}
