// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api.AdRequest): a request made by
// its Builder; the game adds no targeting to it.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
