/*
 * Event data that carries the custom native template ad raised through
 * OnCustomNativeTemplateAdLoaded.
 */
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public class CustomNativeEventArgs : EventArgs
	{
		public CustomNativeTemplateAd nativeAd{ get; set; }
	}
}
