// Stand-in for the GDT (Tencent) ad SDK's set-up: Init records the app id; GDT ads fail to load before it.
using UnityEngine;

namespace Tencent.GDT
{
    public static class GDTSDKManager
    {
        internal static string appId;

        public static void Init(string appId)
        {
            GDTSDKManager.appId = appId;
            Debug.Log("[GDT] init " + appId);
        }

        internal static bool IsInitialized
        {
            get { return appId != null; }
        }
    }
}
