namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Enum representing the current state of an adapter.
	/// </summary>
	public enum AdapterState
	{
		/// <summary>
		/// The adapter is not ready.
		/// </summary>
		NotReady = 0,

		/// <summary>
		/// The adapter is ready.
		/// </summary>
		Ready = 1
	}
}
