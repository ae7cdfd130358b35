// Stand-in for GameFramework's object pool module: single-spawn pools with a capacity, releasing unused objects beyond it.
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.ObjectPool;

namespace GameFramework.ObjectPool
{
    public abstract class ObjectBase : IReference
    {
        public object Target { get; private set; }

        protected void Initialize(object target)
        {
            if (target == null)
            {
                throw new GameFrameworkException("Target is invalid.");
            }
            Target = target;
        }

        /// <summary>
        /// Called when the pool lets the object go; isShutdown is true when the pool itself goes.
        /// </summary>
        protected abstract void Release(bool isShutdown);

        public virtual void Clear()
        {
            Target = null;
        }

        internal void InternalRelease(bool isShutdown)
        {
            Release(isShutdown);
        }
    }

    public interface IObjectPool<T> where T : ObjectBase
    {
        /// <summary>
        /// A registered object not in use, now marked in use; null when there is none.
        /// </summary>
        T Spawn();

        void Register(T obj, bool spawned);

        void Unspawn(object target);
    }

    /// <summary>
    /// Each object goes to one user at a time. When the pool holds more than its capacity, the
    /// objects not in use are released, those unused longest first.
    /// </summary>
    internal sealed class ObjectPool<T> : IObjectPool<T> where T : ObjectBase
    {
        private sealed class Entry
        {
            public T Object;
            public bool Spawned;
        }

        // Ordered by last use: Unspawn moves an entry to the end.
        private readonly List<Entry> m_Entries = new List<Entry>();

        private readonly string m_Name;
        private readonly int m_Capacity;

        public ObjectPool(string name, int capacity)
        {
            m_Name = name;
            m_Capacity = capacity;
        }

        public T Spawn()
        {
            Entry entry = m_Entries.Find(e => !e.Spawned);
            if (entry == null)
            {
                return null;
            }
            entry.Spawned = true;
            return entry.Object;
        }

        public void Register(T obj, bool spawned)
        {
            Entry entry = new Entry();
            entry.Object = obj;
            entry.Spawned = spawned;
            m_Entries.Add(entry);
            ReleaseOverCapacity();
        }

        public void Unspawn(object target)
        {
            int index = m_Entries.FindIndex(e => e.Object.Target == target);
            if (index < 0)
            {
                throw new GameFrameworkException(string.Format("Can not find target in object pool '{0}'.", m_Name));
            }
            Entry entry = m_Entries[index];
            if (!entry.Spawned)
            {
                throw new GameFrameworkException(string.Format("Target in object pool '{0}' is not spawned.", m_Name));
            }
            entry.Spawned = false;
            m_Entries.RemoveAt(index);
            m_Entries.Add(entry);
            ReleaseOverCapacity();
        }

        public void Shutdown()
        {
            foreach (Entry entry in m_Entries)
            {
                entry.Object.InternalRelease(true);
                ReferencePool.Release(entry.Object);
            }
            m_Entries.Clear();
        }

        private void ReleaseOverCapacity()
        {
            for (int i = 0; i < m_Entries.Count && m_Entries.Count > m_Capacity;)
            {
                Entry entry = m_Entries[i];
                if (entry.Spawned)
                {
                    i++;
                    continue;
                }
                m_Entries.RemoveAt(i);
                entry.Object.InternalRelease(false);
                ReferencePool.Release(entry.Object);
            }
        }
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class ObjectPoolComponent : GameFrameworkComponent
    {
        // Each pool by type and name, kept as the way to shut it down.
        private readonly Dictionary<string, Action> m_ObjectPools = new Dictionary<string, Action>();

        public IObjectPool<T> CreateSingleSpawnObjectPool<T>(string name, int capacity) where T : ObjectBase
        {
            string key = typeof(T).FullName + "." + name;
            if (m_ObjectPools.ContainsKey(key))
            {
                throw new GameFrameworkException(string.Format("Already exist object pool '{0}'.", key));
            }
            ObjectPool<T> objectPool = new ObjectPool<T>(name, capacity);
            m_ObjectPools.Add(key, objectPool.Shutdown);
            return objectPool;
        }

        private void OnDestroy()
        {
            foreach (Action shutdown in m_ObjectPools.Values)
            {
                shutdown();
            }
            m_ObjectPools.Clear();
        }
    }
}
