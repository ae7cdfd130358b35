/*
 * Base data passed into Entity.OnShow: an id, a type id, and a local position and rotation that
 * default to zero and identity until set. Subclasses add their own fields on top of these.
 */
using System;
using UnityEngine;

namespace FenriNex
{
    [Serializable]
    public abstract class EntityData
    {
        [SerializeField]
        private int m_Id;

        [SerializeField]
        private int m_TypeId;

        [SerializeField]
        private Vector3 m_Position;

        [SerializeField]
        private Quaternion m_Rotation;

        public EntityData(int entityId, int typeId)
        {
            // An id of 0 requests a generated one, so callers pass 0 unless they supply their own
            // id.
            if (entityId == 0)
                entityId = EntityExtension.GenerateSerialId(GameEntry.Entity);//实体编号要唯一

            m_Id = entityId;
            m_TypeId = typeId;
            // These defaults are what Entity.OnShow applies as local position and rotation if
            // nothing else is set.
            m_Position = Vector3.zero;
            m_Rotation = Quaternion.identity;
        }

        public int Id
        {
            get
            {
                return m_Id;
            }
        }

        public int TypeId
        {
            get
            {
                return m_TypeId;
            }
        }

        public Vector3 Position
        {
            get
            {
                return m_Position;
            }
            set
            {
                m_Position = value;
            }
        }

        public Quaternion Rotation
        {
            get
            {
                return m_Rotation;
            }
            set
            {
                m_Rotation = value;
            }
        }
    }
}
