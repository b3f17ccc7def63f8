// Stand-in for the AppsFlyer analytics SDK: an in-app event is printed instead of sent.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
	/// <summary>Prints the event with its values.</summary>
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Console.WriteLine("AppsFlyer event " + eventName + ": " + string.Join(", ", eventValues.Select(v => v.Key + "=" + v.Value)));
	}
}
