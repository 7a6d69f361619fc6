// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api.AdFailedToLoadEventArgs): a
// failed load. Without an ad network every load succeeds, so it is never raised here.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }
}
