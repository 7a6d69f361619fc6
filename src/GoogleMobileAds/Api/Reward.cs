namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Reward item.
	/// </summary>
	public class Reward : System.EventArgs
	{
		/// <summary>
		/// Amount is a double, so round or cast it before treating it as a count.
		/// </summary>
		public string Type { get; set; }
		public double Amount { get; set; }
	}
}
