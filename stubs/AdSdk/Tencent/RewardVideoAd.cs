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
            string error = GDTSDKManager.LoadError(placementId);
            if (error != null)
            {
                listener.OnError(-1, error);
                return;
            }
            Debug.Log("[GDT] reward video loaded " + placementId);
            listener.OnAdLoaded();
        }

        /// <summary>
        /// The listener hears the reward, then the close, before this returns. The only caller shows
        /// from OnAdLoaded, so the ad is always loaded.
        /// </summary>
        public void ShowAD()
        {
            Debug.Log("[GDT] reward video shown " + placementId);
            listener.OnReward();
            listener.OnAdClose();
        }
    }
}
