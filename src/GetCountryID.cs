/*
 * Finds the player's country code by querying four IP lookup services at once and passing the
 * first non-empty answer to a callback. Each tracer pairs a URL with a function that pulls the
 * code out of the response text. readWebsiteData runs one request, and getCountryID runs all of
 * them on a helper object that survives scene loads. That object is destroyed on the first success
 * or once every service has failed.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

public static class GetCountryID
{
    public static IPTracerAsset[] tracers
	{
		get {
			if (_tracers == null) {
				// The tracers are built once and shared. For a response containing "countryCode":
				// "US", the lazy group captures ': "US"', and trimming spaces, colons and quotes
				// leaves "US".
				Regex countryRegex = new Regex ("\"country\"(.*?),");
				Regex countryCodeRegex = new Regex ("\"countryCode\"(.*?),");
				Regex ip_tracerRegex = new Regex ("Your Country Code: <b>(.*?)</b>");
				_tracers = new IPTracerAsset[]
				{
					new IPTracerAsset()
					{
						url = "https://ipapi.co/json/",
						condition = (string rawData) => {
							Match match = countryRegex.Match(rawData);
							return match.Groups[1].ToString().Trim(new char[]{' ',':','"',','});
						}
					},
					new IPTracerAsset()
					{
						url = "http://ip-api.com/json/",
						condition = (string rawData) => {
							Match match = countryCodeRegex.Match(rawData);
							return match.Groups[1].ToString().Trim(new char[]{' ',':','"',','});
						}
					},
					new IPTracerAsset()
					{
						url = "https://extreme-ip-lookup.com/json/",
						condition = (string rawData) => {
							Match match = countryCodeRegex.Match(rawData);
							return match.Groups[1].ToString().Trim(new char[]{' ',':','"',','});
						}
					},
					new IPTracerAsset()
					{
						url = "http://www.ip-tracker.org/track-ip-api.php",
						condition = (string rawData) => {
							Match match = ip_tracerRegex.Match(rawData);
							return match.Groups[1].ToString().Trim(new char[]{' ',':','"',','});
						}
					},
				};
			}
			return _tracers;
		}
	}
    public static void getCountryID(Action<string> onCompleted)
    {
		BlankBehaviour api = new GameObject ("Get Country ID").AddComponent<BlankBehaviour> ();
        MonoBehaviour.DontDestroyOnLoad(api.gameObject);
		// This is replaced after the loop. Callbacks read the variable when they run, which is
		// only after their request yields, so they call the real stopper.
		Action stopAllCoroutine = () => {};
		IEnumerator[] coroutines = new IEnumerator[tracers.Length];
		bool completed = false;
		int failed = 0;
		for (int i = 0; i < tracers.Length; i++) {
			IEnumerator coroutine = readWebsiteData (tracers[i].url, tracers[i].condition, (string ID) => {
				if(ID != null)
				{
					// completed keeps a second successful answer from calling onCompleted again.
					if (completed == false) {
						onCompleted (ID);
						MonoBehaviour.Destroy(api.gameObject);
						completed = true;
					}
					stopAllCoroutine();
				}
				else if (++failed == tracers.Length)
				{
					// Every service failed: the helper object goes all the same.
					MonoBehaviour.Destroy(api.gameObject);
				}
			});
			api.StartCoroutine (coroutine);
			coroutines [i] = coroutine;
		}
		stopAllCoroutine = () => {
			foreach(IEnumerator coroutine in coroutines)
			{
				api.StopCoroutine(coroutine);
			}
		};
    }
    public static IEnumerator readWebsiteData(string url, Func<string, string> condition, Action<string> onComplete)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (www.bytes.Length == 0)
            {
                onComplete(null);
            }
            else
            {
				string value = condition(www.text);
				// A regex with no match yields an empty group, so that response also ends up
				// reported as null.
				if(value.Trim().Length == 0)
				{
					onComplete(null);
				}
				else
				{
					onComplete(value);
				}
            }
        }
        yield break;
    }
	public class IPTracerAsset
	{
		public string url;
		public Func<string, string> condition;
	}
	private static IPTracerAsset[] _tracers;
}
