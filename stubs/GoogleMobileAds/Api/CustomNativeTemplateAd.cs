// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api.CustomNativeTemplateAd): a
// loaded custom native ad. No ad network loads one, and the game calls none of its members.
namespace GoogleMobileAds.Api
{
    public class CustomNativeTemplateAd
    {
    }
}
