/*
 * Shared base for the game's procedures. OnEnter stores the state machine owner in
 * m_ProcedureOwner for later event handlers. ChangeSceneProcedure writes the target scene id into
 * owner data under NextSceneId, then switches to ProcedureChangeScene, which reads that id on
 * entry.
 */
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityGameFramework.Runtime;
using LoadSceneSuccessEventArgs = UnityGameFramework.Runtime.LoadSceneSuccessEventArgs;


namespace FenriNex
{
    public abstract class ProcedureBase : GameFramework.Procedure.ProcedureBase
    {
        public IFsm<IProcedureManager> m_ProcedureOwner;
        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            m_ProcedureOwner = procedureOwner;
        }
        public void ChangeSceneProcedure(IFsm<IProcedureManager> procedureOwner, SceneId sceneId) {
            procedureOwner.SetData<VarInt32>(Constant.ProcedureData.NextSceneId, (int)sceneId);
            ChangeState<ProcedureChangeScene>(procedureOwner);
        }
        
        
        
    }
}
