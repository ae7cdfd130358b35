/*
 * Updates the resource version list, then moves on to resource checking. The four version-list
 * values come from earlier fsm data and are passed to the resource component. The success callback
 * sets a flag, and the next OnUpdate changes state to ProcedureCheckResources. On failure, a copy
 * of the built-in update form shows a network error with no store button, and the procedure stays
 * where it is.
 */
using GameFramework.Fsm;
using GameFramework.Procedure;
using GameFramework.Resource;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// Downloads the resource version list that ProcedureCheckVersion found out of date.
    /// </summary>
    public class ProcedureUpdateVersion : ProcedureBase
    {
        private bool m_UpdateVersionComplete = false;

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);

            // The flag is cleared on each entry so a previous success does not carry over.
            m_UpdateVersionComplete = false;
            GameEntry.Resource.UpdateVersionList(
                procedureOwner.GetData<VarInt32>("VersionListLength"),
                procedureOwner.GetData<VarInt32>("VersionListHashCode"),
                procedureOwner.GetData<VarInt32>("VersionListCompressedLength"),
                procedureOwner.GetData<VarInt32>("VersionListCompressedHashCode"),
                new UpdateVersionListCallbacks(OnUpdateVersionListSuccess, OnUpdateVersionListFailure));
        }

        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);

            // The state change happens here, not in the callback, because ChangeState needs
            // procedureOwner, which the callback does not have.
            if (m_UpdateVersionComplete)
            {
                ChangeState<ProcedureCheckResources>(procedureOwner);
            }
        }

        private void OnUpdateVersionListSuccess(string downloadPath, string downloadUri)
        {
            m_UpdateVersionComplete = true;
            Log.Info("Update version list from '{0}' success.", downloadUri);
        }

        private void OnUpdateVersionListFailure(string downloadUri, string errorMessage)
        {
            // Each failure instantiates another copy of the form, and passing null for versionInfo
            // hides its update button.
            UpdateAppForm updateAppForm = Object.Instantiate(GameEntry.BuiltinData.UpdateAppForm);
            updateAppForm.Show("网络连接失败", null);
            Log.Warning("Update version list from '{0}' failure, error message is '{1}'.", downloadUri, errorMessage);
        }
    }
}
