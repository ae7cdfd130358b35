// Stand-in for the GDT (Tencent) reward video ad: it loads, shows and closes at once, its reward given.
using UnityEngine;

namespace Tencent.GDT
{
    public interface IRewardVideoAdListener
    {
        void OnAdLoaded();

        void OnError(int code, string message);

        void OnReward();

        void OnAdClose();
    }

    public sealed class RewardVideoAd
    {
        readonly string placementId;
        IRewardVideoAdListener listener;
        bool loaded;

        public RewardVideoAd(string placementId)
        {
            this.placementId = placementId;
        }

        public void SetListener(IRewardVideoAdListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// Fails (OnError) before GDTSDKManager.Init or without a placement id.
        /// </summary>
        public void LoadAd()
        {
            if (!GDTSDKManager.IsInitialized || string.IsNullOrEmpty(placementId))
            {
                listener.OnError(-1, GDTSDKManager.IsInitialized ? "no placement id" : "SDK not initialised");
                return;
            }
            loaded = true;
            Debug.Log("[GDT] reward video loaded " + placementId);
            listener.OnAdLoaded();
        }

        /// <summary>
        /// The listener hears the reward, then the close, before this returns.
        /// </summary>
        public void ShowAD()
        {
            if (!loaded)
            {
                listener.OnError(-2, "ad not loaded");
                return;
            }
            loaded = false;
            Debug.Log("[GDT] reward video shown " + placementId);
            listener.OnReward();
            listener.OnAdClose();
        }
    }
}
