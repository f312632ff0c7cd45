/*
 * A ScriptableObject asset type that holds app keys, secrets, links, two flags, a version number
 * and bundle identity strings as serialized fields. It has no behavior of its own.
 */
using UnityEngine;

[System.Serializable]
public class FacebookData:ScriptableObject{
	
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
	public string COMPANYNAME;
	public string PRODUCTNAME;
	public string BUNDLEIDENTIFIER;
	public string BUNDLEVERSION;
	public string SHORTBUNDLEVERSION;

}
