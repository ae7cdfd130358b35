using System;
using System.Collections.Generic;
using GameFramework.Resource;
using UnityEngine;
using UnityGameFramework.Runtime;
using Object = UnityEngine.Object;

namespace FenriNex
{
    /// <summary>
    /// 游戏对象池: instances kept by pool name. An instance destroyed meanwhile (its scene
    /// unloaded) is dropped from its pool.
    /// </summary>
    public class MyObjectPoolComponent : GameFrameworkComponent
    {
        private readonly Dictionary<string, Queue<GameObject>> m_Pools = new Dictionary<string, Queue<GameObject>>();
        private LoadAssetCallbacks m_LoadAssetCallbacks;

        /// <summary>
        /// callback(obj, isFirst): a free instance of the pool, activated, with isFirst false; or,
        /// when none is free, a new instance of the asset once it is loaded, with isFirst true.
        /// </summary>
        public void Spawn_Async(string poolName, string assetName, Action<GameObject, bool> callback)
        {
            Queue<GameObject> pool;
            if (m_Pools.TryGetValue(poolName, out pool))
            {
                while (pool.Count > 0)
                {
                    GameObject obj = pool.Dequeue();
                    if (obj != null)
                    {
                        obj.SetActive(true);
                        callback(obj, false);
                        return;
                    }
                }
            }

            if (m_LoadAssetCallbacks == null)
            {
                m_LoadAssetCallbacks = new LoadAssetCallbacks(OnLoadAssetSuccess, OnLoadAssetFailure);
            }
            GameEntry.Resource.LoadAsset(assetName, m_LoadAssetCallbacks, callback);
        }

        /// <summary>
        /// Deactivates the instance and keeps it for the pool's next Spawn_Async.
        /// </summary>
        public void Unspawn(string poolName, GameObject obj)
        {
            obj.SetActive(false);
            Queue<GameObject> pool;
            if (!m_Pools.TryGetValue(poolName, out pool))
            {
                pool = new Queue<GameObject>();
                m_Pools.Add(poolName, pool);
            }
            pool.Enqueue(obj);
        }

        private void OnLoadAssetSuccess(string assetName, object asset, float duration, object userData)
        {
            GameObject obj = Object.Instantiate((GameObject)asset);
            ((Action<GameObject, bool>)userData)(obj, true);
        }

        private void OnLoadAssetFailure(string assetName, LoadResourceStatus status, string errorMessage, object userData)
        {
            Log.Error("Can not load asset '{0}', error message '{1}'.", assetName, errorMessage);
        }
    }
}
