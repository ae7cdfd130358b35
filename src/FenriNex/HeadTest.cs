/*
 * Abstract entity logic that, on show, stores the HeadTestData passed as userData and names the
 * object after the framework entity id. Unlike Entity, it leaves the transform unchanged.
 */
using GameFramework;
using GameFramework.Resource;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    public abstract class HeadTest : EntityLogic
    {
        /// <summary>
        /// 实体数据。
        /// </summary> 
        [SerializeField]
        private HeadTestData m_EntityData = null;
        public int Id
        {
            get
            {
                return Entity.Id;//在editor中可以看到Id
            }
        }

        public static void ShowEntity(HeadTestData data)
        {
        }
        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            m_EntityData = userData as HeadTestData;
            if (m_EntityData == null)
            {
                Log.Error("Entity data is invalid.");
                return;
            }
            Name = Utility.Text.Format("[Entity {0}]", Id.ToString());
        }
    }

}
