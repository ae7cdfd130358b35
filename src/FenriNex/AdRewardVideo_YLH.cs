using Tencent.GDT;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// Plays the reward video of the owner's adCode on the GDT (YLH) network and reports its close
    /// to the owner. Every path, a load error too (GDT not initialised), ends in the owner's
    /// OnCloseAd.
    /// </summary>
    public class AdRewardVideo_YLH : IRewardVideoAdListener
    {
        AdRewardVideo owner;
        RewardVideoAd rewardVideoAd;
        bool rewardVerify = false;

        public AdRewardVideo_YLH(AdRewardVideo owner)
        {
            this.owner = owner;
        }

        public void LoadAndPlay()
        {
            rewardVerify = false;
            rewardVideoAd = new RewardVideoAd(owner.adCode);
            rewardVideoAd.SetListener(this);
            rewardVideoAd.LoadAd();
        }

        public void DisposeAds()
        {
            rewardVideoAd = null;
        }

        void IRewardVideoAdListener.OnAdLoaded()
        {
            rewardVideoAd.ShowAD();
        }

        void IRewardVideoAdListener.OnError(int code, string message)
        {
            Log.Warning("YLH reward video error " + code + ": " + message);
            owner.OnCloseAd(false);
        }

        void IRewardVideoAdListener.OnReward()
        {
            rewardVerify = true;
        }

        void IRewardVideoAdListener.OnAdClose()
        {
            owner.OnCloseAd(rewardVerify);
        }
    }
}
