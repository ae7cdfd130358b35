/*
 * Entity data with a settable AvatarId; the default ids of 0 make EntityData generate the entity
 * id.
 */
using UnityEngine;
using GameFramework;

namespace FenriNex
{
    /// <summary>
    /// 主角数据。
    /// </summary>
    [System.Serializable]
    public class HeadTestData : EntityData
    {
        public HeadTestData(int entityId = 0, int typeId = 0)
            : base(entityId, typeId)
        {
        }

        public int AvatarId
        {
            get;
            set;
        }
    }
}
