/*
 * Replaces the current scenes with the one whose id is stored in NextSceneId. On entry it looks up
 * the DRScene row and subscribes to scene load and unload events. It then stops sounds, hides
 * entities and unloads every loaded scene. Loading starts at once unless the target was already
 * loaded; in that case it waits for that scene's unload success event. Progress appears on an
 * optional loading form, and a successful load picks the next procedure from the scene id.
 */
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using GameFramework.Scene;
using UnityEngine;
using UnityGameFramework.Runtime;
using LoadSceneSuccessEventArgs = UnityGameFramework.Runtime.LoadSceneSuccessEventArgs;


namespace FenriNex
{
    public class ProcedureChangeScene : ProcedureBase
    {
        /// <summary>
        /// Exists only when the DRScene row asks for a loading screen; otherwise it stays null and
        /// progress updates are skipped.
        /// </summary>
        private UpdateResourceForm loadingForm = null;
        private bool isShowLoading;
        private string loadSceneAssetName;
        /// <summary>
        /// Set when the target scene is currently loaded; it holds back the load until an unload
        /// success event reports that same asset name.
        /// </summary>
        private bool isReloadScene;

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);

            int sceneId = procedureOwner.GetData<VarInt32>(Constant.ProcedureData.NextSceneId);
            DRScene drScene = GameEntry.DataTable.GetDataTable<DRScene>().GetDataRow(sceneId);
            // A missing row returns before any subscription, so nothing loads and the procedure
            // stays here.
            if (drScene == null)
            {
                Log.Warning("Can not load scene '{0}' from data table.", sceneId.ToString());
                return;
            }
            isShowLoading = drScene.IsShowLoading;

            GameEntry.Event.Subscribe(LoadSceneSuccessEventArgs.EventId, OnLoadSceneSuccess);
            GameEntry.Event.Subscribe(LoadSceneFailureEventArgs.EventId, OnLoadSceneFailure);
            GameEntry.Event.Subscribe(LoadSceneUpdateEventArgs.EventId, OnLoadSceneUpdate);
            GameEntry.Event.Subscribe(LoadSceneDependencyAssetEventArgs.EventId, OnLoadSceneDependencyAsset);
            GameEntry.Event.Subscribe(UnloadSceneSuccessEventArgs.EventId, OnUnloadSceneSuccess);
            
            GameEntry.Sound.StopAllLoadingSounds();
            GameEntry.Sound.StopAllLoadedSounds();
            GameEntry.Entity.HideAllLoadingEntities();
            GameEntry.Entity.HideAllLoadedEntities();
            
            isReloadScene = false;
            loadSceneAssetName = AssetUtility.GetSceneAsset(drScene.AssetName);
            string[] loadedSceneAssetNames = GameEntry.Scene.GetLoadedSceneAssetNames();
            // Every loaded scene is unloaded, the target included; e.g. loaded {Menu, Game} with
            // target Game sets isReloadScene and unloads both.
            for (int i = 0; i < loadedSceneAssetNames.Length; i++)
            {
                if (loadSceneAssetName == loadedSceneAssetNames[i]) {
                    isReloadScene = true;
                }
                GameEntry.Scene.UnloadScene(loadedSceneAssetNames[i]);
            }

            GameEntry.Base.ResetNormalGameSpeed();

