// Stand-in for the Google Mobile Ads SDK: the request and event types the game's ad interfaces
// (src/GoogleMobileAds) name. There is no ad network: nothing is requested or loaded.
using System;

namespace GoogleMobileAds.Api
{
	/// <summary>A request for an ad.</summary>
	public class AdRequest { }

	/// <summary>Sent when an ad fails to load.</summary>
	public class AdFailedToLoadEventArgs : EventArgs { }

	/// <summary>Sent when a custom native template ad has loaded.</summary>
	public class CustomNativeEventArgs : EventArgs { }
}
