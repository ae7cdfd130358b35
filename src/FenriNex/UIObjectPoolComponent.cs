/*
 * Hands out reusable UI items of three kinds, each from its own pool that GameEntry.ObjectPool
 * creates on first use as a single-spawn pool with capacity 6. A Spawn method first asks its pool
 * for a free object; if none is returned, it instantiates the inspector prefab and registers the
 * copy as already spawned. The item is then parented under the given transform or the shared root.
 * The matching Unspawn method resets an item and hands it back to that same pool.
 */
using GameFramework.ObjectPool;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// UI 对象池组件。
    /// </summary>
    public class UIObjectPoolComponent : GameFrameworkComponent
    {
        /// <summary>
        /// Parent used for spawned items when the caller passes no parent.
        /// </summary>
        [SerializeField]
        private Transform m_UIObjectInstanceRoot = null;

        #region 弹窗

        [SerializeField]
        private UIItemBase m_ShowMsgPrefab = null;
        private IObjectPool<ShowMsgObject> m_ShowMsgObjectPool;

        /// <summary>
        /// Creates the ShowMsg pool on first access, so no pool exists until a message is first
        /// spawned or unspawned.
        /// </summary>
        private IObjectPool<ShowMsgObject> ShowMsgObjectPool
        {
            get
            {
                if (m_ShowMsgObjectPool == null)
                {
                    m_ShowMsgObjectPool = GameEntry.ObjectPool.CreateSingleSpawnObjectPool<ShowMsgObject>("ShowMsg", 6);
                }
                return m_ShowMsgObjectPool;
            }
        }

        public ShowMsg SpawnShowMsg(string msg, float time, Transform parent = null)
        {
            ShowMsg showMsg;
            ShowMsgObject uiItemObject = ShowMsgObjectPool.Spawn();
            if (uiItemObject != null)
            {
                showMsg = uiItemObject.Target as ShowMsg;
            }
            else
            {
                // The prefab field is typed UIItemBase, so this cast throws InvalidCastException
                // if the assigned prefab's component is not a ShowMsg.
                showMsg = (ShowMsg)Object.Instantiate(m_ShowMsgPrefab);
                // Registering with spawned set to true marks the new item as in use, so it can be
                // unspawned later like a reused one.
                ShowMsgObjectPool.Register(ShowMsgObject.Create(showMsg), true);
            }

            showMsg.transform.SetParent(parent != null ? parent : m_UIObjectInstanceRoot);
            // Init runs on both new and reused items, so every message starts with the given text
            // and time.
            showMsg.Init(msg, time);

            return showMsg;
        }

        public void UnspawnShowMsg(UIItemBase uiItem)
        {
            // Reset runs before the item returns to the pool, so the next Spawn receives it in its
            // reset state.
            uiItem.Reset();
            ShowMsgObjectPool.Unspawn(uiItem);
        }

        #endregion

        #region 头像

        [SerializeField]
        private UIItemBase m_HeadPrefab = null;
        private IObjectPool<HeadObject> m_HeadObjectPool;

        private IObjectPool<HeadObject> HeadObjectPool
        {
            get
            {
                if (m_HeadObjectPool == null)
                {
                    m_HeadObjectPool = GameEntry.ObjectPool.CreateSingleSpawnObjectPool<HeadObject>("Head", 6);
                }
                return m_HeadObjectPool;
            }
        }

        public UIItemBase SpawnHead(Transform parent = null)
        {
            UIItemBase item;
            HeadObject uiItemObject = HeadObjectPool.Spawn();
            if (uiItemObject != null)
            {
                item = uiItemObject.Target as UIItemBase;
                // Reused head items are re-initialized here; a freshly instantiated one is
                // returned without an Init call.
                item.Init();
            }
            else
            {
                item = Object.Instantiate(m_HeadPrefab);
                HeadObjectPool.Register(HeadObject.Create(item), true);
            }

            // SetParent keeps world scale by default, which changes localScale under a scaled
            // parent; saving and restoring it preserves the item's own local scale.
            var scaleTemp = item.transform.localScale;
            item.transform.SetParent(parent != null ? parent : m_UIObjectInstanceRoot);
            item.transform.localScale = scaleTemp;

            return item;
        }

        public void UnspawnHead(UIItemBase uiItem)
        {
            uiItem.Reset();
            HeadObjectPool.Unspawn(uiItem);
        }

        #endregion
        #region 血量

        [SerializeField]
        private UIItemBase m_HPSlotPrefab = null;
        private IObjectPool<HPSlotObject> m_HPSlotObjectPool;

        private IObjectPool<HPSlotObject> HPSlotObjectPool
        {
            get
            {
                if (m_HPSlotObjectPool == null)
                {
                    m_HPSlotObjectPool = GameEntry.ObjectPool.CreateSingleSpawnObjectPool<HPSlotObject>("HPSlot", 6);
                }
                return m_HPSlotObjectPool;
            }
        }

        public UIItemBase SpawnHPSlot(Transform parent = null)
        {
            UIItemBase item;
            HPSlotObject uiItemObject = HPSlotObjectPool.Spawn();
            if (uiItemObject != null)
            {
                item = uiItemObject.Target as UIItemBase;
                item.Init();
            }
            else
            {
                item = Object.Instantiate(m_HPSlotPrefab);
                HPSlotObjectPool.Register(HPSlotObject.Create(item), true);
            }

            item.transform.SetParent(parent != null ? parent : m_UIObjectInstanceRoot);
            // Unlike SpawnHead, the local scale is forced to 1 after parenting, whatever it was
            // before.
            item.transform.localScale = Vector3.one;
            return item;
        }

        public void UnspawnHPSlot(UIItemBase uiItem)
        {
            uiItem.Reset();
            HPSlotObjectPool.Unspawn(uiItem);
        }

        #endregion
    }
}
