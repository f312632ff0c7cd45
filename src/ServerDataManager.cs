/*
 * Keeps a per-user XML record of last unlocked level, best score per level, and power and coin
 * counts in a persistent file. It copies that record into FacebookHelper's friend lists and
 * exchanges level and coin data with a remote server through form posts. Awake makes the first
 * instance the shared one and loads the XML once. Later reads and writes all go through the static
 * xdoc_ServerDeatilsData, and most methods that change it save through CommitServerData. Network
 * calls run as coroutines on this MonoBehaviour and are skipped when GameEditor.withCreator is
 * set. Two fetch paths race the request against a ten-second timer that reports failure if it ends
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using System.Linq;
using System;

/// <summary>
/// Meant to exist once: init creates it under GameController's parent, and Awake destroys any later
/// copy.
/// </summary>
public class ServerDataManager : MonoBehaviour {

	public const bool isServerAvaiable = true;

	public const bool isAlternateLevels = true;

	/// <summary>
	/// Shared by both GetLevelData overloads and their timeout timer. It is replaced only when a
	/// non-null handler is passed, so a call without one reuses the last stored handler.
	/// </summary>
	private Action<List<StoreUserData>> FriendLastUnlockLevelCallBack;

	public const string ServerUrl = "https://securegames.lannolin.net/serverdata/balloonparadise/";

	// Class instance
	public static ServerDataManager instance;


	/// <summary>
	/// Deatails For ServerUsers Xmldata
	/// </summary>
	public static XDocument xdoc_ServerDeatilsData = null;
	/// <summary>
	/// Name of the working copy in persistent storage. Parse_DataFiles creates it from the bundled
	/// template when it does not exist yet.
	/// </summary>
	public string ServerDeatil_XML_Name = "ServerDeatils.dat";

	/// <summary>
	/// Raised with true after UpdateUserCurrentlyResult merges a server reply. It is raised with
	/// false on a request error, a logged-out state or the ten-second timeout.
	/// </summary>
	public static event Action<bool> OnChangeServerDatails;

	public List<int> lstFetchedLevelNo = new List<int> ();

	/// <summary>
	/// Set to true once UpdateUserCurrentlyResult has finished merging a server reply.
	/// </summary>
	static bool isAllDataFetch = false;



	// we initialize our shared instance
	void Awake () {
		// Only the first instance claims the static slot and loads the XML, so the document is
		// parsed once per session.
		if (instance == null) {
			instance = this;
		
			Parse_DataFiles ();
		} else {
			//if an instance already exists we destroy the GameObject
			Destroy (gameObject);
		}
	}


	/// <summary>
	/// Awake runs while the component is being added, so instance is set and the XML loaded before
	/// init returns. GameController.instance must already exist, because its parent becomes this
	/// object's parent.
	/// </summary>
	public static void init() {
		GameObject go = new GameObject("Server_DataManager",
			new System.Type[] {typeof(ServerDataManager)});
		go.transform.parent = GameController.instance.transform.parent;
	}


	void Parse_DataFiles()
	{
		// Reads the saved copy when one exists, so earlier progress is kept across launches.
		if (XMLParser.fileExists (ServerDeatil_XML_Name, XMLParser.FileLocation.PersistantResource)) {
			xdoc_ServerDeatilsData = XMLParser.ParseXML (ServerDeatil_XML_Name, XMLParser.FileLocation.PersistantResource,
				true);
		} else {
			// First run: the bundled template is saved to persistent storage and then parsed again
			// from there. This keeps the in-memory document matched to the file that later commits
			// overwrite.
			xdoc_ServerDeatilsData = XMLParser.ParseXML ("Xmls/Data_xml/ServerDeatils", XMLParser.FileLocation.ApplicationResource,
				false);
			XMLParser.SaveXML(xdoc_ServerDeatilsData,ServerDeatil_XML_Name,true);
			xdoc_ServerDeatilsData = null;
			xdoc_ServerDeatilsData = XMLParser.ParseXML (ServerDeatil_XML_Name, XMLParser.FileLocation.PersistantResource,
				true);
		}
	}

	/// <summary>
	/// Writes the whole document back to the persistent file, replacing the previous contents.
	/// Nothing happens when no document is loaded.
	/// </summary>
	void CommitServerData()
	{
		if (xdoc_ServerDeatilsData != null) {
			XMLParser.SaveXML(xdoc_ServerDeatilsData,ServerDeatil_XML_Name,true);
		}
	}



	/// <summary>
	/// True only for local-network or carrier reachability; NotReachable returns false.
	/// </summary>
	public bool isInternetAvailable()
	{
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Loads the current player's record into FacebookHelper's lists. Check_ServerUserId runs first
	/// so a record exists to be found, even if it was just created with level 1 and no scores.
	/// </summary>
	public void GetUserDataFromLocal()
	{
		string userId = PlayerPrefs.GetString ("ServerUserId", "1111111");

		Check_ServerUserId (userId);

		XElement UserDetail_xml = xdoc_ServerDeatilsData.Descendants ("UserDeatils").Where (UserDetail => UserDetail.Attribute ("userId").Value.ToString () == userId)
			.FirstOrDefault ();
		
		if (UserDetail_xml != null) {
			// The player is added to lstServerFriendData when missing, and the search is repeated
			// so index points at the new entry.
			int index = FacebookHelper.instance.lstServerFriendData.FindIndex (f => f.id == userId);
			if (index < 0) {
				FacebookHelper.instance.lstServerFriendData.Add (new FacebookHelper.ServerFriendsData (UserDetail_xml.Attribute ("userId").Value,
					UserDetail_xml.Attribute ("userName").Value));
				index = FacebookHelper.instance.lstServerFriendData.FindIndex (f => f.id == userId);
			}
			int lastunlockLevel = int.Parse (UserDetail_xml.Attribute ("userLastLevel").Value);
			// A stored level above Constants.TOTAL_LEVELS is shown as TOTAL_LEVELS; the XML itself
			// is left unchanged.
			if (lastunlockLevel > Constants.TOTAL_LEVELS) {
				lastunlockLevel = Constants.TOTAL_LEVELS;
			}
			FacebookHelper.instance.lstServerFriendData [index].LastUnlockLevel = lastunlockLevel;

			var userLevelData_xml = UserDetail_xml.Descendants ("Level");
			foreach (XElement Node1 in userLevelData_xml) {
			 
				// Entries are matched by both id and level number. A match takes the XML score as
				// it is; a new entry also records the player's friend slot index.
				int index2 = FacebookHelper.instance.lstPlayingFriendLevelData.FindIndex (f => f.id == userId 
					&& f.level == int.Parse(Node1.Attribute("LevelNo").Value));
				if (index2 > -1) {
					FacebookHelper.instance.lstPlayingFriendLevelData[index2].score = int.Parse(Node1.Attribute("Score").Value);
				} else {
					FacebookHelper.instance.lstPlayingFriendLevelData.Add (new FacebookHelper.PlayingFriendsLevelData (userId, index,
						int.Parse(Node1.Attribute("LevelNo").Value), int.Parse (Node1.Attribute ("Score").Value)));

				}
			}

		}


	}

	/// <summary>
	/// Same copy as GetUserDataFromLocal, applied to each id in FriendId. Ids with no UserDeatils
	/// record are skipped, and no records are created for them.
	/// </summary>
	public void GetUserFriendDataFromLocal(List<string> FriendId)
	{
		XElement data_xml = null;
		for(int i=0;i< FriendId.Count;i++)
		{
			data_xml = xdoc_ServerDeatilsData.Descendants ("UserDeatils").Where (UserDetail => UserDetail.Attribute ("userId").Value.ToString () == FriendId[i])
				.FirstOrDefault ();

			if (data_xml != null) {
				int index = FacebookHelper.instance.lstServerFriendData.FindIndex (f => f.id == FriendId [i]);
				if (index < 0) {
					FacebookHelper.instance.lstServerFriendData.Add (new FacebookHelper.ServerFriendsData (data_xml.Attribute ("userId").Value,
						data_xml.Attribute ("userName").Value));
					index = FacebookHelper.instance.lstServerFriendData.FindIndex (f => f.id == FriendId [i]);
				}
				int lastunlockLevel = int.Parse (data_xml.Attribute ("userLastLevel").Value);
				if (lastunlockLevel > Constants.TOTAL_LEVELS) {
					lastunlockLevel = Constants.TOTAL_LEVELS;
				}
				FacebookHelper.instance.lstServerFriendData [index].LastUnlockLevel = lastunlockLevel;

				var userLevelData_xml = data_xml.Descendants ("Level");
				foreach (XElement Node1 in userLevelData_xml) {

					int index2 = FacebookHelper.instance.lstPlayingFriendLevelData.FindIndex (f => f.id == FriendId [i]
					                 && f.level == int.Parse (Node1.Attribute ("LevelNo").Value));
					if (index2 > -1) {
						FacebookHelper.instance.lstPlayingFriendLevelData [index2].score = int.Parse (Node1.Attribute ("Score").Value);
					} else {
						FacebookHelper.instance.lstPlayingFriendLevelData.Add (new FacebookHelper.PlayingFriendsLevelData (FriendId [i], index,
							int.Parse (Node1.Attribute ("LevelNo").Value), int.Parse (Node1.Attribute ("Score").Value)));

					}
				}
			}
		}
	}
		
	/// <summary>
	/// Order matters here. Records are created only for level 1, the stored unlock level is raised
	/// from GameController.LastUnlockedLevel, and the score is saved. After that the in-memory
	/// lists are refreshed, and the score is uploaded only when online.
	/// </summary>
	public void SetUserLevelDataToXML(int levelNo,int score)
	{
		string UserId = PlayerPrefs.GetString ("ServerUserId", "1111111");

		// For any other level the UserDeatils record must already exist, or the two updates below
		// find nothing and change nothing.
		if (levelNo == 1) {
			Check_ServerUserId (UserId);
		}
		Update_LastUnlockLevel (UserId, GameController.LastUnlockedLevel);
		Check_ServerUserLevel (UserId, levelNo, score);

		int index = FacebookHelper.instance.lstServerFriendData.FindIndex (f => f.id == UserId);
		if (index >= 0)
		{
			// Reads the value back through Fetch_LastUnlockLevel, so the in-memory entry gets the
			// stored level clamped to TOTAL_LEVELS.
			FacebookHelper.instance.lstServerFriendData [index].LastUnlockLevel = Fetch_LastUnlockLevel (UserId);
		}

		int index2 = FacebookHelper.instance.lstPlayingFriendLevelData.FindIndex (f => f.id == UserId && f.level == levelNo);
		if (index2 > -1) {
			// Keeps the higher score. For example, a stored 300 stays when 250 is reported and
			// becomes 420 when 420 is reported.
			if (score > FacebookHelper.instance.lstPlayingFriendLevelData [index2].score) {
				FacebookHelper.instance.lstPlayingFriendLevelData [index2].score = score;
			}
		} else {
			FacebookHelper.instance.lstPlayingFriendLevelData.Add (new FacebookHelper.PlayingFriendsLevelData (UserId, index,
				levelNo, score));

		}
		if (isInternetAvailable ()) {
			// Uploads only when the id is not the default "1111111" that PlayerPrefs returns, and
			// is longer than five characters.
			if (UserId != "1111111" && UserId.Length > 5) {
				UpdateLevelData(UserId, levelNo, score);
			}
		}
	}

	/// <summary>
	/// Makes sure both a UserDeatils record and a PowerDeatils record exist for userId. The name
	/// becomes "Me" for the default id or when no name is given, so Check_ServerUserId("12345678")
	/// stores "Me". A new UserDeatils starts at userLastLevel 1 and new power counts start at 0.
	/// The file is saved once if either record was added, and nothing happens when no document is
	/// loaded.
	/// </summary>
	public void Check_ServerUserId(string userId,string userName=null)
	{
		if (userId == "1111111" || userName == null) {
			userName = "Me";
		} 
		if (xdoc_ServerDeatilsData != null) {
			bool isChanged = false;
			XElement UserDetail_xml = xdoc_ServerDeatilsData.Descendants ("UserDeatils").Where (UserDetail => UserDetail.Attribute ("userId").Value.ToString () == userId)
				.FirstOrDefault ();
			if (UserDetail_xml == null) {
				isChanged = true;
				xdoc_ServerDeatilsData.Root.Add (new XElement ("UserDeatils",
					new XAttribute ("userId", userId),
					new XAttribute ("userName", userName),
					new XAttribute ("userLastLevel", "1")
				)); 
			}
			UserDetail_xml = null;
			UserDetail_xml = xdoc_ServerDeatilsData.Descendants ("PowerDeatils").Where (UserDetail => UserDetail.Attribute ("userId").Value.ToString () == userId)
				.FirstOrDefault ();

			if (UserDetail_xml == null) {
				isChanged = true;
				xdoc_ServerDeatilsData.Root.Add (new XElement ("PowerDeatils",
					new XAttribute ("userId", userId),
					new XAttribute ("Coin", 0),
					new XAttribute ("ScissorPower", 0),
					new XAttribute ("TriggerPower", 0),
					new XAttribute ("SwapPower", 0),
					new XAttribute ("WrapPower", 0)
				)); 
			}

			if (isChanged) {
				CommitServerData ();
			}
		}
	}

	/// <summary>
	/// PowerName must be one of the PowerDeatils attribute names listed below. The count is 0 when
	/// the player has no PowerDeatils record. A name that is not on the record makes Attribute
	/// return null, and reading Value then throws.
	/// </summary>
	public int Get_Power_Count(string PowerName)
	{
		string userId = PlayerPrefs.GetString ("ServerUserId", "1111111");

		XElement UserDetail_xml = xdoc_ServerDeatilsData.Descendants ("PowerDeatils").Where (UserDetail => UserDetail.Attribute ("userId").Value.ToString () == userId)
			.FirstOrDefault ();

		int Count = 0;
		if (UserDetail_xml != null) {
			//Coin,ScissorPower,TriggerPower,SwapPower,WrapPower
			Count = int.Parse(UserDetail_xml.Attribute (PowerName).Value);
		}
		return Count;	
	}

	/// <summary>
	/// Updates the attribute in memory only. The value reaches the file the next time another
	/// method calls CommitServerData.
	/// </summary>
	public void Set_Power_Count(string PowerName, int PowerCount, bool isCalledServer = false)
	{
		string userId = PlayerPrefs.GetString ("ServerUserId", "1111111");

		XElement UserDetail_xml = xdoc_ServerDeatilsData.Descendants ("PowerDeatils").Where (UserDetail => UserDetail.Attribute ("userId").Value.ToString () == userId)
			.FirstOrDefault ();
		if (UserDetail_xml != null) {
			//Coin,ScissorPower,TriggerPower,SwapPower,WrapPower

			UserDetail_xml.Attribute (PowerName).SetValue (PowerCount);


		}	
	}

	/// <summary>
	/// Rewrites the records stored under the default id "1111111" in place, giving them the new id
	/// and name. Scores and power counts recorded before login then belong to userId. The file is
	/// saved only if at least one record was found.
	/// </summary>
	public void Update_ServerUserId(string userId,string userName)
	{
		bool isChanged = false;

		XElement UserDetail_xml = xdoc_ServerDeatilsData.Descendants ("UserDeatils").Where (UserDetail => UserDetail.Attribute ("userId").Value.ToString () == "1111111")
			.FirstOrDefault ();
		if (UserDetail_xml != null) {
			isChanged = true;
			UserDetail_xml.Attribute ("userId").Value = userId;
			UserDetail_xml.Attribute ("userName").Value = userName;
		}

		UserDetail_xml = null;
		UserDetail_xml = xdoc_ServerDeatilsData.Descendants ("PowerDeatils").Where (UserDetail => UserDetail.Attribute ("userId").Value.ToString () == "1111111")
			.FirstOrDefault ();
		if (UserDetail_xml != null) {
			isChanged = true;
			UserDetail_xml.Attribute ("userId").Value = userId;
		}

		if (isChanged) {
			CommitServerData ();
		}
	}

	/// <summary>
	/// Records a level score for userId, keeping the best one. Scores of zero or less are ignored,
	/// and so are users with no record. LevelNo is compared as text, so Level 7 matches LevelNo
	/// "7".
	/// </summary>
	public void Check_ServerUserLevel(string userId,int Level,int Score)
	{
		bool isChanged = false;
		XElement UserDetail_xml = xdoc_ServerDeatilsData.Descendants ("UserDeatils").Where (UserDetail => UserDetail.Attribute ("userId").Value.ToString () == userId)
			.FirstOrDefault ();
		if (UserDetail_xml != null && Score>0) {
			
			XElement userLevelData_xml = UserDetail_xml.Descendants ("Level").Where (UserLevel => UserLevel.Attribute ("LevelNo").Value == Level.ToString ())
				.FirstOrDefault ();
				
			if (userLevelData_xml != null) {
				int OldScore = int.Parse (userLevelData_xml.Attribute ("Score").Value);
				if (Score > OldScore) {
					isChanged = true;
					userLevelData_xml.Attribute ("Score").Value = Score.ToString ();
				}
			} else {
				isChanged = true;
				UserDetail_xml.Add (new XElement ("Level",
					new XAttribute ("LevelNo", Level),
					new XAttribute ("Score", Score)
	     		)); 
			}
		}
		if (isChanged) {
			CommitServerData ();
		}	
	}

	/// <summary>
	/// lstLevel and lstScore are paired by index and must be the same length. Existing scores are
	/// overwritten without comparison, so callers pass scores that are already merged. The file is
	/// saved whenever the user record exists, even when the lists are empty.
	/// </summary>
	public void Update_ServerUserLevel(string userId,List<string> lstLevel,List<string>lstScore)
	{
		XElement UserDetail_xml = xdoc_ServerDeatilsData.Descendants ("UserDeatils").Where (UserDetail => UserDetail.Attribute ("userId").Value.ToString () == userId)
			.FirstOrDefault ();
		if (UserDetail_xml != null) {
			for (int i = 0; i < lstLevel.Count; i++) {
				XElement userLevelData_xml = UserDetail_xml.Descendants ("Level").Where (UserLevel => UserLevel.Attribute ("LevelNo").Value == lstLevel[i])
					.FirstOrDefault ();

				if (userLevelData_xml != null) {
					userLevelData_xml.Attribute ("Score").Value = lstScore[i];
				} else {
					UserDetail_xml.Add (new XElement ("Level",
						new XAttribute ("LevelNo", lstLevel[i]),
						new XAttribute ("Score", lstScore[i])
					)); 
				}
			}
			CommitServerData ();
		}	
	}

	/// <summary>
	/// Only raises the stored level. With 5 stored, LastLevel 3 leaves it at 5 and LastLevel 8
	/// saves "8".
	/// </summary>
	public void Update_LastUnlockLevel(string userId,int LastLevel)
	{
		bool isChanged = false;
		XElement UserDetail_xml = xdoc_ServerDeatilsData.Descendants ("UserDeatils").Where (UserDetail => UserDetail.Attribute ("userId").Value.ToString () == userId)
			.FirstOrDefault ();
		if (UserDetail_xml != null) {

			int lastUnlockLevel = int.Parse (UserDetail_xml.Attribute ("userLastLevel").Value);
			if (LastLevel > lastUnlockLevel) {
				isChanged = true;
				UserDetail_xml.Attribute ("userLastLevel").Value = LastLevel.ToString ();
			}
		}
		if (isChanged) {
			CommitServerData ();
		}	
	}

	/// <summary>
	/// Returns 1 when userId has no record; otherwise the stored level, clamped to TOTAL_LEVELS.
	/// </summary>
	public int Fetch_LastUnlockLevel(string userId)
	{
		int Level = 1;
		XElement UserDetail_xml = xdoc_ServerDeatilsData.Descendants ("UserDeatils").Where (UserDetail => UserDetail.Attribute ("userId").Value.ToString () == userId)
			.FirstOrDefault ();
		if (UserDetail_xml != null) {
			Level =  int.Parse (UserDetail_xml.Attribute ("userLastLevel").Value);
			if (Level > Constants.TOTAL_LEVELS) {
				Level = Constants.TOTAL_LEVELS;
			}
		}
		return Level;	
	}

	public void Fetch_FriendData(string[] userId)
	{
		List<string> friendServerId = new List<string> ();
		for (int i = 0; i < userId.Count (); i++) {
			XElement UserDetail_xml = xdoc_ServerDeatilsData.Descendants ("UserDeatils").Where (UserDetail => UserDetail.Attribute ("userId").Value.ToString () == userId[i])
				.FirstOrDefault ();
			if (UserDetail_xml != null) {
				friendServerId.Add (UserDetail_xml.Attribute ("userLastLevel").Value);	
			}
		}
	}

	public void Fetch_LevelWiseFriendData(string[] userId,int Level)
	{
		List<string> friendServerId = new List<string> ();
		for (int i = 0; i < userId.Count (); i++) {
			XElement UserDetail_xml = xdoc_ServerDeatilsData.Descendants ("UserDeatils").Where (UserDetail => UserDetail.Attribute ("userId").Value.ToString () == userId[i])
				.FirstOrDefault ();
			if (UserDetail_xml != null) {
				friendServerId.Add (UserDetail_xml.Attribute ("userLastLevel").Value);	
			}
		}
	}


	/// <summary>
	/// Sends without waiting, and does nothing in creator mode.
	/// </summary>
	public void UpdateLevelData(string userId,int LevelNo,int score)
	{
		if (!GameEditor.withCreator) {
			StartCoroutine (CoroutineUpdateLevelData (userId, LevelNo.ToString (), score.ToString ()));
		}
	}

	/// <summary>
	/// Posts fbId, levelno and score as form fields; the coroutine ends when the request completes.
	/// </summary>
	IEnumerator CoroutineUpdateLevelData(string userId,string LevelNo,string Score)
	{
		WWWForm form = new WWWForm();
		form.AddField("fbId", userId);
		form.AddField("levelno", LevelNo);
		form.AddField("score", Score);

		WWW www = new WWW (ServerUrl + "level-data-save.php", form);
		yield return www;
	}

	public void UpdateCoins(string userId,int coins)
	{
		if (!GameEditor.withCreator) {
			StartCoroutine (CoroutineUpdateCoins (userId, coins));
		}
	}

	/// <summary>
	/// Posts the coin count as the gold field for fbId.
	/// </summary>
	IEnumerator CoroutineUpdateCoins(string userId,int coins)
	{
		WWWForm form = new WWWForm();
		form.AddField("fbId", userId);
		form.AddField("gold", coins);

		WWW www = new WWW (ServerUrl + "gold-save.php", form);
		yield return www;
	}

	public void UpdateAllLevelData(string userId,List<string> lstLevelNo, List<string> lstScore, int coins)
	{
		if (!GameEditor.withCreator) {
			StartCoroutine (CoroutineUpdateAllLevelData (userId, lstLevelNo, lstScore, coins));
		}
	}

	/// <summary>
	/// Levels and scores are joined with commas in matching order. For example, levels ["3","4"]
	/// with scores ["120","90"] send levelno "3,4" and score "120,90", so both lists must line up.
	/// </summary>
	IEnumerator CoroutineUpdateAllLevelData(string userId,List<string> lstLevelNo, List<string> lstScore,int  coins)
	{
		WWWForm form = new WWWForm();
		form.AddField("fbId", userId);
		form.AddField("levelno", string.Join(",", lstLevelNo.ToArray()));
		form.AddField("score", string.Join(",", lstScore.ToArray()));
		form.AddField("gold", coins);
		WWW www = new WWW (ServerUrl + "level-data-save-multi.php", form);
		yield return www;
	}

	/// <summary>
	/// Same guards as the upload in SetUserLevelDataToXML: not in creator mode, online, and a
	/// real-looking id.
	/// </summary>
	public void UpdateUserCurrentTime(int LevelNo)
	{
		if (!GameEditor.withCreator) {
			string UserId = PlayerPrefs.GetString ("ServerUserId", "1111111");

			if (isInternetAvailable ()) {
				if (UserId != "1111111" && UserId.Length > 5) {
					StartCoroutine (CoroutineUpdateUserCurrentTime (UserId, LevelNo));
				}
			}
		}
	}

	IEnumerator CoroutineUpdateUserCurrentTime(string userId,int LevelNo)
	{
		WWWForm form = new WWWForm();
		form.AddField("fbId", userId);
		form.AddField("levelno", LevelNo.ToString());


		WWW www = new WWW (ServerUrl + "level-store-time.php", form);
		yield return www;
	}


	public void GetUserAllLevelData(string userId)
	{
		if (!GameEditor.withCreator) {
			StartCoroutine (CoroutineGetUserAllLevelData (userId));
		}
	}

	/// <summary>
	/// The timer is started and stopped by name, so StopCoroutine with the same string can cancel
	/// it once the reply arrives within ten seconds. An error, or a player who is not logged in, is
	/// passed on as a null result with id "11", which ends in the false event.
	/// </summary>
	IEnumerator CoroutineGetUserAllLevelData(string userId)
	{
		WWWForm form = new WWWForm();
		form.AddField("fbId", userId);
		WWW www = new WWW (ServerUrl + "level-data.php", form);

		StartCoroutine ("StartThresholdTimer_AllLevelData");
		yield return www;
		StopCoroutine ("StartThresholdTimer_AllLevelData");

		if (www.error == null && PlayerPrefs.GetInt("isUserLoggedin",0)==1) {
			UpdateUserCurrentlyResult (www.text, userId);
		} else {
			UpdateUserCurrentlyResult (null, "11");
		}
	}

	/// <summary>
	/// Uses realtimeSinceStartup, so time scaling does not stretch the ten seconds. Each yield
	/// waits one frame. If the timer is not stopped first, it reports a failed fetch.
	/// </summary>
	IEnumerator StartThresholdTimer_AllLevelData()
	{
		float pauseTime = Time.realtimeSinceStartup + 10;

		while (Time.realtimeSinceStartup < pauseTime)
		{
			yield return 0;
		}
		UpdateUserCurrentlyResult (null, "11");
	}

	/// <summary>
	/// Merges the server reply with local progress. Levels where the server has a higher score, or
	/// that exist only on the server, are written to local XML. Local levels the server did not
	/// beat are sent back to the server. Coin grants on first connect are also handled here.
	/// </summary>
	void UpdateUserCurrentlyResult(string result,string userId)
	{
		if (result != null && PlayerPrefs.GetInt("isUserLoggedin",0)==1) {
			XDocument GameUpdate_Data = XDocument.Parse (result);
			List<StoreUserData> lstResultLevelData = new List<StoreUserData> ();
	
			// userResult is the LevelData element for this user; its LastLevel, userName and gold
			// attributes are read below.
			XElement userResult = GameUpdate_Data.Descendants ("LevelData").Where (UserDetail => UserDetail.Attribute ("userId").Value.ToString () == userId)
				.FirstOrDefault ();
			// Every Level element anywhere in the reply is collected, with its number as key and
			// "0" as the second field.
			foreach (XElement Node1 in GameUpdate_Data.Descendants ("Level")) {
				lstResultLevelData.Add (new StoreUserData (Node1.Attribute ("no").Value, 
					"0", Node1.Attribute ("score").Value));
			}
			int coins = int.Parse(userResult.Attribute ("gold").Value);

			// No server levels means a first connection for this account. The player gets 20 free
			// coins once, as long as FBGivenCoins is still 0.
			if (lstResultLevelData.Count < 1) {
				if (PlayerPrefs.GetInt ("FBGivenCoins", 0) == 0) {
					GameController.Coins += 20;
					GameController.instance.UpdateGameCurrencyFromConstans (0);

					int prevCoinReceived = PlayerPrefs.GetInt ("FreeCoinStatus", 0);
					prevCoinReceived += 20;
					PlayerPrefs.SetInt ("FreeCoinStatus", prevCoinReceived);

					GameController.instance.LogFlurryEvent ("Social", "1_Media", "Facebook");
				}
			}
			else {
				// The server already has levels, but this install has never granted coins. The
				// current state is logged, then coins are reset to 10, the coin-status prefs are
				// reset, and FBAccountChange is set.
				if (PlayerPrefs.GetInt ("FBGivenCoins", 0) == 0) {
					GameController.instance.LogFlurryEvent ("Game_Installed_Again_And_Connect_with_Same_Facebook_Id", "1_Game_Installed_Again_And_Connect_With_Same_Facebook_Id", "Count_Of_Users");

					GameController.instance.LogFlurryEvent ("Game_Installed_Again_And_Connect_with_Same_Facebook_Id", "3_Game_Installed_Again_And_Connect_With_Same_Facebook_Available_Powers", "Bomb_Power_" + GameController.WrapPowerCount);
					GameController.instance.LogFlurryEvent ("Game_Installed_Again_And_Connect_with_Same_Facebook_Id", "3_Game_Installed_Again_And_Connect_With_Same_Facebook_Available_Powers", "Swap_Power_" + GameController.SwapPowerCount);
					GameController.instance.LogFlurryEvent ("Game_Installed_Again_And_Connect_with_Same_Facebook_Id", "3_Game_Installed_Again_And_Connect_With_Same_Facebook_Available_Powers", "Scissor_Power_" + GameController.ScissorPowerCount);

					if (PlayerPrefs.GetFloat ("dragonBar", 1f) == 0)
						GameController.instance.LogFlurryEvent ("Game_Installed_Again_And_Connect_with_Same_Facebook_Id", "3_Game_Installed_Again_And_Connect_With_Same_Facebook_Available_Powers", "Dragon_Bar_Filled");

					GameController.instance.LogFlurryEvent ("Game_Installed_Again_And_Connect_with_Same_Facebook_Id",
						"4_Game_Installed_Again_And_Connect_With_Same_Facebook_Available_Coins",
						GameController.Coins + "_Coins");

					if (GameDataManager.instance.GetGameDataField ("AnyInAppDone") == "0")
					{
						GameController.instance.LogFlurryEvent ("Game_Installed_Again_And_Connect_with_Same_Facebook_Id",
							"5_Game_Installed_Again_And_Connect_With_Same_Facebook_User_Status",
							"Non-Paying_User");

					}
					else
					{
						GameController.instance.LogFlurryEvent ("Game_Installed_Again_And_Connect_with_Same_Facebook_Id",
							"5_Game_Installed_Again_And_Connect_With_Same_Facebook_User_Status",
							"Paying_User");

					}

					GameController.Coins = 10;
					GameController.instance.UpdateGameCurrencyFromConstans (0);

					PlayerPrefs.SetInt ("LastVersionCoinStatus", 10);
					PlayerPrefs.SetInt ("PurcahseedCoinStatus", 0);
					PlayerPrefs.SetInt ("SpentCoinStatus", 0);
					PlayerPrefs.SetInt ("FreeCoinStatus",10);


					GameController.instance.LogFlurryEvent ("Social", "1_Media", "Facebook");


					PlayerPrefs.SetInt ("FBAccountChange",1);

				}
			}
			// Set in both branches, so neither grant nor reset runs again while the pref stays 1.
			PlayerPrefs.SetInt ("FBGivenCoins", 1);


			int friendslot = FacebookHelper.instance.lstServerFriendData.FindIndex (f => f.id == userId);
			int UserLastUnlockLevel = int.Parse (userResult.Attribute ("LastLevel").Value);
			int userCoins = -1;
			// A newly added player is the last element, so its slot is Count - 1.
			if (friendslot < 0) {
				FacebookHelper.instance.lstServerFriendData.Add (new FacebookHelper.ServerFriendsData (userResult.Attribute ("userId").Value,
					userResult.Attribute ("userName").Value));
				friendslot = FacebookHelper.instance.lstServerFriendData.Count - 1;
			}

			int ServerUserPrev_LastUnlockLevel = FacebookHelper.instance.lstServerFriendData [friendslot].LastUnlockLevel;

			// The unlock level only moves up, in memory and in the XML.
			if (UserLastUnlockLevel > ServerUserPrev_LastUnlockLevel) {
				FacebookHelper.instance.lstServerFriendData [friendslot].LastUnlockLevel = UserLastUnlockLevel;
				Update_LastUnlockLevel (userId, UserLastUnlockLevel);
			}
			List<FacebookHelper.PlayingFriendsLevelData> playerLvlData = FacebookHelper.instance.lstPlayingFriendLevelData.FindAll (
				                                                             f => f.id == userId);

			// lstlocalLevelNo collects levels to write to local XML. lstserverLevelNo starts as
			// every level held locally and loses each level the server beat; the levels left over
			// are uploaded.
			List<int> lstlocalLevelNo =new List<int>();
			List<int> lstserverLevelNo =new List<int>();
			for (int i = 0; i < playerLvlData.Count; i++) {
				lstserverLevelNo.Add (playerLvlData[i].level);
			}

			// Example: local holds level 1 with 100 and level 2 with 50, and the server returns
			// level 1 with 80 and level 3 with 40. Level 3 is new, so it is added locally and
			// listed in lstlocalLevelNo. Levels 1 and 2 stay in lstserverLevelNo for upload.
			for (int i = 0; i < lstResultLevelData.Count; i++) {

				int userLvlScoreIndex = FacebookHelper.instance.lstPlayingFriendLevelData.FindIndex (f => f.id == userId 
					&& f.level == int.Parse(lstResultLevelData[i].key));
				if (userLvlScoreIndex > -1) {
					if( int.Parse(lstResultLevelData[i].score)>
						FacebookHelper.instance.lstPlayingFriendLevelData [userLvlScoreIndex].score)
					{
						lstlocalLevelNo.Add (int.Parse(lstResultLevelData[i].key));
						FacebookHelper.instance.lstPlayingFriendLevelData [userLvlScoreIndex].score = 
							int.Parse (lstResultLevelData [i].score);
						// Removes one occurrence of the level number, since the server's higher
						// score now matches local.
						int searchIndex = lstserverLevelNo.FindIndex (f => f == int.Parse(lstResultLevelData[i].key));
						if (searchIndex > -1) {
							lstserverLevelNo.RemoveAt (searchIndex);
						}
					}
				} else {
					lstlocalLevelNo.Add (int.Parse(lstResultLevelData[i].key));
					FacebookHelper.instance.lstPlayingFriendLevelData.Add (new FacebookHelper.PlayingFriendsLevelData (userId,friendslot,
						int.Parse(lstResultLevelData[i].key),int.Parse (lstResultLevelData[i].score)));
				}
			}
			lstResultLevelData.Clear ();
			lstResultLevelData = null;

			List<string> lstTempLevelNo = new List<string>();
			List<string> lstTempScore = new List<string>();

			// Scores are read back from the in-memory list, which now holds the merged values.
			for (int i = 0; i < lstlocalLevelNo.Count; i++) {
				int playerIndex = FacebookHelper.instance.lstPlayingFriendLevelData.FindIndex (f => f.id == userId && f.level == lstlocalLevelNo[i]);
				if (playerIndex > -1) {
					lstTempLevelNo.Add (lstlocalLevelNo[i].ToString());
					lstTempScore.Add (FacebookHelper.instance.lstPlayingFriendLevelData [playerIndex].score.ToString());
				}
			}

			if (lstTempLevelNo.Count > 0) {
				Update_ServerUserLevel (userId, lstTempLevelNo, lstTempScore);
			}

			// Saves the possibly reset coin count into game data when it is not negative.
			if (GameController.Coins > -1) {
				GameDataManager.instance.setGameDataField ("Coin", GameController.Coins.ToString ());
			}
				

			isAllDataFetch = true;

			lstTempLevelNo.Clear ();
			lstTempScore.Clear ();

			// Collects the merged scores for the levels the server did not beat, to send them
			// back.
			for (int i = 0; i < lstserverLevelNo.Count; i++) {
			
				int playerIndex = FacebookHelper.instance.lstPlayingFriendLevelData.FindIndex (f => f.id == userId && f.level == lstserverLevelNo[i]);
				if (playerIndex > -1) {
					lstTempLevelNo.Add (lstserverLevelNo[i].ToString());
					lstTempScore.Add (FacebookHelper.instance.lstPlayingFriendLevelData [playerIndex].score.ToString());
				}
			}

			if (lstTempLevelNo.Count > 0) {
				// Sends the remaining levels together with the coin value. When no levels remain,
				// coins alone are sent, and only if the value is not negative.
				UpdateAllLevelData (userId, lstTempLevelNo, lstTempScore,userCoins);
			} else {
				if (userCoins > -1) {
					UpdateCoins (userId,  userCoins);
				}
			}

			lstTempLevelNo.Clear ();
			lstTempScore.Clear ();
			lstlocalLevelNo.Clear ();
			lstserverLevelNo.Clear ();

			if (OnChangeServerDatails != null) {
				OnChangeServerDatails (true);
			}
		} else {
			if (OnChangeServerDatails != null) {
				OnChangeServerDatails (false);
			}
		}
	}

	/// <summary>
	/// Fetches friends' data for several levels at once. In creator mode no request is made, and
	/// the stored callback receives an empty list right away.
	/// </summary>
	public void GetLevelData(List<string> lstUserId, List<string> levelNo, Action<List<StoreUserData>> completionHandler=null)
	{
		if (completionHandler != null) {
			FriendLastUnlockLevelCallBack = completionHandler;
		}
		if (!GameEditor.withCreator) {
			StartCoroutine (CoroutineGetLevelData_1 (lstUserId, levelNo));
		} else {
			List<StoreUserData> lstResultLevelData = new List<StoreUserData> ();
			FriendLastUnlockLevelCallBack(lstResultLevelData);
		}
	}

	/// <summary>
	/// Each LevelData element in the reply becomes one StoreUserData holding userId, LastLevel,
	/// score and its level number. The stored callback gets the list, or null on error or when the
	/// player is logged out.
	/// </summary>
	IEnumerator CoroutineGetLevelData_1(List<string> lstUserId, List<string> levelNo)
	{
		WWWForm form = new WWWForm();
		form.AddField("fbId", string.Join(",", lstUserId.ToArray()));
		form.AddField("levelno", string.Join(",", levelNo.ToArray()));

		WWW www = new WWW (ServerUrl + "level-data-friends3.php", form);

		StartCoroutine ("StartThresholdTimer_GetLevelData");
		yield return www;
		StopCoroutine ("StartThresholdTimer_GetLevelData");

		if (www.error == null && PlayerPrefs.GetInt("isUserLoggedin",0)==1) {
			XDocument GameUpdate_Data = XDocument.Parse (www.text);
			List<StoreUserData> lstResultLevelData = new List<StoreUserData> ();
			foreach (XElement Node1 in GameUpdate_Data.Descendants ("LevelData")) {
				lstResultLevelData.Add (new StoreUserData (Node1.Attribute ("userId").Value, 
					Node1.Attribute ("LastLevel").Value, Node1.Attribute ("score").Value
					, int.Parse(Node1.Attribute ("level").Value)));
			}
			if (FriendLastUnlockLevelCallBack != null) {
				FriendLastUnlockLevelCallBack (lstResultLevelData);
			}
		} else {
			if (FriendLastUnlockLevelCallBack != null) {
				FriendLastUnlockLevelCallBack (null);
			}
		}
	}

	/// <summary>
	/// Ten seconds without a reply ends with the stored callback receiving null, the same as a
	/// failed request.
	/// </summary>
	IEnumerator StartThresholdTimer_GetLevelData()
	{
		float pauseTime = Time.realtimeSinceStartup + 10;

		while (Time.realtimeSinceStartup < pauseTime)
		{
			yield return 0;
		}

		if (FriendLastUnlockLevelCallBack != null) 
		{
			FriendLastUnlockLevelCallBack (null);
		}
	}


	/// <summary>
	/// Single-level version of GetLevelData. It posts to a different endpoint, and the entries it
	/// returns carry no level number.
	/// </summary>
	public void GetLevelData(List<string> lstUserId, int levelNo, Action<List<StoreUserData>> completionHandler=null)
	{
		if (completionHandler != null) {
			FriendLastUnlockLevelCallBack = completionHandler;
			}
		if (!GameEditor.withCreator) {
			StartCoroutine (CoroutineGetLevelData (lstUserId, levelNo));
		} else {
			List<StoreUserData> lstResultLevelData = new List<StoreUserData> ();
			FriendLastUnlockLevelCallBack(lstResultLevelData);
		}
	}

	/// <summary>
	/// Same race against the ten-second timer as CoroutineGetLevelData_1. Each LevelData becomes a
	/// StoreUserData without the level argument.
	/// </summary>
	IEnumerator CoroutineGetLevelData(List<string> lstUserId, int levelNo)
	{
		WWWForm form = new WWWForm();
		form.AddField("fbId", string.Join(",", lstUserId.ToArray()));
		form.AddField("levelno", levelNo);

		WWW www =  new WWW (ServerUrl + "level-data-friends.php", form);

		StartCoroutine ("StartThresholdTimer_GetLevelData");
		yield return www;
		StopCoroutine ("StartThresholdTimer_GetLevelData");

		if (www.error == null && PlayerPrefs.GetInt("isUserLoggedin",0)==1) {
			XDocument GameUpdate_Data = XDocument.Parse (www.text);
			List<StoreUserData> lstResultLevelData = new List<StoreUserData> ();
			foreach (XElement Node1 in GameUpdate_Data.Descendants ("LevelData")) {
				lstResultLevelData.Add (new StoreUserData (Node1.Attribute ("userId").Value, 
					Node1.Attribute ("LastLevel").Value, Node1.Attribute ("score").Value));
			}
			if (FriendLastUnlockLevelCallBack != null) {
				FriendLastUnlockLevelCallBack (lstResultLevelData);
			}

		} else {
			if (FriendLastUnlockLevelCallBack != null) {
				FriendLastUnlockLevelCallBack (null);
			}
		}
	}

	// upload post(share) level progress image to server

	public void SetFBPostImage(string ImgName,string friendId="123")
	{
		StartCoroutine (CoroutineSetFBPostImage (ImgName, friendId));
	}

	/// <summary>
	/// The request carries type and both ids in its URL query. For example, ImgName "win" with ids
	/// "a" and "b" requests image-post.php?type=win&amp;fbid1=a&amp;fbid2=b.
	/// </summary>
	IEnumerator CoroutineSetFBPostImage(string ImgName,string friendId)
	{
		WWWForm form = new WWWForm();
		form.AddField("type", ImgName);
		form.AddField("fbid1", FacebookHelper.instance.MeId);
		form.AddField("fbid2", friendId);
		WWW www = new WWW(ServerUrl + "image-post.php?type="+ ImgName+"&fbid1="+FacebookHelper.instance.MeId+"&fbid2="+friendId);
		yield return www;
	}

	// set levelno 

	public void StartLevelTimer( int levelNo)
	{
		// Beyond the usual online and id checks, only a level above the last recorded one is
		// posted. With LastUpdatedLevelTime at 12, level 12 is skipped and level 13 is sent.
		string userId = PlayerPrefs.GetString ("ServerUserId", "1111111");

		if (isInternetAvailable ()) {
			if (userId != "1111111" && userId.Length > 5) {
				if (levelNo > PlayerPrefs.GetInt ("LastUpdatedLevelTime", 0)) {
					StartCoroutine (CoroutineStartLevelTimer(levelNo));
				}
			}
		}
	}

	IEnumerator CoroutineStartLevelTimer(int levelNo)
	{
		WWWForm form = new WWWForm();
		form.AddField("levelno", levelNo);
		form.AddField("fbId", FacebookHelper.instance.MeId);
		WWW www = new WWW(ServerUrl + "level-start-store-time.php", form);
		yield return www;
		// The level is recorded only after a successful post, so a failed request is tried again
		// the next time that level starts. The value is also stored through WebCallBack.
		if (www.error == null) {
			PlayerPrefs.SetInt ("LastUpdatedLevelTime", levelNo);
			WebCallBack.instance.Set_StoreData("LastUpdatedLevelTime",PlayerPrefs.GetInt ("LastUpdatedLevelTime").ToString());
		}
	}

}
