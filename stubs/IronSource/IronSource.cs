// Stand-in for the IronSource ad SDK: the agent ShowAds calls and the types its rewarded-video
// handlers take. There is no ad network: nothing is loaded, so no ad event ever arrives.
using System;

/// <summary>The SDK's entry point; Agent is the one instance the calls go through.</summary>
public class IronSource
{
	public static IronSource Agent { get; } = new IronSource();

	/// <summary>The version of this plugin.</summary>
	public static string unityVersion() { return typeof(IronSource).Assembly.GetName().Version.ToString(); }

	/// <summary>Would load an interstitial from the network; there is none.</summary>
	public void loadInterstitial() { }
}

/// <summary>The placement a rewarded video was shown for.</summary>
public class IronSourcePlacement { }

/// <summary>Why an ad failed.</summary>
public class IronSourceError { }
