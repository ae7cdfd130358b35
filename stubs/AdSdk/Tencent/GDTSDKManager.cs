// Stand-in for the GDT (Tencent) ad SDK's set-up: Init records the app id; GDT ads fail to load before it.
using UnityEngine;

namespace Tencent.GDT
{
    public static class GDTSDKManager
    {
        static string appId;

        public static void Init(string appId)
        {
            GDTSDKManager.appId = appId;
            Debug.Log("[GDT] init " + appId);
        }

        /// <summary>
        /// Why an ad of the placement fails to load (before Init, or without a placement id), else
        /// null.
        /// </summary>
        internal static string LoadError(string placementId)
        {
            if (appId == null)
            {
                return "SDK not initialised";
            }
            return string.IsNullOrEmpty(placementId) ? "no placement id" : null;
        }
    }
}
