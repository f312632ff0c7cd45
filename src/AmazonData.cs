/*
 * A ScriptableObject asset type that stores per-store build settings as public serialized fields:
 * string keys, secrets and links, availability flags, and integer version and API-level values. It
 * has no methods, so any code that reads the asset decides how each field is used.
 */
using UnityEngine;

[System.Serializable]
public class AmazonData:ScriptableObject{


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
	public int SELECTEDAPILEVEL;
	public string COMPANYNAME;
	public string PRODUCTNAME;
	public string BUNDLEIDENTIFIER;
	public string BUNDLEVERSION;
	public string SHORTBUNDLEVERSION;
	public string AMAZONINAPPKEY;
	public string AMAZONGAMECIRCLEKEY;
	public string AMAZONADSKEY;
	public bool ISAMAZONADSAVAILABLE;


}
