/*
 * A ScriptableObject asset type that stores build and service settings as public serialized
 * fields. Besides the fields it shares with the other data assets, it adds GOOGLEBASE64ENCODEDKEY,
 * GPGSID and the ISGOOGLEAVAILABLE, INAPPOFFILINEMODE, ISFLURRYENABLED and ISFLURRYTESTMODEENABLED
 * flags. It has no methods.
 */
using UnityEngine;

[System.Serializable]
public class GoogleData:ScriptableObject{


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
	public bool ISFLURRYTESTMODEENABLED;
	public int CURRENTVERSION ;
	public int SELECTEDAPILEVEL;
	public string GOOGLEBASE64ENCODEDKEY;
	public string GPGSID;
	public bool ISGOOGLEAVAILABLE;
	public bool INAPPOFFILINEMODE;
	public bool ISFLURRYENABLED;
	public string COMPANYNAME;
	public string PRODUCTNAME;
	public string BUNDLEIDENTIFIER;
	public string BUNDLEVERSION;
	public string SHORTBUNDLEVERSION;


}
