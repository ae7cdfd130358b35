using Tencent.GDT;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// Shows the banner of the owner's adCode on the GDT (YLH) network, without automatic
    /// switching; the owner's Width and Height are logged, as the GDT banner takes no size.
    /// </summary>
    public class AdBanner_YLH : IUnifiedBannerAdListener
    {
        AdBanner owner;
        IUnifiedBannerAd bannerAd;

        public AdBanner_YLH(AdBanner owner)
        {
            this.owner = owner;
        }

        public void LoadAndShowBanner()
        {
            Log.Info("YLH banner " + owner.adCode + " " + owner.Width + "x" + owner.Height);
            bannerAd = new UnifiedBannerAd(owner.adCode);
            bannerAd.SetAutoSwitchInterval(0);
            bannerAd.SetListener(this);
            bannerAd.LoadAndShowAd();
        }

        public void CloseBannerAdView()
        {
            if (bannerAd != null)
            {
                bannerAd.CloseAd();
                bannerAd = null;
            }
        }

        void IUnifiedBannerAdListener.OnAdReceived()
        {
            Log.Info("YLH banner shown");
        }

        void IUnifiedBannerAdListener.OnNoAd(int code, string message)
        {
            Log.Warning("YLH banner error " + code + ": " + message);
        }

        void IUnifiedBannerAdListener.OnAdClosed()
        {
            Log.Info("YLH banner closed");
        }
    }
}