            // A scene that was not loaded starts loading now; otherwise OnUnloadSceneSuccess
            // starts the load once that scene has unloaded.
            if (!isReloadScene) {
                startLoadScene();
            }
            


        }

        private void startLoadScene() {
            if (isShowLoading) {
                loadingForm = Object.Instantiate(GameEntry.BuiltinData.UpdateResourceFormTemplate);
                loadingForm.SetProgress(0f, "Loading..  0%");
            }
            // Passing this as user data lets the load handlers below ignore events raised for
            // other callers.
            GameEntry.Scene.LoadScene(loadSceneAssetName, Constant.AssetPriority.SceneAsset, this);
        }

        /// <summary>
        /// Runs the leave and enter steps again on the stored owner without a state change, so
        /// subscriptions are dropped and re-added and NextSceneId is read again.
        /// </summary>
        public void ReloadScene() {
            OnLeave(m_ProcedureOwner, false);
            OnEnter(m_ProcedureOwner);
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            GameEntry.Event.Unsubscribe(LoadSceneSuccessEventArgs.EventId, OnLoadSceneSuccess);
            GameEntry.Event.Unsubscribe(LoadSceneFailureEventArgs.EventId, OnLoadSceneFailure);
            GameEntry.Event.Unsubscribe(LoadSceneUpdateEventArgs.EventId, OnLoadSceneUpdate);
            GameEntry.Event.Unsubscribe(LoadSceneDependencyAssetEventArgs.EventId, OnLoadSceneDependencyAsset);
            GameEntry.Event.Unsubscribe(UnloadSceneSuccessEventArgs.EventId, OnUnloadSceneSuccess);

            base.OnLeave(procedureOwner, isShutdown);
            if (loadingForm != null) {
                // Leaving also happens through the state changes in OnLoadSceneSuccess, so the
                // loading form is removed once the next procedure starts.
                Object.Destroy(loadingForm.gameObject);
            }
        }
        
        private void OnUnloadSceneSuccess(object sender, GameEventArgs e)
        {
            UnloadSceneSuccessEventArgs ne = (UnloadSceneSuccessEventArgs)e;
            // Matched by asset name so unloads of other scenes leave the reload pending; the flag
            // is cleared first so a later unload event cannot start a second load.
            if (isReloadScene) {
                if (loadSceneAssetName == ne.SceneAssetName) {
                    isReloadScene = false;
                    startLoadScene();
                }
            }
        }
        private void OnLoadSceneSuccess(object sender, GameEventArgs e)
        {
            LoadSceneSuccessEventArgs ne = (LoadSceneSuccessEventArgs)e;
            if (ne.UserData != this) {
                return;
            }
            Log.Info("OnLoadSceneSuccess.."+ne.SceneAssetName);
            if (loadingForm != null) {
                loadingForm.SetProgress(1f, "Loading..  100%");
            }

            // Menu leads to ProcedureMenu and Game to ProcedureGame; any other id leaves the
            // procedure here after loading.
            int sceneId = m_ProcedureOwner.GetData<VarInt32>(Constant.ProcedureData.NextSceneId);
            if (sceneId == (int)SceneId.Menu) {
                ChangeState<ProcedureMenu>(m_ProcedureOwner);
                return;
            }
            if (sceneId == (int)SceneId.Game) {
                ChangeState<ProcedureGame>(m_ProcedureOwner);
            }
        }
        private void OnLoadSceneFailure(object sender, GameEventArgs e)
        {
            LoadSceneFailureEventArgs ne = (LoadSceneFailureEventArgs)e;
            if (ne.UserData != this) {
                return;
            }

            // A failure is only logged; the loading form stays up and no state change happens.
            Log.Error("Load scene '{0}' failure, error message '{1}'.", ne.SceneAssetName, ne.ErrorMessage);
        }

        private void OnLoadSceneUpdate(object sender, GameEventArgs e)
        {
            LoadSceneUpdateEventArgs ne = (LoadSceneUpdateEventArgs)e;
            if (ne.UserData != this) {
                return;
            }
            if (loadingForm != null) {
                // ne.Progress is a 0..1 fraction, and "P2" shows it as a percentage with two
                // decimals, e.g. 0.4567 as about 45.67 %, depending on culture.
                loadingForm.SetProgress(ne.Progress, "Loading..  " + ne.Progress.ToString("P2"));
            }
        }
        private void OnLoadSceneDependencyAsset(object sender, GameEventArgs e)
        {
            LoadSceneDependencyAssetEventArgs ne = (LoadSceneDependencyAssetEventArgs)e;
            if (ne.UserData != this) {
                return;
            }

        }

    }
}
