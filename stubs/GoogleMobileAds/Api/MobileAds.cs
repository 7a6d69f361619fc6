// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api.MobileAds): there is no ad
// network, so initializing only keeps what it was given.
namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static string AppId { get; private set; }

        public static bool IOSAppPauseOnBackground { get; private set; }

        public static void Initialize(string appId)
        {
            AppId = appId;
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
            IOSAppPauseOnBackground = pause;
        }
    }
}
