// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api.MobileAds): there is no ad
// network to initialize, so these calls do nothing.
namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }
    }
}
