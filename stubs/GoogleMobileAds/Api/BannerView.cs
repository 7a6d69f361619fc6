// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api.BannerView): no ad network, so
// LoadAd answers OnAdLoaded on the next frame; nobody taps the banner, so it neither opens nor
// closes.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
#pragma warning disable CS0067 // raised only by a real network or a tap
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public event EventHandler<EventArgs> OnAdOpening;

        public event EventHandler<EventArgs> OnAdClosed;

        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        public event EventHandler<EventArgs> OnAdLoaded;

        private bool destroyed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            MobileAdsEventExecutor.ExecuteInUpdate(() =>
            {
                if (!destroyed && OnAdLoaded != null)
                {
                    OnAdLoaded(this, EventArgs.Empty);
                }
            });
        }

        public void Destroy()
        {
            destroyed = true;
        }
    }
}
