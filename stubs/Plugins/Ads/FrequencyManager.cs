// Stands in for the ad plugin's FrequencyManager: no video ad is ever available and the app-launch ad shows nothing; calls are recorded.
using System.Collections.Generic;

public class FrequencyManager
{
	static FrequencyManager _instance;

	public static readonly List<string> calls = new List<string>();

	public static FrequencyManager instance
	{
		get
		{
			if (_instance == null)
				_instance = new FrequencyManager();
			return _instance;
		}
	}

	public bool IsVideoAvailable(bool showLoader)
	{
		calls.Add("IsVideoAvailable " + showLoader);
		return false;
	}

	public void ShowVideoAd(float delay)
	{
		calls.Add("ShowVideoAd " + delay);
	}

	public void ShowAdOnAppLuanch()
	{
		calls.Add("ShowAdOnAppLuanch");
	}
}
