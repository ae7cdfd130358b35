/*
 * Loads every table and config this procedure needs, then moves to the menu scene. On entry it
 * subscribes to the table and config load events and asks the resource component to check
 * resources. When the check completes, the callback starts each load and records a false flag per
 * asset name. The success handlers set flags to true, and OnUpdate polls each frame. The scene
 * changes only once the check is done and every flag is true. Events whose userData is not this
 * procedure are ignored, and all four subscriptions are removed on leave.
 */
using System.Collections.Generic;
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// Checks the resources, then loads every data table and the default config, then changes the
    /// scene to the menu.
    /// </summary>
    public class ProcedureCheckResources : ProcedureBase
    {
        /// <summary>
        /// One table for each row class (FenriNex.DR + name).
        /// </summary>
        private static readonly string[] DataTableNames = new string[]
        {
            "Animation", "AttackEffectAnim", "Avatar", "BattleLevel", "Block", "Buff", "Building",
            "Enemy", "Flyitem", "Player", "PlayerAnim", "Scene", "Sign", "Skill", "Story",
            "SurivalEmyGroup", "SurivalTimeSpeed", "UIForm", "Weapen",
        };

        /// <summary>
        /// Until the check completes, m_LoadedFlag is empty, and an empty dictionary would pass the
        /// all-true loop at once. This flag stops OnUpdate from leaving that early.
        /// </summary>
        private bool m_CheckResourcesComplete = false;
        /// <summary>
        /// The flags are keyed by asset name, not table name, because the success events report the
        /// asset name.
        /// </summary>
        private readonly Dictionary<string, bool> m_LoadedFlag = new Dictionary<string, bool>();

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);

            // Both are reset on each entry so that flags from an earlier visit are not reused.
            m_CheckResourcesComplete = false;
            m_LoadedFlag.Clear();
            GameEntry.Event.Subscribe(LoadDataTableSuccessEventArgs.EventId, OnLoadDataTableSuccess);
            GameEntry.Event.Subscribe(LoadDataTableFailureEventArgs.EventId, OnLoadDataTableFailure);
            GameEntry.Event.Subscribe(LoadConfigSuccessEventArgs.EventId, OnLoadConfigSuccess);
            GameEntry.Event.Subscribe(LoadConfigFailureEventArgs.EventId, OnLoadConfigFailure);

            // The subscriptions above come first because the loads that raise these events start
            // from this check's callback.
            GameEntry.Resource.CheckResources(OnCheckResourcesComplete);
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            // Each Unsubscribe mirrors a Subscribe in OnEnter; otherwise the handlers would stay
            // registered after the procedure is left.
            GameEntry.Event.Unsubscribe(LoadDataTableSuccessEventArgs.EventId, OnLoadDataTableSuccess);
            GameEntry.Event.Unsubscribe(LoadDataTableFailureEventArgs.EventId, OnLoadDataTableFailure);
            GameEntry.Event.Unsubscribe(LoadConfigSuccessEventArgs.EventId, OnLoadConfigSuccess);
            GameEntry.Event.Unsubscribe(LoadConfigFailureEventArgs.EventId, OnLoadConfigFailure);
            base.OnLeave(procedureOwner, isShutdown);
        }

        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);

            if (!m_CheckResourcesComplete)
            {
                return;
            }
            // There are 19 tables plus the default config, so all 20 flags must be true before the
            // scene changes.
            foreach (KeyValuePair<string, bool> loadedFlag in m_LoadedFlag)
            {
                if (!loadedFlag.Value)
                {
                    return;
                }
            }
            ChangeSceneProcedure(procedureOwner, SceneId.Menu);
        }

        private void OnCheckResourcesComplete(int movedCount, int removedCount, int updateCount, long updateTotalLength, long updateTotalCompressedLength)
        {
            Log.Info("Check resources complete, '{0}' resources need to update.", updateCount.ToString());

            foreach (string dataTableName in DataTableNames)
            {
                string dataTableAssetName = AssetUtility.GetDataTableAsset(dataTableName, false);
                // The flag is written before the load starts. If it were written after, a success
                // reported during the call would be overwritten with false.
                m_LoadedFlag[dataTableAssetName] = false;
                GameEntry.DataTable.LoadDataTable(dataTableName, dataTableAssetName, this);
            }
            string configAssetName = AssetUtility.GetConfigAsset("DefaultConfig", false);
            m_LoadedFlag[configAssetName] = false;
            GameEntry.Config.ReadData(configAssetName, this);

            // This is set only after every flag exists, so OnUpdate never judges a partial set.
            m_CheckResourcesComplete = true;
        }

        private void OnLoadDataTableSuccess(object sender, GameEventArgs e)
        {
            LoadDataTableSuccessEventArgs ne = (LoadDataTableSuccessEventArgs)e;
            // Loads started by other owners raise the same event and are skipped here.
            if (ne.UserData != this)
            {
                return;
            }
            m_LoadedFlag[ne.DataTableAssetName] = true;
        }

        private void OnLoadDataTableFailure(object sender, GameEventArgs e)
        {
            LoadDataTableFailureEventArgs ne = (LoadDataTableFailureEventArgs)e;
            if (ne.UserData != this)
            {
                return;
            }
            // A failure only logs. Its flag stays false, so OnUpdate keeps returning early and the
            // scene never changes.
            Log.Error("Can not load data table '{0}', error message '{1}'.", ne.DataTableAssetName, ne.ErrorMessage);
        }

        private void OnLoadConfigSuccess(object sender, GameEventArgs e)
        {
            LoadConfigSuccessEventArgs ne = (LoadConfigSuccessEventArgs)e;
            if (ne.UserData != this)
            {
                return;
            }
            m_LoadedFlag[ne.ConfigAssetName] = true;
        }

        private void OnLoadConfigFailure(object sender, GameEventArgs e)
        {
            LoadConfigFailureEventArgs ne = (LoadConfigFailureEventArgs)e;
            if (ne.UserData != this)
            {
                return;
            }
            Log.Error("Can not load config '{0}', error message '{1}'.", ne.ConfigAssetName, ne.ErrorMessage);
        }
    }
}
