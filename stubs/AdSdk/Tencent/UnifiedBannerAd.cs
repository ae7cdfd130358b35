// Stand-in for the GDT (Tencent) banner ad and its listener: shown at once, until closed.
using UnityEngine;

namespace Tencent.GDT
{
    public interface IUnifiedBannerAdListener
    {
        void OnAdReceived();

        void OnNoAd(int code, string message);

        void OnAdClosed();
    }

    public sealed class UnifiedBannerAd : IUnifiedBannerAd
    {
        readonly string placementId;
        IUnifiedBannerAdListener listener;
        bool shown;

        public UnifiedBannerAd(string placementId)
        {
            this.placementId = placementId;
        }

        /// <summary>
        /// The stand-in shows one banner and never switches it.
        /// </summary>
        public void SetAutoSwitchInterval(int autoSwitchInterval)
        {
        }

        public void SetListener(IUnifiedBannerAdListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// OnNoAd before GDTSDKManager.Init or without a placement id, else shown (OnAdReceived).
        /// </summary>
        public void LoadAndShowAd()
        {
            string error = GDTSDKManager.LoadError(placementId);
            if (error != null)
            {
                listener.OnNoAd(-1, error);
                return;
            }
            shown = true;
            Debug.Log("[GDT] banner shown " + placementId);
            listener.OnAdReceived();
        }

        public void CloseAd()
        {
            if (!shown)
            {
                return;
            }
            shown = false;
            Debug.Log("[GDT] banner closed " + placementId);
            listener.OnAdClosed();
        }

        /// <summary>
        /// No Android views exist on the stand-in phone.
        /// </summary>
        public AndroidJavaObject GetAndroidNativeView()
        {
            return null;
        }
    }
}
