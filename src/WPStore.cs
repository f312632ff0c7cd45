/*
 * Settings asset WPStore (Resources/WPStore): the Windows Store build's settings, read by
 * Constants.SetMarketLinks like GoogleData.
 */
using UnityEngine;

[System.Serializable]
public class WPStore:ScriptableObject{


	public string FBAPPKEY;
	public string FBAPPSECRET;
	public string TWITTERAPPKEY;
	public string TWITTERAPPSECRET;
	public string TWITTERLINK;
	public string FBSTORELINK;
	public bool EnableFacebookFriendList;
	public bool ISFACEBOOKAVAILABLE;
	public string FLURRYAPPID;
	public string FLURRY_TESTAPPID;
	public string REVIEWURL;
	public string MOREAPPSURL;
	public int CURRENTVERSION ;


}
