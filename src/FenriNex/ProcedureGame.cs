/*
 * Enters gameplay by opening GameForm with itself as user data. When the form opens, it keeps the
 * form's logic and calls GameController.Instance.State2Init. On leave it unsubscribes and closes
 * the form.
 */
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityGameFramework.Runtime;
using OpenUIFormSuccessEventArgs = UnityGameFramework.Runtime.OpenUIFormSuccessEventArgs;
namespace FenriNex
{
    public class ProcedureGame : ProcedureBase
    {
        private GameForm m_UIForm = null;
        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner) {
            base.OnEnter(procedureOwner);
            
            GameEntry.Event.Subscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenUIFormSuccess);
            GameEntry.UI.OpenUIForm(UIFormId.GameForm, this);

        }
        
        private void OnOpenUIFormSuccess(object sender, GameEventArgs e)
        {
            OpenUIFormSuccessEventArgs ne = (OpenUIFormSuccessEventArgs)e;
            if (ne.UserData != this) {
                return;
            }

            // Accepts only the open event for its own request, and assumes that form's logic is a
            // GameForm; game setup starts only once the form exists.
            m_UIForm = (GameForm)ne.UIForm.Logic;

            GameController.Instance.State2Init();
        }
        
        
        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            base.OnLeave(procedureOwner, isShutdown);
            GameEntry.Event.Unsubscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenUIFormSuccess);
            if (m_UIForm != null) {
                // Cleared after closing so the field no longer refers to the closed form.
                m_UIForm.Close(true);
                m_UIForm = null;
            }
        }
        

        
        
        
    }
}
