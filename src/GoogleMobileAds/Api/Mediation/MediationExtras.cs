/*
 * Abstract base for mediation extras: subclasses name the Android and iOS builder classes, and the
 * key-value extras go in a dictionary.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Api.Mediation
{
	/// <summary>
	/// Mediation extras bundle.
	/// </summary>
	public abstract class MediationExtras
	{
		public abstract string AndroidMediationExtraBuilderClassName{ get; }

		public abstract string IOSMediationExtraBuilderClassName{ get; }

		public Dictionary<string, string> Extras{ get; protected set; }

		public MediationExtras()
		{
			// Starts empty, so callers can add entries without a null check.
			Extras = new Dictionary<string, string>();
		}
	}
}
