/*
 * Opens the menu form when this procedure is entered. The open-success event whose userData is
 * this procedure supplies the form's logic, and that form is closed when the procedure is left.
 */
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityGameFramework.Runtime;
using OpenUIFormSuccessEventArgs = UnityGameFramework.Runtime.OpenUIFormSuccessEventArgs;

namespace FenriNex
{
    public class ProcedureMenu : ProcedureBase
    {
        private MenuForm m_MenuForm = null;

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);

            // The subscription is made before the open so that the success event cannot be missed.
            GameEntry.Event.Subscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenUIFormSuccess);
            GameEntry.UI.OpenUIForm(UIFormId.MenuForm, this);
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            base.OnLeave(procedureOwner, isShutdown);
            GameEntry.Event.Unsubscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenUIFormSuccess);
            // m_MenuForm is null if the form never finished opening; in that case nothing is
            // closed.
            if (m_MenuForm != null)
            {
                m_MenuForm.Close(true);
                m_MenuForm = null;
            }
        }

        private void OnOpenUIFormSuccess(object sender, GameEventArgs e)
        {
            OpenUIFormSuccessEventArgs ne = (OpenUIFormSuccessEventArgs)e;
            if (ne.UserData != this)
            {
                return;
            }
            // The cast throws if the opened form's logic is not a MenuForm.
            m_MenuForm = (MenuForm)ne.UIForm.Logic;
        }
    }
}
