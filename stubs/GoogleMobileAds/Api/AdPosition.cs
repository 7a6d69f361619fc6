// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api.AdPosition): where a banner sits.
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1
    }
}
