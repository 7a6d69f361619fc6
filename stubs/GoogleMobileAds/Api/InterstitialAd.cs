// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api.InterstitialAd): no ad network,
// so LoadAd answers OnAdLoaded on the next frame and Show opens and closes the ad straight away.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
#pragma warning disable CS0067 // raised only by a real network or a tap
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        public event EventHandler<EventArgs> OnAdLoaded;

        public event EventHandler<EventArgs> OnAdOpening;

        public event EventHandler<EventArgs> OnAdClosed;

        private bool loaded;

        private bool destroyed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            MobileAdsEventExecutor.ExecuteInUpdate(() =>
            {
                if (destroyed)
                {
                    return;
                }
                loaded = true;
                if (OnAdLoaded != null)
                {
                    OnAdLoaded(this, EventArgs.Empty);
                }
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// A shown ad is used up: it is no longer loaded once it opens.
        /// </summary>
        public void Show()
        {
            if (!loaded || destroyed)
            {
                return;
            }
            loaded = false;
            if (OnAdOpening != null)
            {
                OnAdOpening(this, EventArgs.Empty);
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }
}
