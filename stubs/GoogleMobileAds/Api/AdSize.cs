// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api.AdSize): banner sizes. Nothing is
// shown here, so a size only names itself.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();

        private AdSize()
        {
        }
    }
}
