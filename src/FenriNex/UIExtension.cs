using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    public static class UIExtension
    {
        /// <summary>
        /// Opens the form its UIForm row names, in the row's group. A form that does not allow
        /// several instances is not opened again while it is open or loading.
        /// </summary>
        public static void OpenUIForm(this UIComponent uiComponent, UIFormId uiFormId, object userData = null)
        {
            IDataTable<DRUIForm> dtUIForm = GameEntry.DataTable.GetDataTable<DRUIForm>();
            DRUIForm drUIForm = dtUIForm.GetDataRow((int)uiFormId);
            if (drUIForm == null)
            {
                Log.Warning("Can not load UI form '{0}' from data table.", uiFormId.ToString());
                return;
            }

            string assetName = AssetUtility.GetUIFormAsset(drUIForm.AssetName);
            if (!drUIForm.AllowMultiInstance)
            {
                if (uiComponent.IsLoadingUIForm(assetName) || uiComponent.HasUIForm(assetName))
                {
                    return;
                }
            }

            uiComponent.OpenUIForm(assetName, drUIForm.UIGroupName, Constant.AssetPriority.UIFormAsset, drUIForm.PauseCoveredUIForm, userData);
        }
    }
}
