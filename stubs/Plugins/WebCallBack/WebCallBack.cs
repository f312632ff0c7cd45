// Stands in for the WebCallBack plugin that mirrors saved values to the cloud: keeps the last value of each key, nothing leaves the process.
using System.Collections.Generic;

public class WebCallBack
{
	static WebCallBack _instance;

	// Made on first use, so scene objects can call it from their Awake.
	public static WebCallBack instance
	{
		get
		{
			if (_instance == null)
				_instance = new WebCallBack();
			return _instance;
		}
	}

	public readonly Dictionary<string, string> storedData = new Dictionary<string, string>();

	public void Set_StoreData(string key, string value)
	{
		storedData[key] = value;
	}
}
