// Stand-in for the CSJ (ByteDance) ad SDK's loader: ads of a slot load at once, handed to the listener.
using UnityEngine;

namespace ByteDance.Union
{
    public static class SDK
    {
        public static AdNative CreateAdNative()
        {
            return new AdNative();
        }
    }

    public sealed class AdNative
    {
        internal AdNative()
        {
        }

        /// <summary>
        /// A slot without a code id gets OnError.
        /// </summary>
        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
        {
            if (string.IsNullOrEmpty(adSlot.codeId))
            {
                listener.OnError(-1, "no code id");
                return;
            }
            Debug.Log("[CSJ] reward video loaded " + adSlot.codeId);
            // This stub calls the listener at once, before LoadRewardVideoAd returns. The real SDK
            // requests the ad over the network and calls the listener later.
            listener.OnRewardVideoAdLoad(new RewardVideoAd(adSlot));
        }

        public void LoadBannerAd(AdSlot adSlot, IBannerAdListener listener)
        {
            if (string.IsNullOrEmpty(adSlot.codeId))
            {
                listener.OnError(-1, "no code id");
                return;
            }
            Debug.Log("[CSJ] banner loaded " + adSlot.codeId);
            listener.OnBannerAdLoad(new BannerAd(adSlot));
        }
    }

    public sealed class AdSlot
    {
        internal string codeId;
        internal string userId;
        internal int width;
        internal int height;

        public sealed class Builder
        {
            readonly AdSlot slot = new AdSlot();

            public Builder SetCodeId(string codeId)
            {
                slot.codeId = codeId;
                return this;
            }

            public Builder SetUserID(string userId)
            {
                slot.userId = userId;
                return this;
            }

            public Builder SetImageAcceptedSize(int width, int height)
            {
                slot.width = width;
                slot.height = height;
                return this;
            }

            public AdSlot Build()
            {
                return slot;
            }
        }
    }
}
