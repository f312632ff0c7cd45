/*
 * Loads the game's persistent XML save documents once at startup into static XDocument fields and
 * then serves as the read, modify and save layer over them. Awake makes the first instance the
 * singleton and calls Parse_DataFiles. For each document, that method either parses the persistent
 * copy or seeds it from a bundled resource, and then fills GameController's statics through
 * InitData and Init_GameData. Most setters write their document back through XMLParser.SaveXML
 * straight away. Insert_Level_Data and Update_Level_Data only raise isFBSyncDataChanges, and the
 * level file is saved later in FBLevelUpdateSucessfully. Several PlayerPrefs values are also
 * passed to WebCallBack.Set_StoreData under the same key.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using System;
using System.Linq;
using System.Globalization;

public class GameDataManager : MonoBehaviour
{

	/// <summary>
	/// These are static, so every part of the game reads the documents loaded by the singleton, and
	/// they stay set if a duplicate instance is destroyed.
	/// </summary>
	public static XDocument xdoc_levelData, xdoc_gameData, xdoc_fbData, xdoc_Achivements, xdoc_starData;
	public static XDocument xdoc_PurchaseDetails;
	public static XDocument xdoc_SpecialModeLevels;
	public static XDocument PurchaseRewardXml;
	/// <summary>
	/// These are the file names in persistent storage. As public serialized fields, any value set
	/// in the Inspector replaces these defaults.
	/// </summary>
	public string PurchaseDetails_XML_Name = "PurchaseDetails.dat";
	public string Achivements_XML_Name = "Achivements.dat";
	public string level_XML_Name = "LevelData.dat";
	public string DATA_XML_Name = "GameData.dat";
	public string FbData_XML_Name = "FacebookData.dat";
	public string SpecialMode_XML_Name = "SpecialModeLevels.dat";

	[HideInInspector]
	public string[] SpecialMode1category = { "Birthday"};
    [HideInInspector]
    public string DefaultSpecialModecategory = "Birthday";
	
    public bool isGoogleBetaCopy;
    /// <summary>
    /// Dirty flag for level data. Insert_Level_Data and Update_Level_Data set it without saving;
    /// FBLevelUpdateSucessfully clears it and writes the level file.
    /// </summary>
    public bool isFBSyncDataChanges;
	public int UnlockTemporaryLevelCount = 0;
	/// <summary>
	/// Mirror of the PlayerPrefs key LaunchCountMain. It is raised by one per surviving Awake,
	/// after the data files have been parsed.
	/// </summary>
	public int LaunchCount = 0;
	public Sprite decore_right;
	public Sprite decore_left;
	#region singlton instance 
    public static GameDataManager instance;
	#endregion

	#region new initializatio
	/// <summary>
	/// Runs the first-run bookkeeping before the singleton check, so it happens only when
	/// FirstDayTimeStamp is still empty. A duplicate instance finds the key already set and does
	/// nothing there.
	/// </summary>
	void Awake ()
	{

		if (PlayerPrefs.GetString ("FirstDayTimeStamp", string.Empty) == string.Empty) 
		{
			// Stores the seconds since the Unix epoch as the text of a double, with its fractional
			// part; for example 1700000000.5.
			PlayerPrefs.SetString ("FirstDayTimeStamp", DateTime.UtcNow.Subtract (new DateTime (1970, 1, 1)).TotalSeconds.ToString ());
			WebCallBack.instance.Set_StoreData ("FirstDayTimeStamp", PlayerPrefs.GetString ("FirstDayTimeStamp"));
			// The first-run flag key combines the default special category with the app version,
			// giving one key per version and category.
			PlayerPrefs.SetInt ("AppUpdated_" +DefaultSpecialModecategory+"_"+ Constants.AppVersion, 1);
			WebCallBack.instance.Set_StoreData ("AppUpdated_" +DefaultSpecialModecategory+"_"+ Constants.AppVersion, PlayerPrefs.GetInt ("AppUpdated_" +DefaultSpecialModecategory+"_"+ Constants.AppVersion).ToString ());

		}
		UnlockTemporaryLevelCount = 0;
		// A second GameDataManager destroys its GameObject and returns before parsing, so the
		// static documents are loaded only by the first instance.
		if (instance == null) 
		{
			instance = this;
		} 
		else 
		{
			Destroy (gameObject);
			return;
		}
		// Parsing also runs InitData and Init_GameData, so GameController is filled before the
		// launch count below changes.
		Parse_DataFiles ();
		// Because this runs after Parse_DataFiles, Init_GameData still sees the previous launch
		// count. For example, a stored 4 is read here, becomes 5 and is saved.
		LaunchCount = PlayerPrefs.GetInt ("LaunchCountMain", 0);
		LaunchCount += 1;
		PlayerPrefs.SetInt ("LaunchCountMain", LaunchCount);

	}
	#endregion
	/// <summary>
	/// Handles each of the six persistent documents in the same way. It parses the saved file when
	/// it exists. When the file is missing, or the parse returns null, it loads the bundled
	/// resource copy, saves it under the persistent name and re-parses from persistent storage.
	/// Level data rebuilds progress only when an existing file fails to parse. Game data records
	/// default power counts whenever it is reseeded. Star data is read from resources on every
	/// launch and is never saved.
	/// </summary>
	void Parse_DataFiles ()
	{
		
		// ===========================LEVEL DATA XML =====================
		if (XMLParser.fileExists(level_XML_Name, XMLParser.FileLocation.PersistantResource)) {
            #region Parsing Begins
            bool parsing = false;
            xdoc_levelData = XMLParser.ParseXML(level_XML_Name, XMLParser.FileLocation.PersistantResource, true);
			if(xdoc_levelData!=null)
            {
                parsing = true;
            }
				
            // A null parse result is taken as a damaged save: the file is replaced with the
            // bundled copy, and progress is then rebuilt from lastPlayedLevel.
            if (!parsing)
            {
                //incase parsing fails than the copy pappu xml and than parse
				xdoc_levelData = XMLParser.ParseXML("Xmls/Data_xml/LevelData" , XMLParser.FileLocation.ApplicationResource , false);
				XMLParser.SaveXML(xdoc_levelData , level_XML_Name , true);
				xdoc_levelData = null;
                xdoc_levelData = XMLParser.ParseXML(level_XML_Name, XMLParser.FileLocation.PersistantResource, true);
                // This runs only after a failed parse of an existing file. The missing-file branch
                // below leaves the bundled level data as it is.
                manageLevelProgress();

            }
            #endregion Parsing Ends
        } 
		else {
				// No saved level file: the bundled copy becomes the new save, with no progress
				// rebuild.
				xdoc_levelData = XMLParser.ParseXML("Xmls/Data_xml/LevelData" , XMLParser.FileLocation.ApplicationResource , false);
				XMLParser.SaveXML(xdoc_levelData , level_XML_Name , true);
				xdoc_levelData = null;
				xdoc_levelData = XMLParser.ParseXML(level_XML_Name, XMLParser.FileLocation.PersistantResource, true);
			}

			// ===========================GAME DATA XML =====================

		if (XMLParser.fileExists(DATA_XML_Name, XMLParser.FileLocation.PersistantResource)) {
            #region Parsing Begins
            bool parsing = false;
            xdoc_gameData = XMLParser.ParseXML(DATA_XML_Name, XMLParser.FileLocation.PersistantResource, true);
			if(xdoc_gameData!=null)
            {
                parsing = true;
            }
            if (!parsing)
            {
                //incase parsing fails than the copy pappu xml and than parse
                
				xdoc_gameData = XMLParser.ParseXML("Xmls/Data_xml/GameData" , XMLParser.FileLocation.ApplicationResource , false);
				XMLParser.SaveXML(xdoc_gameData , DATA_XML_Name , true);
				xdoc_gameData = null;
                xdoc_gameData = XMLParser.ParseXML(DATA_XML_Name, XMLParser.FileLocation.PersistantResource, true);
                // Records the power counts of the freshly seeded game data as the defaults.
                GetDefaultPowerCount();

            }
            #endregion Parsing Ends
        }
		else
			{
				xdoc_gameData = XMLParser.ParseXML("Xmls/Data_xml/GameData" , XMLParser.FileLocation.ApplicationResource , false);
				XMLParser.SaveXML(xdoc_gameData , DATA_XML_Name , true);
				xdoc_gameData = null;
				xdoc_gameData = XMLParser.ParseXML(DATA_XML_Name, XMLParser.FileLocation.PersistantResource, true);
				// The missing-file branch also records default power counts, unlike the level data
				// branch.
				GetDefaultPowerCount();
			}


			// ===========================FACEBOOK DATA XML =====================
		if (XMLParser.fileExists(FbData_XML_Name , XMLParser.FileLocation.PersistantResource)) {
            #region Parsing Begins
            bool parsing = false;
             xdoc_fbData = XMLParser.ParseXML(FbData_XML_Name , XMLParser.FileLocation.PersistantResource , true);
			if(xdoc_fbData!=null)
            {
                parsing = true;
            }
          
            if (!parsing)
            {
                //incase parsing fails than the copy pappu xml and than parse

				xdoc_fbData = XMLParser.ParseXML("Xmls/Data_xml/FacebookData" , XMLParser.FileLocation.ApplicationResource , false);
				XMLParser.SaveXML(xdoc_fbData , FbData_XML_Name , true);
				xdoc_fbData = null;
                xdoc_fbData = XMLParser.ParseXML(FbData_XML_Name, XMLParser.FileLocation.PersistantResource, true);
            }
            #endregion Parsing Ends
        }
		else
			{
				xdoc_fbData = XMLParser.ParseXML("Xmls/Data_xml/FacebookData" , XMLParser.FileLocation.ApplicationResource , false);
				XMLParser.SaveXML(xdoc_fbData , FbData_XML_Name , true);
				xdoc_fbData = null;
				xdoc_fbData = XMLParser.ParseXML(FbData_XML_Name, XMLParser.FileLocation.PersistantResource, true);
			}
			//  ALL TIME TRANSACTION ()==============================

			if (XMLParser.fileExists(PurchaseDetails_XML_Name, XMLParser.FileLocation.PersistantResource)) {
                #region Parsing Begins
                bool parsing = false;
                xdoc_PurchaseDetails = XMLParser.ParseXML(PurchaseDetails_XML_Name, XMLParser.FileLocation.PersistantResource, true);
				if(xdoc_PurchaseDetails!=null)
                {
                    parsing = true;
                }
                    if (!parsing)
                {
                    //incase parsing fails than the copy pappu xml and than parse

					xdoc_PurchaseDetails = XMLParser.ParseXML("Xmls/InApp/PurchaseDetails" , XMLParser.FileLocation.ApplicationResource , false);
					XMLParser.SaveXML(xdoc_PurchaseDetails , PurchaseDetails_XML_Name , true);
					xdoc_PurchaseDetails = null;
                    xdoc_PurchaseDetails = XMLParser.ParseXML(PurchaseDetails_XML_Name, XMLParser.FileLocation.PersistantResource, true);
                }
                #endregion Parsing Ends
            }
			else
			{
				xdoc_PurchaseDetails = XMLParser.ParseXML("Xmls/InApp/PurchaseDetails" , XMLParser.FileLocation.ApplicationResource , false);
				XMLParser.SaveXML(xdoc_PurchaseDetails , PurchaseDetails_XML_Name , true);
				xdoc_PurchaseDetails = null;
				xdoc_PurchaseDetails = XMLParser.ParseXML(PurchaseDetails_XML_Name, XMLParser.FileLocation.PersistantResource, true);
			}

			//==========================ALL SEASON ACHIEVEMENTS==========                                   
			if (XMLParser.fileExists(Achivements_XML_Name, XMLParser.FileLocation.PersistantResource)) {
                #region Parsing Begins
                bool parsing = false;
                xdoc_Achivements = XMLParser.ParseXML(Achivements_XML_Name, XMLParser.FileLocation.PersistantResource, true);
				if(xdoc_Achivements!=null)
                {
                    parsing = true;
                }
                    if (!parsing)
                {
                    //incase parsing fails than the copy pappu xml and than parse

					xdoc_Achivements = XMLParser.ParseXML("Xmls/Data_xml/achievementsManager" , XMLParser.FileLocation.ApplicationResource , false);
					XMLParser.SaveXML(xdoc_Achivements , Achivements_XML_Name , true);
					xdoc_Achivements = null;
                    xdoc_Achivements = XMLParser.ParseXML(Achivements_XML_Name, XMLParser.FileLocation.PersistantResource, true);
                }
                #endregion Parsing Ends
            }
			else
			{
				xdoc_Achivements = XMLParser.ParseXML("Xmls/Data_xml/achievementsManager" , XMLParser.FileLocation.ApplicationResource , false);
				XMLParser.SaveXML(xdoc_Achivements , Achivements_XML_Name , true);
				xdoc_Achivements = null;
				xdoc_Achivements = XMLParser.ParseXML(Achivements_XML_Name, XMLParser.FileLocation.PersistantResource, true);
			}

		// ===========================SpecialModeLEVEL DATA XML =====================
		if (XMLParser.fileExists(SpecialMode_XML_Name, XMLParser.FileLocation.PersistantResource)) 
		{
            #region Parsing Begins
            bool parsing = false;
            xdoc_SpecialModeLevels = XMLParser.ParseXML(SpecialMode_XML_Name, XMLParser.FileLocation.PersistantResource, true);

			if(xdoc_SpecialModeLevels!=null)
            {
                parsing = true;
            }
				
            if (!parsing)
            {
                //incase parsing fails than the copy pappu xml and than parse
             	xdoc_SpecialModeLevels = XMLParser.ParseXML("Xmls/Data_xml/SpecialModeLevels" , XMLParser.FileLocation.ApplicationResource , false);
				XMLParser.SaveXML(xdoc_SpecialModeLevels , SpecialMode_XML_Name , true);
				xdoc_SpecialModeLevels = null;
                xdoc_SpecialModeLevels = XMLParser.ParseXML(SpecialMode_XML_Name, XMLParser.FileLocation.PersistantResource, true);
            }
            #endregion Parsing Ends
        } 
		else {
				xdoc_SpecialModeLevels = XMLParser.ParseXML("Xmls/Data_xml/SpecialModeLevels" , XMLParser.FileLocation.ApplicationResource , false);
				XMLParser.SaveXML(xdoc_SpecialModeLevels , SpecialMode_XML_Name , true);
				xdoc_SpecialModeLevels = null;
				xdoc_SpecialModeLevels = XMLParser.ParseXML(SpecialMode_XML_Name, XMLParser.FileLocation.PersistantResource, true);
			
			}

            // PurchaseRewardXml stays null until this delayed call runs, and GetInappPrise depends
            // on it for every SKU other than the test one.
            Invoke ("ReadPurchaseReward", 3.0f);
		// Star thresholds are parsed fresh from resources. CalculateRatings and Reset_Server_Score
		// only read them.
		xdoc_starData = XDocument.Parse (Resources.Load ("Xmls/Data_xml/StarDetails").ToString ());
		// Both initializers need all the documents loaded above. InitData may add missing Power
		// nodes before their counts are read.
		InitData();
		Init_GameData();
        // Called after Init_GameData, so coins and the unlocked level are already set in
        // GameController.
        InAppoffersManager.instance.CheckForUserType ();
        

        
		// Purchase upload is deferred by one second and only happens when Constants.AWSSync is
		// set.
		Invoke ("UploadPurchseDetails", 1.0f);
        

    }
    void UploadPurchseDetails()
    {
        if (Constants.AWSSync)
        {
            DataBaseManager.instance.CheckForPurcahseDetailsXml();
        }
    }
    /// <summary>
    /// Rebuilds plausible level progress after the level save was replaced. Example:
    /// lastPlayedLevel "5" gives reachedLevels 6. Level 1 gets 3 stars and a random score. Levels 2
    /// to 5 are appended with status 1, 2 or 3 stars and random scores. Level 6 is appended with a
    /// score and rating of 0 as the level to play next. LastUnlockedLevel becomes 6, and the
    /// episode becomes ceil(6/15) = 1.
    /// </summary>
    void manageLevelProgress()
    {	
		string PlayerPrefsLevel = PlayerPrefs.GetString("lastPlayedLevel", "1");
		int reachedLevels = 1;
		// If the text does not parse, TryParse outputs 0, so reachedLevels becomes 1. The loop
		// then adds nothing and only level 1 is updated.
		int.TryParse( PlayerPrefsLevel, out reachedLevels);
		reachedLevels += 1;
		XElement levelEntry =  getlevelNode(1);
		if(levelEntry!=null)
		{
			
			int rating = 0;
			levelEntry.Attribute("ratings").SetValue("3");
			// The integer form of Random.Range excludes its upper bound, so scores fall between
			// 25000 and 99999.
			rating = UnityEngine.Random.Range(25000, 100000);
			levelEntry.Attribute("score").SetValue(rating.ToString());
		}

		for(int i=2; i<=reachedLevels; i++)
		{
			int rating = 1;
			// Levels below 10 get 2 or 3 stars; later levels get 1 to 3 stars, since the upper
			// bound 4 is excluded.
			if(i < 10)
			{
				rating = UnityEngine.Random.Range(2, 4);
			}
			else
			{
				rating = UnityEngine.Random.Range(1, 4);;
			}
			int score = 0;
			score = UnityEngine.Random.Range(25000, 100000);

			// The highest rebuilt level is left unplayed, with a score and rating of 0, so it acts
			// as the current level.
			if(i == reachedLevels)
			{
				rating = 0;
				score = 0;
			}

			xdoc_levelData.Root.Add(
				new XElement("level", 
					new XAttribute("id",string.Empty+( i)+string.Empty), 
					new XAttribute("score","" + score),
					new XAttribute("ratings","" + rating),
					new XAttribute("status","1"),
					new XAttribute("complete_reward_value","1;2;3"),
					new XAttribute("fail_reward_value","0"),
					new XAttribute("complete_reward_given","1;2;3"),
					new XAttribute("fail_reward_given","0"),
					new XAttribute("retry","0"),
					new XAttribute("category",GameController.Current_GameCategory)
					));
		
		}

		XMLParser.SaveXML(xdoc_levelData, level_XML_Name, true);

		GameController.LastUnlockedLevel = reachedLevels;
		// The episode is the level divided by 15, rounded up: level 15 gives 1 and level 16 gives
		// 2.
		PlayerPrefs.SetInt("LastUnlockedEpisod",Mathf.CeilToInt( float.Parse(GameController.LastUnlockedLevel.ToString())/15));
		WebCallBack.instance.Set_StoreData("LastUnlockedEpisod", PlayerPrefs.GetInt("LastUnlockedEpisod").ToString());


    }
    public int Daysleft ()
	{
		return 0;
	}

	/// <summary>
	/// Invoked by Parse_DataFiles three seconds after startup. It fills the static price table that
	/// GetInappPrise reads.
	/// </summary>
	public void ReadPurchaseReward ()
	{
		PurchaseRewardXml =  InappLocalizeManager.instance.GetCountryXML ();
	}

	/// <summary>
	/// The test SKU returns a fixed 0.99 without a lookup. Any other SKU must match the sku
	/// attribute of a product in PurchaseRewardXml, or First() throws InvalidOperationException.
	/// The baseprice is parsed with the invariant culture, so "0.99" reads the same whatever the
	/// device's locale.
	/// </summary>
	public static float GetInappPrise(string product)
	{
		string skuattributename = "sku";

		if (product == "android.test.purchased")
			return 0.99f;

		XElement myItem = PurchaseRewardXml.Descendants ("product").Where((XElement rewards) => (string)rewards.Attribute (skuattributename) == product).First ();
		string priceinString =  myItem.Attribute ("baseprice").Value;

		float price = float.Parse (priceinString, CultureInfo.InvariantCulture);
		return price;
	}

    // =========================  init  ==============================
     void GetDefaultPowerCount ()
	{
		PlayerPrefs.SetInt("DefaultWrapCount",getPowerCount(1));
		PlayerPrefs.SetInt("DefaultSwapCount",getPowerCount(2));
		PlayerPrefs.SetInt("DefaultTriggerCount",getPowerCount(3));
		PlayerPrefs.SetInt("DefaultScissorCount",getPowerCount(4));
		PlayerPrefs.SetInt("DefaultDartCount",getPowerCount(5));
	}
     /// <summary>
     /// Keeps the level document in PlayerPrefs instead of a file. An empty string, which is also
     /// what an absent key returns, seeds it from the bundled resource and stores it at once.
     /// </summary>
     void ConnectlevelmanagerXml ()
	{
		string st = PlayerPrefs.GetString("LevelData");
		
		if (st == string.Empty || st == string.Empty) {
			xdoc_levelData = XDocument.Parse (Resources.Load ("Xmls/Data_xml/LevelData").ToString ());
			PlayerPrefs.SetString("LevelData",xdoc_levelData.ToString());	
		} else {
			xdoc_levelData = XDocument.Parse (st.ToString ());
		}
		st = string.Empty;
	}
	/// <summary>
	/// Serializes the whole document into one PlayerPrefs string and calls PlayerPrefs.Save to
	/// flush it to disk.
	/// </summary>
	public static void CommitLevelManagerXML ()
	{
		PlayerPrefs.SetString ("LevelData", xdoc_levelData.ToString ());
		PlayerPrefs.Save ();
	}
    
     /// <summary>
     /// Same PlayerPrefs pattern as the level document, under the key PurchaseDetails.
     /// </summary>
     void ConnectPurchaseDetailsXML ()
	{
		string st = PlayerPrefs.GetString("PurchaseDetails");
		
		if (st == string.Empty || st == string.Empty) {
			xdoc_PurchaseDetails = XDocument.Parse (Resources.Load ("Xmls/InApp/PurchaseDetails").ToString ());
			PlayerPrefs.SetString("PurchaseDetails",xdoc_PurchaseDetails.ToString());	
		} else {
			xdoc_PurchaseDetails = XDocument.Parse (st.ToString ());
		}
		st = string.Empty;
	}
	public static void CommitPurchaseDetailsXML ()
	{
		PlayerPrefs.SetString ("PurchaseDetails", xdoc_PurchaseDetails.ToString ());
		PlayerPrefs.Save ();
	}
	
     /// <summary>
     /// Same PlayerPrefs pattern, under the key AchivementDetails.
     /// </summary>
     void ConnectAchievementXML ()
	{
		string st = PlayerPrefs.GetString("AchivementDetails");
		
		if (st == string.Empty || st == string.Empty) {
			xdoc_Achivements = XDocument.Parse (Resources.Load ("Xmls/Data_xml/achievementsManager").ToString ());
			PlayerPrefs.SetString("AchivementDetails",xdoc_Achivements.ToString());	
		} else {
			xdoc_Achivements = XDocument.Parse (st.ToString ());
		}
		st = string.Empty;
	}
	public static void CommitAchievementXML ()
	{
		PlayerPrefs.SetString ("AchivementDetails", xdoc_Achivements.ToString ());
		PlayerPrefs.Save ();
	}
	

     /// <summary>
     /// When seeding, it also passes the new string to WebCallBack and records default power
     /// counts, just as the file-based path does for game data.
     /// </summary>
     void ConnectgamedataXml ()
	{
		string st = PlayerPrefs.GetString("GameData");
		
		if (st == string.Empty || st == string.Empty) {
			xdoc_gameData = XDocument.Parse (Resources.Load ("Xmls/Data_xml/GameData").ToString ());
			PlayerPrefs.SetString("GameData",xdoc_gameData.ToString());
			WebCallBack.instance.Set_StoreData ("GameData", PlayerPrefs.GetString ("GameData"));
			GetDefaultPowerCount();	
		} else {
			xdoc_gameData = XDocument.Parse (st.ToString ());
		}
		st = string.Empty;
	}
	/// <summary>
	/// After saving, it also passes the updated string to WebCallBack.
	/// </summary>
	public static void CommitGameDataXML ()
	{
		PlayerPrefs.SetString ("GameData", xdoc_gameData.ToString ());
		PlayerPrefs.Save ();
		WebCallBack.instance.Set_StoreData ("GameData", PlayerPrefs.GetString ("GameData"));
	}
    

     /// <summary>
     /// Same PlayerPrefs pattern, under the key FacebookData. A seeded copy is passed to
     /// WebCallBack.
     /// </summary>
     void ConnectfacebookdataXml ()
	{
		string st = PlayerPrefs.GetString("FacebookData");
		
		if (st == string.Empty || st == string.Empty) {
			xdoc_fbData = XDocument.Parse (Resources.Load ("Xmls/Data_xml/FacebookData").ToString ());
			PlayerPrefs.SetString("FacebookData",xdoc_fbData.ToString());
			WebCallBack.instance.Set_StoreData ("FacebookData", PlayerPrefs.GetString ("FacebookData"));
		} else {
			xdoc_fbData = XDocument.Parse (st.ToString ());
		}
		st = string.Empty;
	}
	public static void CommitfacebookDataXML ()
	{
		PlayerPrefs.SetString ("FacebookData", xdoc_fbData.ToString ());
		PlayerPrefs.Save ();
		WebCallBack.instance.Set_StoreData ("FacebookData", PlayerPrefs.GetString ("FacebookData"));
	}



	/// <summary>
	/// Appends one purchase record, saves the file and, when AWSSync is on, sends the same values
	/// to DataBaseManager. Example: three existing PurchasedProduct children give id 4. On level
	/// 20, the episode is ceil(20/15) = 2, and levelRetry is level 20's retry attribute, or 0 when
	/// no node exists for it.
	/// </summary>
	public void CreatePurchaseDetailsNode (string sku, string price, int CoinsBalance, int ReasonId = -1)
	{
		int LevelRetry = 0;

		if(getlevelNode(GameController.LastUnlockedLevel) != null)
		{
			var levelEntry =  getlevelNode(GameController.LastUnlockedLevel);
			LevelRetry = int.Parse( levelEntry.Attribute ("retry").Value);
		}

		int totalCount = 0;
		// The root element must be named Resources. Only its direct PurchasedProduct children are
		// counted, so the id follows the current record count.
		totalCount = xdoc_PurchaseDetails.Element ("Resources").Elements ("PurchasedProduct").Select (e => e).Count();
		totalCount = totalCount + 1;
		xdoc_PurchaseDetails.Root.Add(
			new XElement("PurchasedProduct", 
				new XAttribute("id", totalCount), 
				new XAttribute("sku", sku),
				new XAttribute("price", price),
				new XAttribute("date", System.DateTime.Now.ToShortDateString()),
				new XAttribute("levelNumber", GameController.LastUnlockedLevel),
				new XAttribute("balance", CoinsBalance),
				new XAttribute("reason", ReasonId),
				new XAttribute("fbLogin", FacebookHelper.instance.isUserLoggedIn()),
				new XAttribute("currentEpisode", Mathf.CeilToInt (float.Parse(GameController.LastUnlockedLevel.ToString ()) / 15)),
				new XAttribute("levelRetry", LevelRetry)));

		XMLParser.SaveXML(xdoc_PurchaseDetails , PurchaseDetails_XML_Name , true);

		if (Constants.AWSSync) 
		{
			// The login state goes to the database as 1 or 0 instead of the boolean text stored in
			// the XML, and the record id is passed last.
			DataBaseManager.instance.InsertPurchaseData(
				new DataBaseManager.purchasedetails_balloon_paradise(
					DataBaseManager.uniqueId, 
					sku, 
					price, 
					System.DateTime.Now.ToShortDateString(),
					GameController.LastUnlockedLevel,
					CoinsBalance,
					ReasonId,
					FacebookHelper.instance.isUserLoggedIn() ? 1 : 0,
					Mathf.CeilToInt (float.Parse(GameController.LastUnlockedLevel.ToString ()) / 15),
					LevelRetry,
					totalCount));
		}
	}

    
    
    
	/// <summary>
	/// Loads energy and power counts into GameController. Energy defaults to s_Energy.Full_Energy
	/// when no value is saved. Power nodes with ids 5 and 6 are created with count 3 and status 0
	/// when missing, and saved before their counts are read. This keeps getPowerCount(5) and
	/// getPowerCount(6) from meeting a missing node.
	/// </summary>
	public void InitData ()
	{
		 s_Energy.Energy=PlayerPrefs.GetInt("Energy", s_Energy.Full_Energy);

		GameController.WrapPowerCount =getPowerCount( 1);
		GameController.SwapPowerCount =getPowerCount(2);
		GameController.TriggerPowerCount =getPowerCount(3);
		GameController.ScissorPowerCount =getPowerCount(4);
		// The node checked here is the one with id 5, whatever the variable name says.
		// FirstOrDefault returns null when it is absent.
		XElement scissorNode = xdoc_gameData.Root.Elements ("Power").Where (e => e.Attribute ("id").Value == "5").FirstOrDefault();
		
		if (scissorNode == null) {
			scissorNode = new XElement ("Power");
			var scissorNode_id = new XAttribute ("id", "5");
			var scissorNode_count = new XAttribute ("count", "3");
			var scissorNode_status = new XAttribute ("status", "0");
			
			scissorNode.Add (scissorNode_id);
			scissorNode.Add (scissorNode_count);
			scissorNode.Add (scissorNode_status);
			xdoc_gameData.Root.Add (scissorNode);
			
			XMLParser.SaveXML (xdoc_gameData, DATA_XML_Name, true);
		}
		GameController.DartPowerCount =getPowerCount( 5);

		XElement plusNode = xdoc_gameData.Root.Elements ("Power").Where (e => e.Attribute ("id").Value == "6").FirstOrDefault();
		
		if (plusNode == null) {
			plusNode = new XElement ("Power");
			var plusNode_id = new XAttribute ("id", "6");
			var plusNode_count = new XAttribute ("count", "3");
			var plusNode_status = new XAttribute ("status", "0");
			
			plusNode.Add (plusNode_id);
			plusNode.Add (plusNode_count);
			plusNode.Add (plusNode_status);
			xdoc_gameData.Root.Add (plusNode);
			
			XMLParser.SaveXML (xdoc_gameData, DATA_XML_Name, true);
		}
		GameController.PlusPowerCount =getPowerCount( 6);
	}
	/// <summary>
	/// Sets coins from the Coin element's value. LastUnlockedLevel is the number of status-1 levels
	/// in the current category, a count rather than the highest id: ids 1 to 12 all at status 1
	/// give 12. When special mode is on and no special level is unlocked, level 1 is created
	/// unlocked.
	/// </summary>
	public void Init_GameData ()
	{
		

		GameController.Coins = int.Parse (GetGameDataField ("Coin"));
		GameController.LastUnlockedLevel = xdoc_levelData.Element ("Resources").Elements ("level").Where (e => e.Attribute ("category").Value == GameController.Current_GameCategory && int.Parse (e.Attribute ("status").Value) == 1).Count ();

        if(Constants.IsSpecialModeEnabled)
        {
		GameController.SpecialModeLastUnlockedLevel = xdoc_SpecialModeLevels.Element ("Resources").Elements ("level").Where (e => e.Attribute ("category").Value == DefaultSpecialModecategory && int.Parse (e.Attribute ("status").Value) == 1).Count ();

		if (GameController.SpecialModeLastUnlockedLevel <= 0) {
			Debug.LogError ("inide create node 1... ");
			CreateSpecialLevelNode (1, 1);
			GameController.SpecialModeLastUnlockedLevel = 1;
		}
        }
        
		// A one-time check guarded by a flag key. UpdateLevelIfCompelteAll sets the flag to 1, so
		// later launches skip it.
		if (PlayerPrefs.GetInt ("NewVersionWith" + 420 + "Levels", 0) == 0) 
		{
			UpdateLevelIfCompelteAll();
		}
		// TotalSpecialLevelCount is part of the key, so a different total gives a fresh key and
		// the special check runs again.
		if (PlayerPrefs.GetInt ("NewVersionWith" + Constants.TotalSpecialLevelCount + "Levels_special", 0) == 0) 
		{
			UpdateSpecialLevelIfCompelteAll();
		}
		UnlockTemporaryLevels ();

		// Runs only until CoinStatusInitiated is set. LaunchCountMain has not yet been raised for
		// this launch, so the <= 1 test holds on the first and second launches, and those get a
		// FreeCoinStatus of 15.
		if (PlayerPrefs.GetInt ("CoinStatusInitiated", 0) == 0) 
		{
            // this piece of code will run when we update to a version which carry a coin analytics
			PlayerPrefs.SetInt ("CoinStatusInitiated", 1);
			PlayerPrefs.SetInt ("LastVersionCoinStatus", GameController.Coins);
			PlayerPrefs.SetInt ("PurcahseedCoinStatus", 0);
			PlayerPrefs.SetInt ("SpentCoinStatus", 0);
			PlayerPrefs.SetInt ("FreeCoinStatus", 0);
			if (PlayerPrefs.GetInt ("LaunchCountMain", 0) <= 1) {
				PlayerPrefs.SetInt ("FreeCoinStatus", 15);
			}
		}

	}
	/// <summary>
	/// If the player had unlocked exactly the previous total (90 when unset) and the last of those
	/// levels has a positive score, the next level is created unlocked. Example: a previous total
	/// of 90, LastUnlockedLevel 90 and a score of 1200 on level 90 create level 91 and set
	/// LastUnlockedLevel to 91.
	/// </summary>
	private void UpdateLevelIfCompelteAll() 
	{
		if (GameController.LastUnlockedLevel == PlayerPrefs.GetInt ("TotalLevelBeforeUpdate", 90) 
            && PlayerPrefs.GetInt ("NewVersionWith" + 420 + "Levels", 0) == 0) {
			// this piece of code will run when a player started a new version and we have some new levels 
			var levelxml = getlevelNode (GameController.LastUnlockedLevel);
			if(levelxml != null && int.Parse (levelxml.Attribute ("score").Value)>0)
			{
				int levelnumber = PlayerPrefs.GetInt ("TotalLevelBeforeUpdate", 90);
				levelnumber += 1;
				CreateNode (levelnumber,1);
				GameController.LastUnlockedLevel = levelnumber;
			}

		}
        // Runs whether or not a level was added, so the next version compares against
        // Constants.TOTAL_LEVELS.
        PlayerPrefs.SetInt ("TotalLevelBeforeUpdate", Constants.TOTAL_LEVELS);

		PlayerPrefs.SetInt ("NewVersionWith" + 420 + "Levels", 1);
		WebCallBack.instance.Set_StoreData ("TotalLevelBeforeUpdate", PlayerPrefs.GetInt ("TotalLevelBeforeUpdate").ToString ());
		WebCallBack.instance.Set_StoreData ("NewVersionWith" + 420 + "Levels", PlayerPrefs.GetInt ("NewVersionWith" + 420 + "Levels").ToString ());
	}

	/// <summary>
	/// Special mode counterpart, with a default previous total of 15. LastUnlockedLevel only moves
	/// when CreateSpecialLevelNode returns a node, which it does not for an id above
	/// TotalSpecialLevelCount that has no node yet.
	/// </summary>
	private void UpdateSpecialLevelIfCompelteAll() 
	{
		if (Constants.IsSpecialModeEnabled && GameController.SpecialModeLastUnlockedLevel == PlayerPrefs.GetInt ("TotalLevelBeforeUpdate_special", 15) && PlayerPrefs.GetInt ("NewVersionWith" + Constants.TotalSpecialLevelCount + "Levels_special", 0) == 0) {
			// this piece of code will run when a player started a new version and we have some new levels 
			var levelxml = GetSpeciallevelNode (GameController.SpecialModeLastUnlockedLevel);
			if(levelxml != null && int.Parse (levelxml.Attribute ("score").Value)>0)
			{
				int levelnumber = PlayerPrefs.GetInt ("TotalLevelBeforeUpdate_special", 15);
				levelnumber += 1;
				if (CreateSpecialLevelNode (levelnumber,1,1) != null)
					GameController.SpecialModeLastUnlockedLevel = levelnumber;
			}

		}
		PlayerPrefs.SetInt ("TotalLevelBeforeUpdate_special",  int.Parse ( Constants.TotalSpecialLevelCount));

		PlayerPrefs.SetInt ("NewVersionWith" + Constants.TotalSpecialLevelCount + "Levels_special", 1);
		WebCallBack.instance.Set_StoreData ("TotalLevelBeforeUpdate_special", PlayerPrefs.GetInt ("TotalLevelBeforeUpdate_special").ToString ());
		WebCallBack.instance.Set_StoreData ("NewVersionWith" + 420 + "Levels_special", PlayerPrefs.GetInt ("NewVersionWith" + 420 + "Levels_special").ToString ());
	}


    private void UnlockTemporaryLevels()
    {
    }

	private void UnlockTemporarySpecialLevels()
	{
	}
    

	/// <summary>
	/// Reads the value attribute of the root's child named Field; for example, "Coin" reads the
	/// value of the Coin element. The element and its attribute must exist.
	/// </summary>
	public string GetGameDataField (string Field)
	{
		string widthStr = xdoc_gameData.Root.Element (Field).Attribute ("value").Value;
		return widthStr;
	}
	
	/// <summary>
	/// Matches the id across every category and returns the first match. The node must exist, since
	/// .Value is read from the result.
	/// </summary>
	public string getlevelDataField (int id, string field)
	{
		string value = xdoc_levelData.Descendants ("level").Where(x => int.Parse(x.Attribute("id").Value) == id).Attributes (field).FirstOrDefault ().Value;
		return value;
	}
	public string getSpecialModelevelDataField (int id, string field)
	{
		string value = xdoc_SpecialModeLevels.Descendants ("level").Where(x => int.Parse(x.Attribute("id").Value) == id).Attributes (field).FirstOrDefault ().Value;
		return value;
	}
	/// <summary>
	/// Writes the value and saves the whole game data file at once.
	/// </summary>
	public void setGameDataField (string Field, string value)
	{
		xdoc_gameData.Root.Element (Field).Attribute("value").SetValue(value);
		XMLParser.SaveXML (xdoc_gameData, DATA_XML_Name, true);
	}
	/// <summary>
	/// Updates the first Power node with the given id and saves the file. Each call is a separate
	/// save.
	/// </summary>
	public void setPowerStatus (int id, int status)
	{
		XElement node = xdoc_gameData.Descendants ("Power").Where(x => int.Parse(x.Attribute("id").Value) == id).FirstOrDefault();
		node.Attribute("status").SetValue(""+status);
		XMLParser.SaveXML (xdoc_gameData, DATA_XML_Name, true);
	}
	public void setPowerCount (int id, int count, int status)
	{
		XElement node = xdoc_gameData.Descendants ("Power").Where(x => int.Parse(x.Attribute("id").Value) == id).FirstOrDefault();
		node.Attribute("count").SetValue(""+count);
		node.Attribute("status").SetValue(""+status);
		XMLParser.SaveXML (xdoc_gameData, DATA_XML_Name, true);
	}
	/// <summary>
	/// Parses the count attribute of the first Power node with this id. That node must exist.
	/// </summary>
	public int getPowerCount (int id)
	{
		string count = xdoc_gameData.Descendants ("Power").Where(x => int.Parse(x.Attribute("id").Value) == id).Attributes ("count").FirstOrDefault ().Value;
		return int.Parse(count);
	}
	public int getPowerStatus (int id)
	{
		string count = xdoc_gameData.Descendants ("Power").Where(x => int.Parse(x.Attribute("id").Value) == id).Attributes ("status").FirstOrDefault ().Value;
		return int.Parse(count);
	}
	/// <summary>
	/// Unlike getlevelDataField, it also requires the current GameController category, and returns
	/// null when nothing matches.
	/// </summary>
	public XElement getlevelNode (int id)
	{
		XElement node = xdoc_levelData.Descendants ("level").Where (levelIndex => int.Parse (levelIndex.Attribute ("id").Value.ToString()) == id && levelIndex.Attribute ("category").Value == GameController.Current_GameCategory).FirstOrDefault ();

		if(node==null)
			return null;
		
		return node;
	}
	/// <summary>
	/// The specialModeNumber argument is overwritten as ceil(id/15). Ids 1 to 15 give mode 1 and
	/// the first category. Id 16 gives mode 2, which is beyond the one-entry array, so
	/// DefaultSpecialModecategory is used.
	/// </summary>
	public XElement GetSpeciallevelNode (int id,int specialModeNumber=1)
	{
		specialModeNumber = Mathf.CeilToInt (float.Parse (""+id) / 15);
		string GameCategory = DefaultSpecialModecategory;
		if(specialModeNumber <= SpecialMode1category.Length)
			GameCategory =	specialModeNumber ==1  ? SpecialMode1category[0] : SpecialMode1category[specialModeNumber-1];
		XElement node = xdoc_SpecialModeLevels.Descendants ("level").Where (levelIndex => int.Parse (levelIndex.Attribute ("id").Value.ToString()) == id && levelIndex.Attribute ("category").Value == GameCategory).FirstOrDefault ();

		if(node==null)
			return null;

		return node;
	}
	/// <summary>
	/// Finds the category as GetSpeciallevelNode does. It appends and saves a node only when id is
	/// at most TotalSpecialLevelCount. It then returns the first node with that id in any category,
	/// which may be an older node, or null when nothing was added and none existed.
	/// </summary>
	public XElement CreateSpecialLevelNode (int id, int status, int specialModeNumber = 1)
	{
		specialModeNumber = Mathf.CeilToInt (float.Parse (""+id) / 15);
		string GameCategory = DefaultSpecialModecategory;
		if(specialModeNumber <= SpecialMode1category.Length)
			GameCategory = specialModeNumber ==1  ? SpecialMode1category[0] : SpecialMode1category[specialModeNumber-1];

		if(id <= int.Parse(Constants.TotalSpecialLevelCount))
		{
			
		xdoc_SpecialModeLevels.Root.Add (new XElement ("level", 
			new XAttribute ("id", "" + (string.Empty + id + string.Empty)), 
			new XAttribute ("score", "" + "0"), 
			new XAttribute ("ratings", "" + "0"), 
			new XAttribute ("status", "" + status), 
			new XAttribute ("complete_reward_value", "" + "1;2;3"), 
			new XAttribute ("fail_reward_value", "" + "0"), 
			new XAttribute ("complete_reward_given", "" + "1;2;3"), 
			new XAttribute ("fail_reward_given", "" + "0"), 
			new XAttribute ("retry", "" + "0"),
			new XAttribute ("category",GameCategory)
			));
		XMLParser.SaveXML(xdoc_SpecialModeLevels, SpecialMode_XML_Name, true);
		
		
		}
		XElement node = xdoc_SpecialModeLevels.Descendants("level")
			.Where(levelIndex => int.Parse(levelIndex.Attribute("id").Value.ToString()) == id).FirstOrDefault ();
		return node;
	}

	/// <summary>
	/// Always appends a node in the current category and saves. It returns the first node with the
	/// id, which is an earlier node if that id already existed.
	/// </summary>
	public XElement CreateNode (int id, int status)
	{
		xdoc_levelData.Root.Add (new XElement ("level", 
			new XAttribute ("id", "" + (string.Empty + id + string.Empty)), 
			new XAttribute ("score", "" + "0"), 
			new XAttribute ("ratings", "" + "0"), 
			new XAttribute ("status", "" + status), 
			new XAttribute ("complete_reward_value", "" + "1;2;3"), 
			new XAttribute ("fail_reward_value", "" + "0"), 
			new XAttribute ("complete_reward_given", "" + "1;2;3"), 
			new XAttribute ("fail_reward_given", "" + "0"), 
			new XAttribute ("retry", "" + "0"),
            new XAttribute ("category",GameController.Current_GameCategory)
			));
		XMLParser.SaveXML(xdoc_levelData, level_XML_Name, true);
		
		
		XElement node = xdoc_levelData.Descendants("level")
			.Where(levelIndex => int.Parse(levelIndex.Attribute("id").Value.ToString()) == id).First ();
		return node;
	}

    /// <summary>
    /// Energy is kept only in memory during play and is written to PlayerPrefs on quit and when the
    /// app goes into the background.
    /// </summary>
    private void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("Energy", s_Energy.Energy);
		WebCallBack.instance.Set_StoreData ("Energy", PlayerPrefs.GetInt ("Energy").ToString ());
    }

    private void OnApplicationPause(bool pause)
    {
		// Only pausing stores energy; a resume, with pause false, changes nothing.
		if (pause)
        {
            PlayerPrefs.SetInt("Energy", s_Energy.Energy);
			WebCallBack.instance.Set_StoreData ("Energy", PlayerPrefs.GetInt ("Energy").ToString ());
        }
        
    }
	
	/// <summary>
	/// Appends one request record and saves the file at once. Duplicate records are not checked
	/// for.
	/// </summary>
	public void Insert_FBAppRequestNode (string meId, string fbId, string data, string timeStamp)
	{
		
		xdoc_fbData.Root.Add (new XElement ("FBReqData", 
		                                    new XAttribute ("MeId", meId), 
		                                    new XAttribute ("FbId", fbId), 
		                                    new XAttribute ("Data", data), 
		                                    new XAttribute ("TimeStamp", timeStamp)));
		XMLParser.SaveXML(xdoc_fbData, FbData_XML_Name, true);
		
	}
	
	/// <summary>
	/// Returns the stored timestamp of the first record matching all three fields, or 0 when none
	/// matches.
	/// </summary>
	public double Get_RequestTimeStamp (string meId, string fbId, string data)
	{
		double timeStamp =0;
		XElement node = xdoc_fbData.Descendants ("FBReqData").Where (fbIndex => ((fbIndex.Attribute ("MeId").Value.ToString ()) == meId) && ((fbIndex.Attribute ("FbId").Value) == fbId) && ((fbIndex.Attribute ("Data").Value) == data)).FirstOrDefault ();
		if(node!=null)
		{
			timeStamp = double.Parse(node.Attribute ("TimeStamp").Value);
		}
		return timeStamp;
	}
	
	/// <summary>
	/// Removes only the first matching record, and saves only when one was found.
	/// </summary>
	public void Remove_FBAppRequestNode (string meId, string fbId, string data)
	{
		var node = xdoc_fbData.Descendants("FBReqData").Where (fbIndex => ((fbIndex.Attribute("MeId").Value.ToString()) == meId) && ((fbIndex.Attribute("FbId").Value) ==fbId) && ((fbIndex.Attribute("Data").Value) ==data)).FirstOrDefault();
		if(node!=null)
		{
			node.Remove();
			XMLParser.SaveXML(xdoc_fbData, FbData_XML_Name, true);
		}
	}
	/// <summary>
	/// Removes level nodes from every category and sets the AllDataDeleted flag in PlayerPrefs.
	/// </summary>
	public void Delete_All_Level_Data()
	{
		xdoc_levelData.Descendants("level").Remove ();
		XMLParser.SaveXML(xdoc_levelData, level_XML_Name, true);
        PlayerPrefs.SetInt("AllDataDeleted", 1);
    }
	/// <summary>
	/// Adds a node only when no level with that id exists in any category, with its rating taken
	/// from CalculateRatings. It does not save; it sets isFBSyncDataChanges so
	/// FBLevelUpdateSucessfully writes the file later.
	/// </summary>
	public void Insert_Level_Data (int id, int score, int status)
	{
		XElement node = xdoc_levelData.Descendants ("level").Where (levelIndex => int.Parse (levelIndex.Attribute ("id").Value.ToString ()) == id).FirstOrDefault ();
		
		if (node == null) {
			int ratings = CalculateRatings (id, score);
			xdoc_levelData.Root.Add (new XElement ("level", 
				new XAttribute ("id", "" + (string.Empty + id + string.Empty)), 
				new XAttribute ("score", "" + score), 
				new XAttribute ("ratings", "" + ratings), 
				new XAttribute ("status", "" + status), 
				new XAttribute ("complete_reward_value", "" + "1;2;3"), 
				new XAttribute ("fail_reward_value", "" + "0"), 
				new XAttribute ("complete_reward_given", "" + "1;2;3"), 
				new XAttribute ("fail_reward_given", "" + "0"), 
				new XAttribute ("retry", "" + "0"),
				new XAttribute ("category",GameController.Current_GameCategory)));
			isFBSyncDataChanges = true;
		}
	}
	/// <summary>
	/// The category comes from the SpecialModeNumber argument, not from the id, and the rating is
	/// fixed at 1. Nothing is saved and the dirty flag is left alone.
	/// </summary>
	public void Insert_SpecialModeLevel_Data (int id, int score, int status, int SpecialModeNumber=1)
	{
		string GameCategory = SpecialModeNumber ==1  ? SpecialMode1category[0] : SpecialMode1category[SpecialModeNumber-1];
		XElement node = xdoc_SpecialModeLevels.Descendants ("level").Where (levelIndex => int.Parse (levelIndex.Attribute ("id").Value.ToString ()) == id).FirstOrDefault ();
		
		if (node == null) {
			
			xdoc_SpecialModeLevels.Root.Add (new XElement ("level", 
				new XAttribute ("id", "" + (string.Empty + id + string.Empty)), 
				new XAttribute ("score", "" + score), 
				new XAttribute ("ratings", 1), 
				new XAttribute ("status", "" + status), 
				new XAttribute ("complete_reward_value", "" + "1;2;3"), 
				new XAttribute ("fail_reward_value", "" + "0"), 
				new XAttribute ("complete_reward_given", "" + "1;2;3"), 
				new XAttribute ("fail_reward_given", "" + "0"), 
				new XAttribute ("retry", "" + "0"),
				new XAttribute ("category",GameCategory)));
		}
	}
	
	/// <summary>
	/// Star data text is "a,b,c". The result is a random integer from b up to 1.5 × c, with the
	/// upper bound excluded. Example: "1000,2000,4000" gives Range(2000, 6000), that is 2000 to
	/// 5999. Without a star entry it returns 0.
	/// </summary>
	public int Reset_Server_Score (int levelNo)
	{
		int scoreComputaion = 0;
		XElement NodeStarDetails;
		NodeStarDetails = xdoc_starData.Descendants ("Level")
			.Where (levelIndex => int.Parse (levelIndex.Attribute ("id").Value.ToString ()) == levelNo).FirstOrDefault ();
		if (NodeStarDetails != null) {
			string[] LevelScore = NodeStarDetails.Value.Split (',');
			int firstScore = int.Parse (LevelScore [1]);
			int lastScore = (int)(int.Parse (LevelScore [2]) * 1.5f);
			scoreComputaion = UnityEngine.Random.Range(firstScore,lastScore);
		}
		return scoreComputaion;
	}
	// inform system FB data sucessfully updated
	public void FBLevelUpdateSucessfully ()
	{
        if (isFBSyncDataChanges)
        {
			isFBSyncDataChanges=false;

			XMLParser.SaveXML(xdoc_levelData, level_XML_Name, true);

		}
	}
	

	/// <summary>
	/// Only a positive score changes anything. The best score is kept, the status is overwritten,
	/// and the rating only goes up. With thresholds 1000,2000,4000 and a stored 3000 with 2 stars:
	/// 4500 stores 4500 with 3 stars, while 1500 keeps 3000 and 2 stars. A missing id is inserted
	/// through Insert_Level_Data.
	/// </summary>
	public void Update_Level_Data (int id, int score, int status)
	{
		XElement node = xdoc_levelData.Descendants ("level").Where (levelIndex => int.Parse (levelIndex.Attribute ("id").Value.ToString ()) == id).FirstOrDefault ();
		if (node != null) {
			if (score > 0) {
				int previousScore = int.Parse (node.Attribute ("score").Value);
				int previousRatings = int.Parse (node.Attribute ("ratings").Value);
				if(score > previousScore)
				{
					node.Attribute ("score").Value = score.ToString ();
				}

				node.Attribute ("status").Value = "" + status;
				int ratings = CalculateRatings (id, score);
				if (ratings > previousRatings) {
					node.Attribute ("ratings").Value="" + ratings;
				}
				isFBSyncDataChanges = true;
			}
		} else {
			Insert_Level_Data (id, score, status);
		}
	}
	/// <summary>
	/// Same keep-the-best rules as Update_Level_Data, but using the main star table for ratings. It
	/// neither saves nor sets isFBSyncDataChanges.
	/// </summary>
	public void Update_SpecialModeLevel_Data (int id, int score, int status)
	{
		XElement node = xdoc_SpecialModeLevels.Descendants ("level").Where (levelIndex => int.Parse (levelIndex.Attribute ("id").Value.ToString ()) == id).FirstOrDefault ();
		if (node != null) {
			if (score > 0) {
				int previousScore = int.Parse (node.Attribute ("score").Value);
				int previousRatings = int.Parse (node.Attribute ("ratings").Value);
				if(score > previousScore)
				{
					node.Attribute ("score").Value = score.ToString ();
				}
				
				node.Attribute ("status").Value = "" + status;
				int ratings = CalculateRatings (id, score);
				if (ratings > previousRatings) {
					node.Attribute ("ratings").Value="" + ratings;
				}
			}
		} else {
			Insert_SpecialModeLevel_Data (id, score, status);
		}
	}
	/// <summary>
	/// A score of 0 or less gives 0, and any positive score gives at least 1. With thresholds
	/// "1000,2000,4000", 4001 and above gives 3 and 2001 to 4000 gives 2. The comparisons are
	/// strict, so exactly 2000 gives 1. Without a star entry a positive score gives 1.
	/// </summary>
	public int CalculateRatings (int levelNo, int score)
	{
		int ratings = 0;
		if (score > 0) {
			ratings = 1;
			XElement NodeStarDetails;
			NodeStarDetails = xdoc_starData.Descendants ("Level")
				.Where (levelIndex => int.Parse (levelIndex.Attribute ("id").Value.ToString ()) == levelNo).FirstOrDefault ();
			if (NodeStarDetails != null) {
				string[] LevelScore = NodeStarDetails.Value.Split (',');
                if(score > int.Parse(LevelScore[2]))
                {
                    ratings = 3;
                }
                else if (score > int.Parse(LevelScore[1]))
                {
                    ratings = 2;
                }
                else if (score > int.Parse(LevelScore[0]))
                {
                    ratings = 1;
                }
			}
		}
		return ratings;
	}
	
	/// <summary>
	/// Resets powers 4, 2, 1, 5 and 6 to status 0, then enables them by LastUnlockedLevel; power 3
	/// is not touched. For example, level 20 enables 4 and 2. Each setPowerStatus call saves the
	/// file, so one call can mean up to ten saves.
	/// </summary>
	public void Update_Power_Status ()
	{
		setPowerStatus (4, 0);
		setPowerStatus (2, 0);
		setPowerStatus (1, 0);
		setPowerStatus (5, 0);
		setPowerStatus (6, 0);
		if(GameController.LastUnlockedLevel>7)
		{
			setPowerStatus (4, 1);
		}
		if(GameController.LastUnlockedLevel>362)
		{
			setPowerStatus (5, 1);
		}
		if(GameController.LastUnlockedLevel>13)
		{
			setPowerStatus (2, 1);
		}
		if(GameController.LastUnlockedLevel>24)
		{
			setPowerStatus (1, 1);
		}
		if(GameController.LastUnlockedLevel>406)
		{
			setPowerStatus (6, 1);
		}
	}
	
	/// <summary>
	/// Gets the id of the leaderboard stored inside resources
	/// </summary>
	/// <param name='LeaderboardId'>
	/// Leaderboard identifier.
	/// </param>
	public static string GetLeaderboard_MarketPlaceId (int LeaderboardId)
	{
		
		// Loads and parses the leaderBoardManager resource on every call. First() throws when no
		// leaderboard has the requested id.
		string returnvalue= string.Empty;
		string IDS="idgoogle";
		IDS="idgoogle";
		XDocument xdocLeaderboard = XDocument.Parse (Resources.Load ("Xmls/Data_xml/leaderBoardManager").ToString ());		
		returnvalue= xdocLeaderboard.Descendants ("leaderboard").Where (levelIndex => int.Parse (levelIndex.Attribute ("id").Value.ToString ()) == LeaderboardId).First().Attribute(IDS).Value;
		xdocLeaderboard = null;       
		return returnvalue;
	}
	
	
	
	/// <summary>
	/// Gets the leaderboard ID which is stored inside resources.
	/// </summary>
	/// <returns>
	/// The leader board.
	/// </returns>
	/// <param name='MarketPlaceID'>
	/// Market place ID.
	/// </param>
	public static  int GetLeaderBoard (string MarketPlaceID)
	{
		
		string returnvalue= string.Empty;
		string IDS="idgoogle";
		IDS="idgoogle";
		// Reverse lookup on the same attribute. First() throws when no leaderboard matches.
		XDocument xdocLeaderboard = XDocument.Parse (Resources.Load ("Xmls/Data_xml/leaderBoardManager").ToString ());		
		returnvalue = xdocLeaderboard.Descendants ("leaderboard").Where (levelIndex => levelIndex.Attribute(IDS).Value.ToString ()==MarketPlaceID).First().Attribute("id").Value;
		
		int returningValue=0;
		if(returnvalue != null){
			returningValue=int.Parse(returnvalue);
		}
		
		xdocLeaderboard = null;    
		return returningValue;		
	}
	
	
	
	
	
	/// <summary>
	/// Builds a new list on each call from achievements with ids above 0. The status value is
	/// passed to the constructor twice, in its second and sixth arguments.
	/// </summary>
	public List<Achievements_Class> GetAchievement_List ()
	{
		List<Achievements_Class> _AchievementList = new List<Achievements_Class> ();

		string IDS="idgoogle";
		IDS="idgoogle";
		IEnumerable<XElement> result = xdoc_Achivements.Descendants ("achievement").Where (levelIndex => int.Parse (levelIndex.Attribute ("id").Value.ToString ()) > 0);		
		foreach (XElement element in result) {
			int Id, status, totalcount, limitcount;
			string _MarketPlaceId = element.Attribute (IDS).Value;
			Id = int.Parse (element.Attribute ("id").Value);
			status = int.Parse (element.Attribute ("status").Value);
			totalcount = int.Parse (element.Attribute ("totalcount").Value);
			limitcount = int.Parse (element.Attribute ("limitcount").Value);
			_AchievementList.Add (new Achievements_Class (Id, status, totalcount, limitcount, _MarketPlaceId, status, false));
		}
		
		return _AchievementList;
		
	}
	
	/// <summary>
	/// Sets the status to "1" and saves. An unknown id changes nothing and saves nothing.
	/// </summary>
	public void	Update_Achievements_Status(int Achievements_Id)
	{
		{
			XElement Achievements_node = xdoc_Achivements.Descendants ("achievement").Where (levelIndex => int.Parse (levelIndex.Attribute ("id").Value.ToString ()) == Achievements_Id).FirstOrDefault ();
			if (Achievements_node != null) {
				Achievements_node.Attribute ("status").Value = "1";
				XMLParser.SaveXML(xdoc_Achivements, Achivements_XML_Name, true);
			}
		}
		
	}
	
	/// <summary>
	/// Overwrites both status and totalcount with the given values, without comparing them with the
	/// stored ones, and saves. An unknown id is ignored.
	/// </summary>
	public void	Update_Achievements_TotalCount(int Achievements_Id, int status, int totalCount)
	{
		XElement Achievements_node = xdoc_Achivements.Descendants ("achievement").Where (levelIndex => int.Parse (levelIndex.Attribute ("id").Value.ToString ()) == Achievements_Id).FirstOrDefault ();
		if (Achievements_node != null) {
			Achievements_node.Attribute ("status").Value = status.ToString();
			Achievements_node.Attribute ("totalcount").Value = totalCount.ToString();
			XMLParser.SaveXML(xdoc_Achivements, Achivements_XML_Name, true);
		}
	}
	
}
