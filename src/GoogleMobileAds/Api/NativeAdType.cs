namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Native ad type.
	/// </summary>
	public enum NativeAdType
	{
		/// <summary>
		/// CustomTemplate is the only value, so it is also the default, 0.
		/// </summary>
		CustomTemplate
	}
}
