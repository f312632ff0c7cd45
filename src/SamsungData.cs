/*
 * Settings asset SamsungData (Resources/SamsungData): the Samsung store build's settings, read by
 * Constants.SetMarketLinks like GoogleData.
 */
using UnityEngine;

/// <summary>
/// Unity saves each public field of this ScriptableObject with the asset, so the values below are
/// set on the asset in the Inspector, not in code. Renaming a field loses the value stored under
/// its old name.
/// </summary>
[System.Serializable]
public class SamsungData:ScriptableObject{


	public string FBAPPKEY;
	public string FBAPPSECRET;
	public string TWITTERAPPKEY;
	public string TWITTERAPPSECRET;
	public string TWITTERLINK;
	public string FBSTORELINK;
	public bool EnableFacebookFriendList;
	public bool ISFACEBOOKAVAILABLE;
	public string CBAPPID;
	public string CBAPPSECRET;
	public string CBADLOCATION;
	public string VUNGLEAPPID;
	public string FLURRYAPPID;
	public string FLURRY_TESTAPPID;
	public string REVIEWURL;
	public string MOREAPPSURL;
	public bool ISCBAVAILABLE;
	public bool ISVUNGLEAVAILABLE;
	public int CURRENTVERSION ;
	public string GPGSID;
	public bool ISGOOGLEAVAILABLE;
	public bool INAPPOFFILINEMODE;


}
