using ByteDance.Union;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// Plays the reward video of the owner's adCode on the CSJ network and reports its close to
    /// the owner. Every path, a load error too, ends in the owner's OnCloseAd.
    /// </summary>
    public class AdRewardVideo_CSJ : IRewardVideoAdListener, IRewardAdInteractionListener
    {
        AdRewardVideo owner;
        RewardVideoAd rewardVideoAd;
        bool rewardVerify = false;

        public AdRewardVideo_CSJ(AdRewardVideo owner)
        {
            this.owner = owner;
        }

        public void LoadAndPlay()
        {
            rewardVerify = false;
            var adSlot = new AdSlot.Builder()
                .SetCodeId(owner.adCode)
                .SetUserID(owner.userId)
                .Build();
            SDK.CreateAdNative().LoadRewardVideoAd(adSlot, this);
        }

        public void DisposeAds()
        {
            rewardVideoAd = null;
        }

        void IRewardVideoAdListener.OnError(int code, string message)
        {
            Log.Warning("CSJ reward video error " + code + ": " + message);
            owner.OnCloseAd(false);
        }

        void IRewardVideoAdListener.OnRewardVideoAdLoad(RewardVideoAd ad)
        {
            rewardVideoAd = ad;
            ad.SetRewardAdInteractionListener(this);
            ad.ShowRewardVideoAd();
        }

        void IRewardAdInteractionListener.OnRewardVerify(bool rewardVerify)
        {
            this.rewardVerify = rewardVerify;
        }

        void IRewardAdInteractionListener.OnAdClose()
        {
            owner.OnCloseAd(rewardVerify);
        }
    }
}
