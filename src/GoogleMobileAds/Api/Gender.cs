namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Demographic gender.
	/// </summary>
	public enum Gender
	{
		/// <summary>
		/// Values 0 to 2 are fixed explicitly, and Unknown is the default.
		/// </summary>
		Unknown = 0,
		Male = 1,
		Female = 2
	}
}
