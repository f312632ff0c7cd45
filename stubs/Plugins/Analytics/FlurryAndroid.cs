// Stands in for the Flurry Android plugin: records each call, sends nothing.
using System.Collections.Generic;

public static class FlurryAndroid
{
	public static readonly List<string> calls = new List<string>();

	public static void onStartSession(string apiKey, bool initializeInAppPurchases, bool enableTestAds)
	{
		// The key and both flags are ignored.
		calls.Add("onStartSession");
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> pair in parameters)
			pairs.Add(pair.Key + "=" + pair.Value);
		calls.Add("logEvent " + eventName + " " + string.Join(",", pairs.ToArray()));
	}
}
