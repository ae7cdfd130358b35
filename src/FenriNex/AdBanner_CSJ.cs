using ByteDance.Union;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// Shows the banner of the owner's adCode on the CSJ network. Its size is the server's
    /// (Width, Height) where it gave one, else the CSJ size set on the component.
    /// </summary>
    public class AdBanner_CSJ : IBannerAdListener
    {
        AdBanner owner;
        BannerAd bannerAd;

        public AdBanner_CSJ(AdBanner owner)
        {
            this.owner = owner;
        }

        public void LoadAndShowBanner()
        {
            int width = (int)(owner.Width > 0 ? owner.Width : owner.CSJWidth);
            int height = (int)(owner.Height > 0 ? owner.Height : owner.CSJHeight);
            var adSlot = new AdSlot.Builder()
                .SetCodeId(owner.adCode)
                .SetImageAcceptedSize(width, height)
                .Build();
            SDK.CreateAdNative().LoadBannerAd(adSlot, this);
        }

        public void CloseBannerAdView()
        {
            if (bannerAd != null)
            {
                bannerAd.Dispose();
                bannerAd = null;
            }
        }

        void IBannerAdListener.OnError(int code, string message)
        {
            Log.Warning("CSJ banner error " + code + ": " + message);
        }

        /// <summary>
        /// Replaces any banner still shown.
        /// </summary>
        void IBannerAdListener.OnBannerAdLoad(BannerAd ad)
        {
            CloseBannerAdView();
            bannerAd = ad;
            bannerAd.Show();
        }
    }
}
