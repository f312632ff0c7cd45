// Stands in for the cross-promotion spot-ad manager: status 0 (no banner) until set; a change raises OnSpotadStatusChange.
using System;

public static class spotAdmanager
{
	public static event Action<int> OnSpotadStatusChange;

	static int status;

	public static int SpotAdStatus
	{
		get { return status; }
		set
		{
			if (status == value)
				return;
			status = value;
			if (OnSpotadStatusChange != null)
				OnSpotadStatusChange(status);
		}
	}
}
