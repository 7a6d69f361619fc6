// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api.AdSize): banner sizes; a smart
// banner takes the screen's width, so it has no fixed size.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize(0, 0, true);

        public int Width { get; private set; }

        public int Height { get; private set; }

        public bool IsSmartBanner { get; private set; }

        public AdSize(int width, int height) : this(width, height, false)
        {
        }

        private AdSize(int width, int height, bool isSmartBanner)
        {
            Width = width;
            Height = height;
            IsSmartBanner = isSmartBanner;
        }
    }
}
