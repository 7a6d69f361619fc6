// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api.CustomNativeTemplateAd): a
// loaded custom native ad, answering through the client that loaded it.
using System.Collections.Generic;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class CustomNativeTemplateAd
    {
        private ICustomNativeTemplateClient client;

        internal CustomNativeTemplateAd(ICustomNativeTemplateClient client)
        {
            this.client = client;
        }

        public List<string> GetAvailableAssetNames()
        {
            return client.GetAvailableAssetNames();
        }

        public string GetCustomTemplateId()
        {
            return client.GetTemplateId();
        }

        public string GetText(string key)
        {
            return client.GetText(key);
        }

        public void PerformClick(string assetName)
        {
            client.PerformClick(assetName);
        }

        public void RecordImpression()
        {
            client.RecordImpression();
        }
    }
}
