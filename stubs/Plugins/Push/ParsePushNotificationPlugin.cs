// Stands in for the Parse push-notification plugin: records each call, registers nothing.
using System.Collections.Generic;

public class ParsePushNotificationPlugin
{
	static ParsePushNotificationPlugin _instance;

	public static readonly List<string> calls = new List<string>();

	public static ParsePushNotificationPlugin getInstance()
	{
		if (_instance == null)
			_instance = new ParsePushNotificationPlugin();
		return _instance;
	}

	public void initialize()
	{
		calls.Add("initialize");
	}
}
