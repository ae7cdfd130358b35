using UnityEngine;

namespace Tencent.GDT
{
    /// <summary>
    /// NativeExpressAdView
    /// </summary>
    interface INativeExpressAdView
    {
        /// <summary>
        /// render触发后，会根据feeds的类型来展示广告
        /// </summary>
        void Render();
        /// <summary>
        /// 关闭广告
        /// </summary>
        void CloseAd();

        /// <summary>
        /// 广告来源平台竞价获得的ECPM（千次展示价格，源自ADN的分成价格）
        /// </summary>
        string GetECPMLevel();

        /// <summary>
        /// Returns the Android view holding the ad, so it can be placed in the Unity activity's
        /// layout.
        /// </summary>
        AndroidJavaObject GetAndroidNativeView();
    }
}
