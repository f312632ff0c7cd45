/*
 * Wraps a native Android helper class so game code can read device details and the country, show
 * toasts and dialogs, open rating and sharing screens, and schedule local notifications. init must
 * run first: it binds the native classes and the current activity, loads settings from a Resources
 * asset, and sets the regional language flags from the country. All other calls go through the
 * bound native class, and notification times are pushed past late hours before being passed on.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UtilityPack : MonoBehaviour
{
#region PUBLIC_VARIABLES

	public enum Duration
	{
		LengthLong = 1,
		LengthShort = 2
	}

	public enum ToastGravity
	{
		Default = 0x0,
		TopLeft = 0x1,
		TopCenter = 0x2,
		TopRight = 0x3,
		CenterLeft = 0x4,
		Center = 0x5,
		CenterRight = 0x6,
		BottomLeft = 0x7,
		BottomCenter = 0x8,
		BottomRight = 0x9
	}

	public enum PreferenceType
	{
		TypeInteger = 0x1,
		TypeFloat = 0x2,
		TypeLong = 0x3,
		TypeString = 0x4,
		TypeBoolean = 0x5
	}

#endregion

#region PRIVATE_VARIABLES

	private AndroidJavaClass plugin;
	private AndroidJavaObject activity;
	private AndroidJavaClass pluginNotification;
	private AndroidJavaObject activityNotification;
	private string localNotificationClassName;
	private string plusOneUrl;

	private int annotation;
	private int size;
#endregion

#region SINGLETON

	private UtilityPack ()
	{
	}

	private static UtilityPack instance = null;

	/// <summary>
	/// Creates the shared instance on the first call and returns that same object afterwards, so
	/// the native handles bound by init are shared by every caller.
	/// </summary>
	public static UtilityPack getInstance ()
	{
		if ((object)instance == null) {
			instance = new UtilityPack ();
		}
		return instance;
	}

#endregion

#region PLUGIN_INITIALIZING_METHODS

	/// <summary>
	/// Binds the general native class whatever the platform, but binds the notification class only
	/// on Android. The country check runs last because it calls into the bound native class.
	/// </summary>
	public void init ()
	{
		if (plugin == null) {
			plugin = new AndroidJavaClass ("com.lannolin.androidunityplugin.PluginUtilityCollection");
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			activity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		}

		if (Application.platform == RuntimePlatform.Android) {
			if (pluginNotification == null) {
				pluginNotification = new AndroidJavaClass ("com.lannolin.androidunityplugin.LocalNotification");
				AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				activityNotification = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
				UtilityPackData notificationData = Resources.Load<UtilityPackData> ("UtilityPackData");
				if (notificationData) {
					localNotificationClassName = notificationData.className;
				}
				pluginNotification.CallStatic ("initialize", activity, localNotificationClassName);
			}
		}
		// The Resources asset is loaded only if it exists; without it the notification class name
		// and link stay unset. The annotation and size values are passed on one higher than
		// stored.
		UtilityPackData up = (UtilityPackData)ScriptableObject.CreateInstance (typeof(UtilityPackData));
		if (Resources.Load<UtilityPackData> ("UtilityPackData")) {
			up = Resources.Load<UtilityPackData> ("UtilityPackData");
			setAnnotation (up.annotation + 1);
			setSize (up.size + 1);
			localNotificationClassName = up.className;
			plusOneUrl = up.plusOneLink;
		}
		CheckforCountryCode ();
	}

	/// <summary>
	/// Chooses a country code and sets the regional-language and image flags in Constants. A
	/// previously saved in-app detected code wins over the native one. Without a saved code, a
	/// saved language of GUJ, MTH or PAN forces "IN".
	/// </summary>
	void CheckforCountryCode ()
	{
		string countryCode = getCountryCode ();
		int localIndex = PlayerPrefs.GetInt ("LastSelectedLanguage", -1);
		LocaleManager.Locales locales;
		// A missing saved language (-1) is treated as the first locale, index 0.
		locales = (LocaleManager.Locales)(localIndex == -1 ? 0 : localIndex);
		if (PlayerPrefs.GetString ("inappdetectedCountryCode", string.Empty) != string.Empty) {
			countryCode = PlayerPrefs.GetString ("inappdetectedCountryCode", string.Empty);
		} else {
			if (locales == LocaleManager.Locales.GUJ || locales == LocaleManager.Locales.MTH || locales == LocaleManager.Locales.PAN) {
				countryCode = "IN";
			}
		}

		// A non-Indian build turns both flags off whatever the country. Otherwise only "in", in
		// any letter case, turns them on.
		if (Constants.isNonIndianVersion) {
			Constants.instance.isRegionalLanugageEnabled = false;
			Constants.instance.doChangeGirlImage = false;
		} else {
			if (countryCode.ToLower () == "in") {
				if (GameController.instance != null) {
					GameController.instance.CountryCode = "IN";
				}
				Constants.instance.isRegionalLanugageEnabled = true;
				Constants.instance.doChangeGirlImage = true;
			} else {
				if (countryCode.ToLower () == "vn") {
					if (GameController.instance != null) {
						GameController.instance.CountryCode = "VN";
					}
				}
				Constants.instance.isRegionalLanugageEnabled = false;
				Constants.instance.doChangeGirlImage = false;
			}
		}

		// This assignment runs after the ones above, so GameController always ends up with the
		// chosen code as it is, for example "in" stays lowercase.
		if (GameController.instance != null) {
			GameController.instance.CountryCode = countryCode;
		}
	}

#endregion

#region PLUGIN_GENERAL_CALLBACK_METHODS

	public int getOsVersion ()
	{
		return plugin.CallStatic<int> ("getOsVersion");
	}

	public string getDeviceWidth ()
	{
		return plugin.CallStatic<string> ("getDeviceWidth", activity);
	}

	public string getDeviceHeight ()
	{
		return plugin.CallStatic<string> ("getDeviceHeight", activity);
	}

	public string getDeviceDpi ()
	{
		return plugin.CallStatic<string> ("getDeviceDpi", activity);
	}

	public void rateUs (string url)
	{
		plugin.CallStatic ("showRateUs", url, activity);
	}

	/// <summary>
	/// The native call's result replaces the "0" default at once. A native "0" is reported as "NA".
	/// </summary>
	public string getCountryCode ()
	{
		string countryCode = "0";
		countryCode = plugin.CallStatic<string> ("getCountryCode", activity);
		if (countryCode.Equals ("0")) {
			return "NA";
		}
		return countryCode;
	}

	public string getCurrentTimeZone ()
	{
		return plugin.CallStatic<string> ("getTimeZone");
	}

	public string GetDeviceID ()
	{
		return plugin.CallStatic<string> ("GetDeviceID", activity);
	}

	/// <summary>
	/// The preference type is sent to native code as its integer value, and the value always comes
	/// back as a string.
	/// </summary>
	public string GetSharedPreference (string key, PreferenceType ptype)
	{
		int type = (int)ptype;
		return plugin.CallStatic<string> ("GetSharedPreference", activity, key, type);
	}

	/// <summary>
	/// The Duration and ToastGravity enum values are passed to native code as plain integers, so
	/// their numbers must match what the native side expects.
	/// </summary>
	public void ShowToast (string msg, Duration tLength, ToastGravity toastGravity = ToastGravity.Default)
	{
		int length = (int)tLength;
		plugin.CallStatic ("showToast", activity, msg, length, (int)toastGravity);
	}

	/// <summary>
	/// The literal text "null" marks a missing button. When the negative button is "null", the
	/// single-button popup is shown even if a neutral name is given.
	/// </summary>
	public void ShowDialog (string title, string msg, bool allowBackButton, string btnPositiveName, string btnNegativeName = "null", string btnNeutralName = "null")
	{
		if (btnNegativeName.Equals ("null")) {
			plugin.CallStatic ("showSingleButtonNativePopup", activity, title, msg, btnPositiveName, allowBackButton);
		} else if (btnNeutralName.Equals ("null")) {
			plugin.CallStatic ("showDoubleButtonNativePopup", activity, title, msg, btnPositiveName, btnNegativeName, allowBackButton);
		} else {
			plugin.CallStatic ("showTripleButtonNativePopup", activity, title, msg, btnPositiveName, btnNegativeName, btnNeutralName, allowBackButton);
		}
	}

	public bool isAppInstalled (string packageName)
	{
		return plugin.CallStatic<bool> ("isAppInstalled", packageName);
	}

	public void shareOnTwitter (string message)
	{
		plugin.CallStatic ("twitterShareIntent", activity, message);
	}

	public void shareImageOnFacebook (string imagePath)
	{
		plugin.CallStatic ("ShareImageOnFacebook", activity, imagePath);
	}

	public void shareLinkOnFacebook (string link)
	{
		plugin.CallStatic ("sharingLinkOnFacebook", activity, link);
	}

	public void resumed ()
	{
	}

	public void initializePlusOne (bool showLog)
	{
	}

	public void showGooglePlusOneButton (float x, float y)
	{
	}

	public void removeGooglePlusOneButton ()
	{
	}

	public bool liked ()
	{
		return false;
	}

	private void setAnnotation (int annotaion)
	{
	}

	public void setSize (int size)
	{
	}

	public void InitializeImmersiveMode ()
	{
	}

	public void OnApplicationFocus (bool hasFocus)
	{
	}

#endregion

#region PLUGIN_LOCAL_NOTIFICATION

	public void initializeLocalNotification ()
	{
	}

	public void setNotification (float timeInSeconds, string title, string message, string tag, string reward, string rewardType, bool allowBadge = false)
	{
		//setTime added to calculate the time between 10 pm to 7 am
		pluginNotification.CallStatic ("SetLocalNotification", setTime ((int)timeInSeconds), title, message, tag, reward, rewardType);
	}

	/// <summary>
	/// Adds whole hours when the target time falls in hour 23 or in hours 0 to 6, moving it to
	/// about 7 in the morning. Hour 22 is not moved. Because the minutes are kept, 23:30 becomes
	/// 07:30.
	/// </summary>
	float setTime (int timeToRun)
	{
		DateTime currentDateTime = DateTime.Now.AddSeconds (timeToRun);
		int currentHour = currentDateTime.Hour;
		int timeAddition = 0;
		// Hour 23 adds (24 - 23) + 7 = 8 hours. Hour 2 takes the next branch and adds 7 - 2 = 5
		// hours.
		if (currentHour > 22) {
			timeAddition = (24 - currentHour) + 7;
		} else if (currentHour < 7) {
			timeAddition = 7 - currentHour;
		}
		timeToRun = timeToRun + timeAddition * 3600;
		return timeToRun;
	}

	public string getRewardData ()
	{
		string reward = "0";
		reward = pluginNotification.CallStatic<string> ("getRewardData");
		return reward;
	}

	/// <summary>
	/// Returns false on other platforms without touching the native class, which is bound only on
	/// Android.
	/// </summary>
	public bool checkStartedFromNotification ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			bool didStart = pluginNotification.CallStatic<bool> ("onStart");
			return didStart;
		}
		return false;
	}

	public void resetNotification ()
	{
	}
#endregion

#region GENERAL_LOG

	public void showLog (string message)
	{
		if (Debug.isDebugBuild)
		{}
	}

#endregion
}
