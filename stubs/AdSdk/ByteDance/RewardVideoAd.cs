// Stand-in for the CSJ (ByteDance) reward video ad: it shows and closes at once, its reward verified.
using UnityEngine;

namespace ByteDance.Union
{
    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);

        void OnRewardVideoAdLoad(RewardVideoAd ad);
    }

    public interface IRewardAdInteractionListener
    {
        void OnRewardVerify(bool rewardVerify);

        void OnAdClose();
    }

    public sealed class RewardVideoAd
    {
        readonly AdSlot slot;
        IRewardAdInteractionListener listener;

        internal RewardVideoAd(AdSlot slot)
        {
            this.slot = slot;
        }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// The listener hears the verified reward, then the close, before this returns.
        /// </summary>
        public void ShowRewardVideoAd()
        {
            Debug.Log("[CSJ] reward video shown " + slot.codeId + " user " + slot.userId);
            var l = listener;
            if (l != null)
            {
                l.OnRewardVerify(true);
                l.OnAdClose();
            }
        }
    }
}
