/*
 * Base logic for framework entities. OnShow takes the EntityData passed as userData, applies its
 * position and rotation to the transform as local values and resets the scale to one.
 */
using GameFramework;
using GameFramework.Resource;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    public abstract class Entity : EntityLogic
    {
        /// <summary>
        /// 实体数据。
        /// </summary> 
        [SerializeField]
        private EntityData m_EntityData = null;
        public int Id
        {
            get
            {
                return base.Entity.Id;//在editor中可以看到Id
            }
        }
        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            m_EntityData = userData as EntityData;
            // With missing or wrongly typed userData, the error is logged and the transform is
            // left unchanged.
            if (m_EntityData == null)
            {
                Log.Error("Entity data is invalid.");
                return;
            }
            // Names the object after the framework entity id, for example "[Entity 12]".
            Name = Utility.Text.Format("[Entity {0}]", Id.ToString());
            CachedTransform.localPosition = m_EntityData.Position;
            CachedTransform.localRotation = m_EntityData.Rotation;
            CachedTransform.localScale = Vector3.one;
        }


    }

}
