/*
 * Holds the game's fixed level counts, tuning values and publishing settings, and fills the store
 * and service settings once at startup. On Awake the first instance registers itself in instance.
 * It then reads a platform index from the UtilityPackData resource and maps it to a marketplace
 * name. It loads that marketplace's settings asset from Resources, and the matching SetMarketLinks
 * overload copies the asset's fields into static fields that any class can read without a
 * reference. Last, it fetches and initialises the notification helper. Most values are mutable
 * statics, so they last for the whole session and any class can overwrite them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Awake only runs while this component sits on a loaded scene object, but the static fields and
/// their initialisers exist even when no instance does.
/// </summary>
public class Constants : MonoBehaviour 
{
	
	
	public const string DefaultServerUserId = "1111111";
	public const string  serverPath = "http://192.168.0.252/and-apk/Unity/Match3Levels/creatorsTestingLevels";	

	/// <summary>
	/// These const values are copied into calling code at compile time, so changing one means
	/// rebuilding everything that reads it.
	/// </summary>
	public const int ENERGYSTART_LEVEL = 1;
	// ITotal_Levels is Hardcoded Constant which will not change real time. It says Max number of levels are 420	
	public const int TOTAL_LEVELS = 420;
	public const int TotalLevelsInEpisod = 15;
	public const int TotalLevelsInSpecialEpisod = 5;
	/// <summary>
	/// Worked from the formula in the comment: (420 - 5) / 15 is 27 in integer division, and 27 + 1
	/// gives 28. Nothing recomputes it, so changing TOTAL_LEVELS or the episode sizes needs this
	/// updated by hand.
	/// </summary>
	public const int TotalEpisodes = 28; //(TOTAL_LEVELS - total levels in special episode)/15 + 1 hardcoded constant 

	/// <summary>
	/// Set by the first Constants to run Awake, so per-instance fields such as CurrentMarketPlace
	/// and CURRENTVERSION should be read through it.
	/// </summary>
	public static Constants instance;
	
	/// <summary>
	/// Public instance fields are serialised by Unity, so this flag and doChangeGirlImage get their
	/// values from the scene or prefab, not from code here.
	/// </summary>
	public bool isRegionalLanugageEnabled;
	
	public bool doChangeGirlImage;
	
	
	
	// publishing configuration
	
	
	
	public static String FBAPPKEY;
        public static string FBAPPSECRET;
        public static string TWITTERAPPKEY;
        public static string TWITTERAPPSECRET;
        public static string TWITTERLINK;
        public static string FBSTORELINK;
        public static bool EnableFacebookFriendList;
        public static bool ISFACEBOOKAVAILABLE;

        /// <summary>
        /// The ad-network settings are filled only for the google, amazon, samsung and ios
        /// marketplaces; for the others they keep null or false.
        /// </summary>
        public static string CBAPPID;
        public static string CBAPPSECRET;
        public static string CBADLOCATION;

        public static string VUNGLEAPPID;

        /// <summary>
        /// FLURRYAPPID is copied by every SetMarketLinks overload, but ISFLURRYENABLED is copied
        /// only from GoogleData and IosData and otherwise stays false.
        /// </summary>
        public static string FLURRYAPPID;
        public static string FLURRY_TESTAPPID;

        public static string REVIEWURL;
        public static string MOREAPPSURL;

        public static bool ISCBAVAILABLE;
        public static bool ISVUNGLEAVAILABLE;
        public static bool ISFLURRYTESTMODEENABLED;
        public static bool ISFLURRYENABLED = false;

		/// <summary>
		/// This is an instance field that every overload writes; when no overload runs it keeps its
		/// serialised value.
		/// </summary>
		public int CURRENTVERSION;
        /// <summary>
        /// Stays empty if the UtilityPackData asset is missing, and then the switch in Awake
        /// matches no case.
        /// </summary>
        public string CurrentMarketPlace = string.Empty;
		/// <summary>
		/// The order is the mapping: index 0 gives "google" and index 7 gives "facebook".
		/// Reordering changes which marketplace a stored index selects, and an index outside 0 to 7
		/// throws IndexOutOfRangeException in Awake.
		/// </summary>
		private string[] currentPlatformStrings = {"google","amazon","samsung","nook","ios","wp8","winstore", "facebook"};


        /// <summary>
        /// Only GoogleData supplies the encoded key; GPGSID comes from GoogleData or SamsungData.
        /// </summary>
        public static string GOOGLEBASE64ENCODEDKEY;
        public static string GPGSID;

        //Demo Push Notification data
        public UtilityPack localNotification;
        
        //static Reference for changing all on script
        public static bool loadAlternative = false;
        /// <summary>
        /// The speeds are stored as text, so whatever uses them has to parse them into numbers.
        /// </summary>
        public static string GameSpeed = "1.0";
        public static string CandyFallSpeed = "0.5";
		public static bool toggle = false;
		public static string AppVersion = "3.0.1";
		/// <summary>
		/// The first nine entries differ from one another and every later entry is 0.02. Because it
		/// is a mutable static List, any class can change entries at runtime.
		/// </summary>
		public static List<float> onFireBarFillValue = new List<float>(){0.02f,0.0667f,0.0333f,0.03125f,0.02857f,0.025f,0.0333f,0.02857f,0.0357f,
																.02f,.02f,.02f,.02f,.02f,.02f,.02f,.02f,.02f,.02f,.02f,.02f,.02f,.02f,.02f,.02f,.02f,
																.02f,.02f,.02f,.02f,.02f};
		public static int retentionRewardDay = 7;
		/// <summary>
		/// The energy settings form two parallel sets, with and without the 2 suffix. Both use 2
		/// hours and level 25, and they differ only in day: 15 versus 30.
		/// </summary>
		public static int retentionEnergyDay = 15;
		public static int retentionEnergyHours = 2;
		public static int retentionEnergyLevel = 25;
		public static int retentionEnergyDay2 = 30;
		public static int retentionEnergyHours2 = 2;
		public static int retentionEnergyLevel2 = 25;
		
		/// <summary>
		/// The tries/stop-day pairs from here to the 6 suffix make seven numbered pairs. Their
		/// tries values rise 2, 7, 25, 45, 75, 100, 120, and as plain statics they can be changed
		/// at runtime.
		/// </summary>
		public static int retentionTries = 2;
		public static int retentionStopDay = 2;
		
		public static int retentionTries1 = 7;
		public static int retentionStopDay1 = 3;
		
		public static int retentionTries2 = 25;
		public static int retentionStopDay2 = 5;
		
		public static int retentionTries3 = 45;
		public static int retentionStopDay3 = 5;
		
		public static int retentionTries4 = 75;
		public static int retentionStopDay4 = 4;
		
		public static int retentionTries5 = 100;
		public static int retentionStopDay5 = 4;
		
		public static int retentionTries6 = 120;
		public static int retentionStopDay6 = 4;
        //accessible by all classes

        public static string LevelNo = "1";

        //special modes
		public static string CurrentSpecialLevelNo = "1";
		/// <summary>
		/// This string is separate from the const TotalLevelsInSpecialEpisod, so changing one does
		/// not change the other.
		/// </summary>
		public static string TotalSpecialLevelCount = "5";
		public static int TotalSpecialEpisodes = 1;
		

        public static bool AWSSync = true;
        public static bool isNonIndianVersion = false;
        public static bool isTestingCopy = false;


        public static bool IsSpecialModeEnabled = true;
        public static bool showHelp = true;
        public static bool isRescueUsed = false;
        public static string currentUser = "DemoUser";

        //For Changing To sprite Size
        public static bool hasSetOrthosizeFor9x9 = false;

        /// <summary>
        /// ISGOOGLEAVAILABLE starts false. The Google and Samsung overloads copy it from their
        /// asset, and the Amazon overload forces it to true.
        /// </summary>
        public static bool ISGOOGLEAVAILABLE = false;
        public static bool INAPPOFFILINEMODE = false;


        //Achievements
        public static string ACH_UNLOCK_2 = "YOUR_ACHIEVEMENT_ID_UNLOCK_2";
        public static string ACH_UNLOCK_5 = "YOUR_ACHIEVEMENT_ID_UNLOCK_5";
        public static string ACH_COMPLETE_50 = "YOUR_ACHIEVEMENT_ID_COMPLETE_50";
        public static string ACH_COLLECT_RED = "YOUR_ACHIEVEMENT_ID_COLLECT_RED";
        public static string ACH_COLLECT_WALLNUT = "YOUR_ACHIEVEMENT_ID_COLLECT_WALLNUT";

		/// <summary>
		/// Unity calls Awake for the objects of a scene load before any of their Start methods, so
		/// components that read these statics in Start see the marketplace values.
		/// </summary>
		void Awake()
		{
			// The first object to wake keeps the singleton slot.
			if(instance == null)
			{
				instance = this;
			}
			else
			{
				// Destroy(this) removes only this component; its GameObject stays in the scene.
				Destroy(this);
			}
			
			// Resources.Load returns null when no asset of that name and type is under a Resources
			// folder, and Unity's object-to-bool conversion turns null into false.
			if(Resources.Load<UtilityPackData>("UtilityPackData"))
			{
				UtilityPackData data = (ScriptableObject.CreateInstance (typeof(UtilityPackData)) as UtilityPackData);
				data = Resources.Load<UtilityPackData>("UtilityPackData");

				// For example, a currentPlatformIndex of 4 selects "ios", which later loads
				// IosData.
				CurrentMarketPlace =  currentPlatformStrings[data.currentPlatformIndex];
			}


		
			
			// Case labels must match currentPlatformStrings exactly. An empty or unknown name runs
			// no case, and "nook" has an empty case, so with either every publishing static keeps
			// its initial value.
			switch (CurrentMarketPlace)
			{
				case "google":
                    // Each branch checks that its asset exists, loads it, and passes it to the
                    // overload chosen by the asset's static type.
                    if (Resources.Load<GoogleData>("GoogleData"))
                    {
						GoogleData data = (ScriptableObject.CreateInstance(typeof(GoogleData)) as GoogleData);
						data = Resources.Load<GoogleData>("GoogleData");

						
						SetMarketLinks(data);
					}
					break;
			   
				// For amazon, ISGOOGLEAVAILABLE ends up true whatever the asset holds.
				case  "amazon":
					if (Resources.Load<AmazonData>("AmazonData"))
					{
						AmazonData data = (ScriptableObject.CreateInstance (typeof(AmazonData)) as AmazonData);
						data = Resources.Load<AmazonData>("AmazonData");
						SetMarketLinks(data);
					}
					break;
				
				case   "samsung":
                    if (Resources.Load<SamsungData>("SamsungData"))
					{
						SamsungData data = (ScriptableObject.CreateInstance (typeof(SamsungData)) as SamsungData);
						data = (SamsungData) Resources.Load<SamsungData>("SamsungData");
						SetMarketLinks(data);
					}	
					break;
				
					
				case    "nook":
					break;
				
				case    "ios":
                    if (Resources.Load<IosData>("IosData"))
					{
						IosData data = (ScriptableObject.CreateInstance (typeof(IosData)) as IosData);
						data = Resources.Load<IosData>("IosData");
						SetMarketLinks(data);
					}
					break;
				
				case    "wp8":
                    if (Resources.Load<WP8Data>("WP8Data"))
					{
						WP8Data data = (ScriptableObject.CreateInstance (typeof(WP8Data)) as WP8Data);
						data = Resources.Load<WP8Data>("WP8Data");
						SetMarketLinks(data);
					}
					break;
					
				case "winstore":
					if (Resources.Load<WPStore>("WPStore"))
					{
						WPStore data = (ScriptableObject.CreateInstance (typeof(WPStore)) as WPStore);
						data =  Resources.Load<WPStore>("WPStore");
						SetMarketLinks(data);
					}
					break;
					
				case  "facebook":
					if (Resources.Load<FacebookData>("FacebookData"))
					{
						FacebookData data = (ScriptableObject.CreateInstance (typeof(FacebookData)) as FacebookData);
						data = Resources.Load<FacebookData>("FacebookData");
						SetMarketLinks(data);
					} 
					break;
			  
			}
			
           
			// This runs after the switch whichever branch was taken, even when none matched.
			localNotification = UtilityPack.getInstance();
			localNotification.init();
			
			
			
		}

        /// <summary>
        /// Copies the widest set of fields and is the only overload that sets
        /// GOOGLEBASE64ENCODEDKEY and INAPPOFFILINEMODE together with every ad-network value.
        /// </summary>
        void SetMarketLinks(GoogleData data)
        {
            FBAPPKEY = data.FBAPPKEY;
            FBAPPSECRET = data.FBAPPSECRET;
            FBSTORELINK = data.FBSTORELINK;
            TWITTERAPPKEY = data.TWITTERAPPKEY;
            TWITTERAPPSECRET = data.TWITTERAPPSECRET;
            TWITTERLINK = data.TWITTERLINK;
            EnableFacebookFriendList = data.EnableFacebookFriendList;
            ISFACEBOOKAVAILABLE = data.ISFACEBOOKAVAILABLE;
            GOOGLEBASE64ENCODEDKEY = data.GOOGLEBASE64ENCODEDKEY;
            GPGSID = data.GPGSID;

            ISGOOGLEAVAILABLE = data.ISGOOGLEAVAILABLE;
            INAPPOFFILINEMODE = data.INAPPOFFILINEMODE;

            CBAPPID = data.CBAPPID;
            CBAPPSECRET = data.CBAPPSECRET;
            CBADLOCATION = data.CBADLOCATION;
            ISCBAVAILABLE = data.ISCBAVAILABLE;

            VUNGLEAPPID = data.VUNGLEAPPID;
            ISVUNGLEAVAILABLE = data.ISVUNGLEAVAILABLE;

            FLURRYAPPID = data.FLURRYAPPID;
            FLURRY_TESTAPPID = data.FLURRY_TESTAPPID;
            ISFLURRYTESTMODEENABLED = data.ISFLURRYTESTMODEENABLED;
            ISFLURRYENABLED = data.ISFLURRYENABLED;


            REVIEWURL = data.REVIEWURL;
            MOREAPPSURL = data.MOREAPPSURL;
            FLURRY_TESTAPPID = data.FLURRY_TESTAPPID;

            CURRENTVERSION = data.CURRENTVERSION;


        }
        /// <summary>
        /// It copies no GPGSID, encoded key or Flurry flags, so those statics keep their earlier
        /// values.
        /// </summary>
        void SetMarketLinks(AmazonData data)
        {
            FBAPPKEY = data.FBAPPKEY;
            FBAPPSECRET = data.FBAPPSECRET;
            FBSTORELINK = data.FBSTORELINK;
            TWITTERAPPKEY = data.TWITTERAPPKEY;
            TWITTERAPPSECRET = data.TWITTERAPPSECRET;
            TWITTERLINK = data.TWITTERLINK;
            EnableFacebookFriendList = data.EnableFacebookFriendList;
            ISFACEBOOKAVAILABLE = data.ISFACEBOOKAVAILABLE;

            CBAPPID = data.CBAPPID;
            CBAPPSECRET = data.CBAPPSECRET;
            ISCBAVAILABLE = data.ISCBAVAILABLE;
            CBADLOCATION = data.CBADLOCATION;

            VUNGLEAPPID = data.VUNGLEAPPID;
            ISVUNGLEAVAILABLE = data.ISVUNGLEAVAILABLE;


            FLURRYAPPID = data.FLURRYAPPID;

            REVIEWURL = data.REVIEWURL;
            MOREAPPSURL = data.MOREAPPSURL;
            FLURRY_TESTAPPID = data.FLURRY_TESTAPPID;
            CURRENTVERSION = data.CURRENTVERSION;

            // The Google and Samsung overloads read this flag from their asset; this one sets it
            // directly.
            ISGOOGLEAVAILABLE = true;

        }
        /// <summary>
        /// Covers the social, ad-network and URL fields plus both Flurry flags, but not the Google
        /// keys or offline flag.
        /// </summary>
        void SetMarketLinks(IosData data)
        {
            FBAPPKEY = data.FBAPPKEY;
            FBAPPSECRET = data.FBAPPSECRET;
            FBSTORELINK = data.FBSTORELINK;
            TWITTERAPPKEY = data.TWITTERAPPKEY;
            TWITTERAPPSECRET = data.TWITTERAPPSECRET;
            TWITTERLINK = data.TWITTERLINK;
            EnableFacebookFriendList = data.EnableFacebookFriendList;
            ISFACEBOOKAVAILABLE = data.ISFACEBOOKAVAILABLE;

            CBAPPID = data.CBAPPID;
            CBAPPSECRET = data.CBAPPSECRET;
            ISCBAVAILABLE = data.ISCBAVAILABLE;
            CBADLOCATION = data.CBADLOCATION;

            VUNGLEAPPID = data.VUNGLEAPPID;
            ISVUNGLEAVAILABLE = data.ISVUNGLEAVAILABLE;


            FLURRYAPPID = data.FLURRYAPPID;
            ISFLURRYENABLED = data.ISFLURRYENABLED;
            ISFLURRYTESTMODEENABLED = data.ISFLURRYTESTMODEENABLED;

            REVIEWURL = data.REVIEWURL;
            MOREAPPSURL = data.MOREAPPSURL;
            FLURRY_TESTAPPID = data.FLURRY_TESTAPPID;
            CURRENTVERSION = data.CURRENTVERSION;
        }


        /// <summary>
        /// Copies GPGSID and the Google availability and offline flags, but not
        /// GOOGLEBASE64ENCODEDKEY or the Flurry flags.
        /// </summary>
        void SetMarketLinks(SamsungData data)
        {
            FBAPPKEY = data.FBAPPKEY;
            FBAPPSECRET = data.FBAPPSECRET;
            FBSTORELINK = data.FBSTORELINK;
            TWITTERAPPKEY = data.TWITTERAPPKEY;
            TWITTERAPPSECRET = data.TWITTERAPPSECRET;
            TWITTERLINK = data.TWITTERLINK;
            EnableFacebookFriendList = data.EnableFacebookFriendList;
            ISFACEBOOKAVAILABLE = data.ISFACEBOOKAVAILABLE;
            GPGSID = data.GPGSID;

            ISGOOGLEAVAILABLE = data.ISGOOGLEAVAILABLE;
            INAPPOFFILINEMODE = data.INAPPOFFILINEMODE;

            CBAPPID = data.CBAPPID;
            CBAPPSECRET = data.CBAPPSECRET;
            ISCBAVAILABLE = data.ISCBAVAILABLE;
            CBADLOCATION = data.CBADLOCATION;

            VUNGLEAPPID = data.VUNGLEAPPID;
            ISVUNGLEAVAILABLE = data.ISVUNGLEAVAILABLE;


            FLURRYAPPID = data.FLURRYAPPID;

            REVIEWURL = data.REVIEWURL;
            MOREAPPSURL = data.MOREAPPSURL;
            FLURRY_TESTAPPID = data.FLURRY_TESTAPPID;
            CURRENTVERSION = data.CURRENTVERSION;
        }

        /// <summary>
        /// Copies the narrowest set, shared with the WPStore and FacebookData overloads: social
        /// settings, the Flurry ID, URLs and version. The ad-network statics keep null or false.
        /// </summary>
        void SetMarketLinks(WP8Data data)
        {
            FBAPPKEY = data.FBAPPKEY;
            FBAPPSECRET = data.FBAPPSECRET;
            FBSTORELINK = data.FBSTORELINK;
            TWITTERAPPKEY = data.TWITTERAPPKEY;
            TWITTERAPPSECRET = data.TWITTERAPPSECRET;
            TWITTERLINK = data.TWITTERLINK;
            EnableFacebookFriendList = data.EnableFacebookFriendList;
            ISFACEBOOKAVAILABLE = data.ISFACEBOOKAVAILABLE;

            FLURRYAPPID = data.FLURRYAPPID;

            REVIEWURL = data.REVIEWURL;
            MOREAPPSURL = data.MOREAPPSURL;
            FLURRY_TESTAPPID = data.FLURRY_TESTAPPID;
            CURRENTVERSION = data.CURRENTVERSION;
        }

       
        /// <summary>
        /// Copies the same fields as the WP8Data overload.
        /// </summary>
        void SetMarketLinks(WPStore data)
        {
            FBAPPKEY = data.FBAPPKEY;
            FBAPPSECRET = data.FBAPPSECRET;
            FBSTORELINK = data.FBSTORELINK;
            TWITTERAPPKEY = data.TWITTERAPPKEY;
            TWITTERAPPSECRET = data.TWITTERAPPSECRET;
            TWITTERLINK = data.TWITTERLINK;
            EnableFacebookFriendList = data.EnableFacebookFriendList;
            ISFACEBOOKAVAILABLE = data.ISFACEBOOKAVAILABLE;

            FLURRYAPPID = data.FLURRYAPPID;

            REVIEWURL = data.REVIEWURL;
            MOREAPPSURL = data.MOREAPPSURL;
            FLURRY_TESTAPPID = data.FLURRY_TESTAPPID;
            CURRENTVERSION = data.CURRENTVERSION;
        }

        /// <summary>
        /// Copies the same fields as the WP8Data overload.
        /// </summary>
        void SetMarketLinks(FacebookData data)
        {
            FBAPPKEY = data.FBAPPKEY;
            FBAPPSECRET = data.FBAPPSECRET;
            FBSTORELINK = data.FBSTORELINK;
            TWITTERAPPKEY = data.TWITTERAPPKEY;
            TWITTERAPPSECRET = data.TWITTERAPPSECRET;
            TWITTERLINK = data.TWITTERLINK;
            EnableFacebookFriendList = data.EnableFacebookFriendList;
            ISFACEBOOKAVAILABLE = data.ISFACEBOOKAVAILABLE;

            FLURRYAPPID = data.FLURRYAPPID;

            REVIEWURL = data.REVIEWURL;
            MOREAPPSURL = data.MOREAPPSURL;
            FLURRY_TESTAPPID = data.FLURRY_TESTAPPID;
            CURRENTVERSION = data.CURRENTVERSION;
        }
	}
