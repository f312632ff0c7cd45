/*
 * Runs a social leaderboard panel. When enabled, it works out which screen hosts it from its
 * parent's name and subscribes to touch, scroll and FacebookHelper events. It then shows either a
 * login prompt or, after a short Invoke delay, a leaderboard. The leaderboard path merges and
 * ranks FacebookHelper's per-level scores into row prefabs under scroll_container; with fewer than
 * two scores it shows the player plus a rotating page of invitable friends instead. Touches are
 * raycast against buttons whose names carry list indexes, and each action runs half a second later
 * while a loading bar, cleared by the request callback or a ten-second timer, covers invite and
 * send-life requests.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System;

public class Display_SocialData : MonoBehaviour
{
	/// <summary>
	/// Delay before Check_Display_Container runs DisplayLeaderBoard_Data. HandleOnFBLoginResponse
	/// raises it to 3 s after scheduling FB_LoginFetch_Level_Data at 2 s, so the level request goes
	/// out first; OnEnable does not reset it, so the longer delay stays for later enables.
	/// </summary>
	float DisplayLeaderTime = 0.01f;
	/// <summary>
	/// Assigned in OnEnable to this transform; every child lookup by path goes through it.
	/// </summary>
	Transform tran_Leaderboard;
	/// <summary>
	/// Parsed from Constants.LevelNo in SetScreenName; selects which lstPlayingFriendLevelData
	/// entries belong to this panel.
	/// </summary>
	int LevelNo;
	/// <summary>
	/// GamePlay's level score if GamePlay exists, else 0; only read as the fallback score in
	/// ShowInvitableFriends.
	/// </summary>
	int CurrentLevelScore;
	/// <summary>
	/// Local position captured on enable and restored in OnDisable.
	/// </summary>
	Vector3 initialPos;
	/// <summary>
	/// Non-null while a loading bar is shown, which stops StartLoadingIndicator from spawning a
	/// second one.
	/// </summary>
	GameObject LoadingBar;
	/// <summary>
	/// Button hit by the last invite or send-life tap, kept for the handler that Invoke runs 0.5 s
	/// later.
	/// </summary>
	Transform HitTransform;
	/// <summary>
	/// Page entry for an invitable friend; Index is its position in lstFriendSort when built and
	/// becomes the suffix of its btn_invite_ name.
	/// </summary>
	public class FriendsData {
		public int Index;
		public string friendUid;
		public string friendName;
		public bool isImageDownload;
		public Texture2D UserPhoto;

		public FriendsData(int index, string uid, string fname, bool isimagedownload, Texture2D userphoto){
			Index = index;
			friendUid = uid;
			friendName = fname;
			isImageDownload = isimagedownload;
			UserPhoto = userphoto;
		}
	}
	/// <summary>
	/// Current page of invitable friends; rebuilt by ShowInvitableFriends and sent whole by the
	/// Invite All button.
	/// </summary>
	List<FriendsData> lstFriendSort;
	int InviteCounter = 0;
	/// <summary>
	/// Lets the first server or display event redraw the panel and makes later ones no-ops; cleared
	/// on every enable.
	/// </summary>
	bool isRecordDisplay = false;
	/// <summary>
	/// Set from outside; with isLevelStart it picks which two levels Fetch_Level_Data requests, and
	/// it takes precedence when both are set.
	/// </summary>
	public bool isFetchLevels = false;
	public bool isLevelStart = false;
	/// <summary>
	/// Gates the per-friend invite and send-life taps; RestData sets it one second after enable.
	/// </summary>
	bool isTouchAvailable = true;
	/// <summary>
	/// "LevelFailed", "BoostScreen" or "LevelComplete"; tags the LogFlurryEvent calls for login,
	/// invite and gift.
	/// </summary>
	string ScreenName = "";

	/// <summary>
	/// Turns UIAspectUpdator off while the panel is shown (OnDisable turns it back on), then waits
	/// one real second before allowing per-friend taps.
	/// </summary>
	IEnumerator RestData(){
		isTouchAvailable = false;
		if(transform.GetComponent<UIAspectUpdator>() != null)
		{
			transform.GetComponent<UIAspectUpdator>().enabled = false;
		}
		yield return new WaitForSeconds(1);
		isTouchAvailable = true;
	}

	/// <summary>
	/// Parent name Loading_indicator maps to BoostScreen and LevelComplete to LevelComplete; any
	/// other parent counts as LevelFailed. On a failed level, if the player's stored entry for this
	/// level scores below 1, UpdateUserCurrentTime is called for the level.
	/// </summary>
	void SetScreenName(){
		ScreenName = "LevelFailed";
		LevelNo = int.Parse (Constants.LevelNo);
		if (transform.parent.name.Equals ("Loading_indicator")) {
			ScreenName = "BoostScreen";
		} else if (transform.parent.name.Equals ("LevelComplete")) {
			ScreenName = "LevelComplete";
		}

		if (ScreenName.Equals ("LevelFailed")) {
			// FindIndex gives -1 when the player has no entry for the level; the FBIndex check
			// keeps the indexer in range.
			int FBIndex=FacebookHelper.instance.lstPlayingFriendLevelData.FindIndex(f=>f.id==FacebookHelper.instance.MeId && f.level==LevelNo);
			if(FBIndex > -1 && FacebookHelper.instance.lstPlayingFriendLevelData[FBIndex].score<1)
			{
				ServerDataManager.instance.UpdateUserCurrentTime(LevelNo);
			}
		}
	}

	/// <summary>
	/// Order matters: SetScreenName sets LevelNo before anything reads it, and tran_Leaderboard is
	/// assigned just before Check_Display_Container uses it.
	/// </summary>
	void OnEnable()
	{
		StartCoroutine (RestData ());
		SetScreenName ();
		initialPos = transform.localPosition;
		// Touch and mouse both route to OnTouchDownEvent; each subscription here has a matching
		// removal in OnDisable.
		Gesture.onTouchDownE += OnTouchDownEvent;
		Gesture.onMouse1DownE += OnTouchDownEvent;
		tk2dUIScrollableArea.OnScrolling += OnScrolling;
		FacebookHelper.OnServerFatchResponse += HandleOnServerFatchResponse;
		FacebookHelper.OnFBLoginResponse += HandleOnFBLoginResponse;
		FacebookHelper.OnFBDisplayScreen += HandleOnResponse;
		isRecordDisplay = false;
		if(GamePlay.instance){
			CurrentLevelScore = GamePlay.instance.levelScore;
		}else{
			CurrentLevelScore=0;
		}
		InviteCounter = 0;
		// Nulling the list makes ShowInvitableFriends create a fresh one.
		if(lstFriendSort!=null){
			lstFriendSort.Clear();
			lstFriendSort = null;
		}
		// Returns the scroll content to its start position.
		transform.FindChild ("Data_container/scroll_container").localPosition = Vector3.zero;
		tran_Leaderboard = transform;
		Check_Display_Container ();
	}
	void OnScrolling (bool arg2)
	{
	}
	void AddDataInFacebook ()
	{
	}
	/// <summary>
	/// Acts only on a successful login: lengthens the display delay, queues the two-level fetch at
	/// 2 s and puts the panel into its loading state.
	/// </summary>
	void HandleOnFBLoginResponse ()
	{
		if(FacebookHelper.instance.isUserLoggedIn()){
			DisplayLeaderTime = 3f;
			Invoke("FB_LoginFetch_Level_Data",2);
			FBLoginSuccessfully();
		}
	}
	/// <summary>
	/// When the panel is on the boost screen (top of WindowStack is Loading_indicator) for a level
	/// other than the last unlocked one, that window is closed. Otherwise the panel redraws once,
	/// guarded by isRecordDisplay.
	/// </summary>
	void HandleOnResponse ()
	{
		if(FacebookHelper.instance.isUserLoggedIn()){
			if(LevelNo != GameController.LastUnlockedLevel && (GameController.instance.WindowStack.Count>0) && (GameController.instance.WindowStack.Peek().name == "Loading_indicator"))
			{
				GameController.instance.OnCloseButtonPressed(true);
			}else if(!isRecordDisplay)
			{
				isRecordDisplay = true;
				Check_Display_Container();
			}
		}
	}
	/// <summary>
	/// Clears the loading bar and hides both scroll containers; when logged in it swaps the login
	/// prompt for the spinner. Unlike Check_Display_Container it neither shows the invite button
	/// nor schedules a display.
	/// </summary>
	void FBLoginSuccessfully ()
	{
		bool isFBAvailableLogin=false;
		StopLoadingIndicator();
		if(Constants.ISFACEBOOKAVAILABLE && FacebookHelper.instance.isUserLoggedIn())
		{
			isFBAvailableLogin = true;
		}
		tran_Leaderboard.FindChild ("Data_container/scroll_container").gameObject.SetActive (false);
		tran_Leaderboard.FindChild ("Data_container/scroll_container_user").gameObject.SetActive (false);
		if (isFBAvailableLogin) {
			tran_Leaderboard.FindChild ("Default_container").gameObject.SetActive (false);
			tran_Leaderboard.FindChild ("leaderboard/Load").gameObject.SetActive (true);
			tran_Leaderboard.FindChild ("leaderboard/BottomBalloons").gameObject.SetActive (true);
		}
	}
	/// <summary>
	/// Only the first server fetch response after enable triggers a redraw.
	/// </summary>
	void HandleOnServerFatchResponse ()
	{
		if(!isRecordDisplay){
			isRecordDisplay = true;
			Check_Display_Container();
		}
	}
	/// <summary>
	/// Logged out shows Default_container (the login prompt) and hides the leaderboard widgets.
	/// Logged in shows the spinner, invite button and balloons and queues DisplayLeaderBoard_Data.
	/// Remove_All_Object runs after the Invoke is queued, but the invoked display runs only after
	/// this call returns, so old rows are cleared before new ones spawn.
	/// </summary>
	void Check_Display_Container(){
		bool isFBAvailableLogin=false;
		if(Constants.ISFACEBOOKAVAILABLE && FacebookHelper.instance.isUserLoggedIn())
		{
			isFBAvailableLogin = true;
		}
		tran_Leaderboard.FindChild ("Data_container/scroll_container").gameObject.SetActive (false);
		tran_Leaderboard.FindChild ("Data_container/scroll_container_user").gameObject.SetActive (false);
		if (isFBAvailableLogin) {
			tran_Leaderboard.FindChild ("Default_container").gameObject.SetActive (false);
			tran_Leaderboard.FindChild ("leaderboard/Load").gameObject.SetActive (true);
			tran_Leaderboard.FindChild ("leaderboard/btn-FBInvite").gameObject.SetActive (true);
			tran_Leaderboard.FindChild ("leaderboard/BottomBalloons").gameObject.SetActive (true);
			Invoke("DisplayLeaderBoard_Data",DisplayLeaderTime);
		} else {
			tran_Leaderboard.FindChild ("Default_container").gameObject.SetActive (true);
			tran_Leaderboard.FindChild ("leaderboard/Load").gameObject.SetActive (false);
			tran_Leaderboard.FindChild ("leaderboard/btn-FBInvite").gameObject.SetActive (false);
			tran_Leaderboard.FindChild ("leaderboard/BottomBalloons").gameObject.SetActive (false);
		}
		Remove_All_Object ();
	}

	/// <summary>
	/// Reverses OnEnable: restores UIAspectUpdator, unsubscribes every handler, resets position and
	/// scroll, destroys rows and empties the invite page, then deactivates the object.
	/// </summary>
	void OnDisable()
	{
		if(transform.GetComponent<UIAspectUpdator>() != null)
		{
			transform.GetComponent<UIAspectUpdator>().enabled = true;
		}
		Gesture.onTouchDownE -= OnTouchDownEvent;
		Gesture.onMouse1DownE -= OnTouchDownEvent;
		tk2dUIScrollableArea.OnScrolling -= OnScrolling;
		FacebookHelper.OnServerFatchResponse -= HandleOnServerFatchResponse;
		FacebookHelper.OnFBLoginResponse -= HandleOnFBLoginResponse;
		FacebookHelper.OnFBDisplayScreen -= HandleOnResponse;
		transform.localPosition = initialPos;
		transform.FindChild ("Data_container/scroll_container").localPosition = Vector3.zero;
		Remove_All_Object ();
		if(lstFriendSort!=null){
			lstFriendSort.Clear();
		}
		gameObject.SetActive (false);
	}
	/// <summary>
	/// Raycasts in 2D from the UI camera to distance 10 and dispatches on the hit object's name.
	/// Indexed buttons (btn_invite_N, btn_sendlife_N) match with Contains, the others exactly. Each
	/// branch blocks touch for 0.6 s and runs its action at 0.5 s, so the action starts while input
	/// is still blocked.
	/// </summary>
	void OnTouchDownEvent(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D Hit = Physics2D.Raycast(ray.origin, ray.direction,10);
		if (Hit.collider != null && GameController.instance.isTouchAvailable())
		{
			if(Hit.transform.name.Contains("btn_invite_") && isTouchAvailable)
			{
				GameController.instance.AddButtonTouchEffect(Hit.collider.transform,true);
				GameController.instance.DisableTouchForDelay(0.6f);
				// Stored so the delayed OnInviteButtonClick can read the index from the button
				// name.
				HitTransform = Hit.transform;
				Invoke("OnInviteButtonClick",0.5f);
			}else if(Hit.transform.name == "btn-FBInviteAll"){
				GameController.instance.AddButtonTouchEffect(Hit.collider.transform,true);
				GameController.instance.DisableTouchForDelay(0.6f);
				Invoke("OnInviteAllButtonClick",0.5f);
			}else if(Hit.transform.name.Contains("btn_sendlife_")  && isTouchAvailable)
			{
				GameController.instance.AddButtonTouchEffect(Hit.collider.transform,true);
				GameController.instance.DisableTouchForDelay(0.6f);
				HitTransform = Hit.transform;
				Invoke("OnSendLifeButtonClick",0.5f);
			}else if(Hit.transform.name.Contains("btn-FBConnect"))
			{
				GameController.instance.AddButtonTouchEffect(Hit.collider.transform,true);
				GameController.instance.DisableTouchForDelay(0.6f);
				Invoke("FBLoggedIn",0.5f);
			}else if(Hit.transform.name == "btn-FBInvite")
			{
				GameController.instance.AddButtonTouchEffect(Hit.collider.transform,true);
				GameController.instance.DisableTouchForDelay(0.6f);
				Invoke("OnInviteClick",0.5f);
			}
		}
	}

	/// <summary>
	/// Spawns the bar once, parents it to the panel and starts the timeout by name, so
	/// StopCoroutine("StartThresholdTimer") can cancel it.
	/// </summary>
	void StartLoadingIndicator()
	{
		if(LoadingBar==null)
		{
			LoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar",true);
			LoadingBar.transform.position = new Vector3(0,0,-9.5f);
			LoadingBar.transform.parent = transform;
			StartCoroutine("StartThresholdTimer");
		}
	}

	/// <summary>
	/// Counts real time, so time scale has no effect; after 10 s it re-enables touch and removes
	/// the bar even if no callback has cleared them.
	/// </summary>
	IEnumerator StartThresholdTimer(){
		float pauseTime = Time.realtimeSinceStartup + 10;
		while(Time.realtimeSinceStartup < pauseTime)
			yield return 0;
		GameController.instance.EnableTouch();
		StopLoadingIndicator();
	}
	/// <summary>
	/// Does nothing when no bar is shown; otherwise it cancels the timeout and destroys the bar.
	/// </summary>
	void StopLoadingIndicator()
	{
		if(LoadingBar!=null)
		{
			StopCoroutine("StartThresholdTimer");
			Destroy(LoadingBar);
			LoadingBar = null;
		}
	}
	/// <summary>
	/// Offline, only ShowMessage runs. Online, touch is blocked, the spinner replaces the prompt
	/// and Login is called. A failed login restores the prompt and clears the bar; a successful one
	/// only logs which screen it came from.
	/// </summary>
	void FBLoggedIn()
	{
		if(ServerDataManager.instance.isInternetAvailable())
		{
			GameController.instance.DisableTouch();
			tran_Leaderboard.FindChild ("Default_container").gameObject.SetActive (false);
			tran_Leaderboard.FindChild ("leaderboard/Load").gameObject.SetActive (true);
			FacebookHelper.instance.Login(delegate (bool IsUserLogedIn)	{
				StopCoroutine("StartThresholdTimer");
				if(!IsUserLogedIn){
					tran_Leaderboard.FindChild ("Default_container").gameObject.SetActive (true);
					tran_Leaderboard.FindChild ("leaderboard/Load").gameObject.SetActive (false);
					StopLoadingIndicator();
				}else{
					if(ScreenName == "BoostScreen"){
						GameController.instance.LogFlurryEvent("Social","2_Facebook_Login_From","Boost_Screen");
					}else if(ScreenName == "LevelComplete"){
						GameController.instance.LogFlurryEvent("Social","2_Facebook_Login_From","Level_Complete");
					}else{
						GameController.instance.LogFlurryEvent("Social","2_Facebook_Login_From","Level_Fail");
					}
				}
			});
		}else{
			GameController.instance.ShowMessage(true);
		}
	}
	/// <summary>
	/// Sends a single invite. The index from the button name selects the friend in lstFriendSort,
	/// and the message uses the first word of MeName.
	/// </summary>
	void OnInviteButtonClick()
	{
		StartLoadingIndicator ();
		List<string> invites = new List<string>();
		string title="Invite Friends!";
		string message=FacebookHelper.instance.MeName.Split(' ')[0]+" has invited you to play Balloon Paradise!";
		List<string> filters = new List<string>();
		// A name like btn_invite_4 splits on '_' into btn, invite, 4, so element 2 is the index 4.
		int FacebookIndex = int.Parse (HitTransform.name.Split ('_') [2]);
		invites.Add(lstFriendSort[FacebookIndex].friendUid);
		FacebookHelper.instance.SendAppRequest(title, message, invites, "invite", string.Empty,filters,InviteFriend_Callback);
		filters.Clear ();
		filters = null;
		invites.Clear ();
		invites = null;
		title = null;
		message = null;
		HitTransform = null;
	}
	/// <summary>
	/// Always clears the loading bar; logs the host screen only when the request was sent.
	/// </summary>
	void InviteFriend_Callback(bool isSent)
	{
		StopLoadingIndicator();
		if(isSent){
			if(ScreenName == "BoostScreen"){
				GameController.instance.LogFlurryEvent("Social","3_Invite_Friends","Boost_Screen");
			}else if(ScreenName == "LevelComplete"){
				GameController.instance.LogFlurryEvent("Social","3_Invite_Friends","Level_Complete");
			}else{
				GameController.instance.LogFlurryEvent("Social","3_Invite_Friends","Level_Fail");
			}
		}
	}
	/// <summary>
	/// Invites every friend on the current lstFriendSort page in one request.
	/// </summary>
	void OnInviteAllButtonClick()
	{
		StartLoadingIndicator ();
		List<string> invites = new List<string>();
		string title="Invite Friends!";
		string message=FacebookHelper.instance.MeName.Split(' ')[0]+" has invited you to play Balloon Paradise!";
		List<string> filters = new List<string>();
		foreach (FriendsData fbFriendData in lstFriendSort) {
			invites.Add(fbFriendData.friendUid);
		}
		FacebookHelper.instance.SendAppRequest(title, message, invites, "invite", string.Empty,filters,InviteFriend_Callback);
		filters.Clear ();
		filters = null;
		invites.Clear ();
		invites = null;
		title = null;
		message = null;
	}
	/// <summary>
	/// Opens the full invite popup and pushes it onto the window stack.
	/// </summary>
	void OnInviteClick()
	{
		GameObject fbInviteObject = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBInviteFriends",false);
		fbInviteObject.GetComponent<s_FBInviteFriends>().LoadInviteFriendsData(false);
		GameController.instance.PushWindow(fbInviteObject);
	}
	/// <summary>
	/// Sends a life to one friend. The button suffix is an index into lstServerFriendData, written
	/// there by DisplayLeaderBoard_Data_1. HitTransform is kept for SendEnergy_Callback.
	/// </summary>
	void OnSendLifeButtonClick()
	{
		StartLoadingIndicator ();
		List<string> sendGifts = new List<string>();
		string title="Send Life!";
		string message=FacebookHelper.instance.MeName+" sent you a life in Balloon Paradise!";
		List<string> filters = new List<string>();
		int FacebookFriendIndex = int.Parse (HitTransform.name.Split ('_') [2]);
		sendGifts.Add(FacebookHelper.instance.lstServerFriendData[FacebookFriendIndex].id);
		FacebookHelper.instance.SendAppRequest(title, message, sendGifts, "send_life", string.Empty,filters,SendEnergy_Callback);
		filters.Clear ();
		filters = null;
		sendGifts.Clear ();
		sendGifts = null;
		title = null;
		message = null;
	}
	/// <summary>
	/// On success the button switches to the life_disable sprite and loses its collider, so
	/// raycasts no longer reach it. HitTransform is cleared whether or not the gift was sent.
	/// </summary>
	void SendEnergy_Callback(bool isSent)
	{
		StopLoadingIndicator();
		if (isSent) {
			HitTransform.GetComponent<tk2dSprite>().spriteId = HitTransform.GetComponent<tk2dSprite>().GetSpriteIdByName("life_disable");
			Destroy(HitTransform.GetComponent<BoxCollider2D>());
			if(ScreenName == "BoostScreen"){
				GameController.instance.LogFlurryEvent("Social","6_Send_Gift_From","Boost_Screen");
			}else if(ScreenName == "LevelComplete"){
				GameController.instance.LogFlurryEvent("Social","6_Send_Gift_From","Level_Complete_Screen");
			}else{
				GameController.instance.LogFlurryEvent("Social","6_Send_Gift_From","Level_Fail_Screen");
			}
		}
		HitTransform = null;
}


	/// <summary>
	/// Destroys every row under scroll_container; Unity completes the destruction at the end of the
	/// frame.
	/// </summary>
	void Remove_All_Object()
	{
		Transform obj_Container = transform.FindChild ("Data_container/scroll_container");
		foreach (Transform child in obj_Container) {
			Destroy(child.gameObject);
		}
	}
	/// <summary>
	/// After Check_Level_User_Score, the entry with the fixed id for this level is folded into the
	/// player's entry, keeping the higher score, and then removed. For example, player 1200 and
	/// fixed entry 1500 leave the player at 1500. Zero or one entries for the level lead to the
	/// invite view plus a level fetch; two or more lead to the ranked list.
	/// </summary>
	void DisplayLeaderBoard_Data()
	{
		FacebookHelper.instance.Check_Level_User_Score (LevelNo);
		int reverseIndex=FacebookHelper.instance.lstPlayingFriendLevelData.FindIndex(f=>(f.id=="1111111" && f.level == LevelNo));
		if (reverseIndex > -1) {
			if(FacebookHelper.instance.MeId!="1111111"){
				int FBUserIndex=FacebookHelper.instance.lstPlayingFriendLevelData.FindIndex(f=>(f.id==FacebookHelper.instance.MeId && f.level == LevelNo));
				if(FBUserIndex > -1){
					int score1 = FacebookHelper.instance.lstPlayingFriendLevelData[FBUserIndex].score;
					int score2 = FacebookHelper.instance.lstPlayingFriendLevelData[reverseIndex].score;
					if(score2 > score1){
						FacebookHelper.instance.lstPlayingFriendLevelData[FBUserIndex].score = score2;
					}
				}
			}
			FacebookHelper.instance.lstPlayingFriendLevelData.RemoveAt(reverseIndex);
		}
		List<FacebookHelper.PlayingFriendsLevelData> levelZeroData = FacebookHelper.instance.lstPlayingFriendLevelData.FindAll(f=>f.level==LevelNo);
		if (levelZeroData.Count < 2) {
			tran_Leaderboard.FindChild ("leaderboard/Load").gameObject.SetActive (false);
			ShowInvitableFriends();
			Fetch_Level_Data ();
		} else {
			DisplayLeaderBoard_Data_1();
		}
	}
	/// <summary>
	/// Sorts this level's scores descending. MeRank is the player's zero-based position, later made
	/// 1-based. The list is cut to 25 rows laid out along x from -2.4 in steps of 2, and
	/// ContentLength is rows × 2. For example, 7 rows give ContentLength 14 and x positions -2.4,
	/// -0.4, 1.6 and so on.
	/// </summary>
	public void DisplayLeaderBoard_Data_1()
	{
		FacebookHelper.ServerFriendsData serverFriendData = null;
		List<FacebookHelper.PlayingFriendsLevelData> FilteredData = FacebookHelper.instance.lstPlayingFriendLevelData.FindAll (f => f.level == LevelNo);
		List<FacebookHelper.PlayingFriendsLevelData> levelScoreData = FilteredData.OrderByDescending (data => data.score).ToList();
		// The rank is taken before the list is cut to 25, so the pinned row shows the true rank
		// even outside the top 25.
		int MeRank = levelScoreData.FindIndex( f => f.id == FacebookHelper.instance.MeId);
		int user_score = levelScoreData [MeRank].score;
		int ServerFriendsIndex = FacebookHelper.instance.lstServerFriendData.FindIndex (f => f.id == levelScoreData[MeRank].id);
		serverFriendData = FacebookHelper.instance.lstServerFriendData [ServerFriendsIndex];
		MeRank++;
		if (levelScoreData.Count > 25) {
			levelScoreData.RemoveRange (25, levelScoreData.Count - 25);
		}
		float posX = -2.4f;
		int IndexCounter = 1;
		Transform obj_Container = tran_Leaderboard.FindChild ("Data_container/scroll_container");
		obj_Container.gameObject.SetActive (true);
		float listScrollerHeight = 2;
		tran_Leaderboard.FindChild ("Data_container").GetComponent<tk2dUIScrollableArea> ().ContentLength = levelScoreData.Count * listScrollerHeight;
		// Rank above 3 shrinks the visible area to 5 and fills the separate pinned row with the
		// player's red name, score, photo and rank; otherwise the visible area is 6.8 with no
		// pinned row.
		if (MeRank > 3) {
			tran_Leaderboard.FindChild ("Data_container").GetComponent<tk2dUIScrollableArea> ().VisibleAreaLength = 5f;
			Transform scrollContainerUser = tran_Leaderboard.FindChild ("Data_container/scroll_container_user/Server_Container");
			scrollContainerUser.parent.gameObject.SetActive (true);
			string userName = Regex.Unescape (serverFriendData.name);
			userName = userName.Split (' ') [0];
			// First names longer than 10 characters keep 9 plus "..", so Abcdefghijk becomes
			// Abcdefghi...
			if (userName.Length > 10) {
				userName = userName.Substring (0, 9) + "..";
			}
			scrollContainerUser.FindChild ("name_txt").GetComponent<TextMesh> ().text = userName;
			scrollContainerUser.transform.FindChild ("name_txt").GetComponent<TextMesh> ().GetComponent<Renderer> ().material.color=new Color(0.91f,0.17f,0.17f);
			// Format "##,#" with invariant culture turns 12345 into 12,345 but turns 0 into an
			// empty string, so non-positive scores use plain ToString.
			if (user_score > 0) {
				scrollContainerUser.transform.FindChild ("score").GetComponent<TextMesh> ().text = user_score.ToString ("##,#", CultureInfo.InvariantCulture);
			} else {
				scrollContainerUser.transform.FindChild ("score").GetComponent<TextMesh> ().text = user_score.ToString ();
			}
			if(serverFriendData.isImageLoaded){
				scrollContainerUser.transform.FindChild("FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = serverFriendData.photoTexture;
			}else{
				scrollContainerUser.transform.FindChild("FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate>().id = serverFriendData.id;
			}
			scrollContainerUser.transform.FindChild("rank_txt").GetComponent<TextMesh>().text = MeRank.ToString();
			scrollContainerUser.parent.gameObject.SetActive (true);
			scrollContainerUser = null;
			serverFriendData = null;
		} else {
			tran_Leaderboard.FindChild ("Data_container").GetComponent<tk2dUIScrollableArea> ().VisibleAreaLength = 6.8f;
		}
		foreach (FacebookHelper.PlayingFriendsLevelData data in levelScoreData) {
			FacebookHelper.PlayingFriendsLevelData result = data;
			// Entries with no matching server friend record are skipped and take no rank number or
			// x position.
			ServerFriendsIndex = FacebookHelper.instance.lstServerFriendData.FindIndex (f => f.id == result.id);
			if (ServerFriendsIndex > -1) {
				GameObject tempGameObject = GameController.instance.SpawnPrefabFromResources ("Prefabs/Popups/Server_Container", true);
				tempGameObject.name = "leaderboard_" + IndexCounter;
				tempGameObject.transform.parent = obj_Container;
				tempGameObject.transform.localScale = Vector3.one;
				tempGameObject.transform.localPosition = new Vector3 (posX, 0.4f, 0);
				serverFriendData = FacebookHelper.instance.lstServerFriendData [ServerFriendsIndex];
				string userName = Regex.Unescape (serverFriendData.name);
				userName = userName.Split (' ') [0];
				if (userName.Length > 11) {
					userName = userName.Substring (0, 10) + "..";
				}
				tempGameObject.transform.FindChild ("name_txt").GetComponent<TextMesh> ().text = userName;
				string scoreValue = string.Empty;
				if (result.score != 0) {
					scoreValue = result.score.ToString ("##,#", CultureInfo.InvariantCulture);
				} else {
					scoreValue = result.score.ToString ();
				}
				tempGameObject.transform.FindChild ("score").GetComponent<TextMesh> ().text = scoreValue;
				if (serverFriendData.isImageLoaded) {
					tempGameObject.transform.FindChild ("FBLevelFRImg").GetComponent<Renderer> ().material.mainTexture = serverFriendData.photoTexture;
				} else {
					tempGameObject.transform.FindChild ("FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate> ().id = serverFriendData.id;
				}
				tempGameObject.transform.FindChild ("rank_txt").GetComponent<TextMesh> ().text = IndexCounter.ToString ();
				// Other friends with canSendLife false get a disabled life button without a
				// collider. The player's own row gets the user frame and badge, a red name and no
				// life button.
				if (serverFriendData.id != FacebookHelper.instance.MeId) {
					if (!serverFriendData.canSendLife) {
						tempGameObject.transform.FindChild ("btn_sendlife").GetComponent<tk2dSprite> ().spriteId = tempGameObject.transform.FindChild ("btn_sendlife").GetComponent<tk2dSprite> ().GetSpriteIdByName ("life_disable");
						Destroy(tempGameObject.transform.FindChild ("btn_sendlife").GetComponent<BoxCollider2D> ());
					}
				} else {
					tk2dSprite temp2D = tempGameObject.transform.FindChild ("photo").GetComponent<tk2dSprite> ();
					temp2D.spriteId = temp2D.GetSpriteIdByName ("user_frame");
					temp2D = tempGameObject.transform.FindChild ("icon_rank").GetComponent<tk2dSprite> ();
					temp2D.spriteId = temp2D.GetSpriteIdByName ("user_badge");
					tempGameObject.transform.FindChild ("name_txt").GetComponent<TextMesh> ().GetComponent<Renderer> ().material.color=new Color(0.91f,0.17f,0.17f);
					tempGameObject.transform.FindChild ("btn_sendlife").gameObject.SetActive (false);
				}
				// Only the first row shown gets the crown.
				if(IndexCounter == 1){
					tempGameObject.transform.FindChild("icon_crown").gameObject.SetActive (true);
				}
				// The suffix is the friend's index in lstServerFriendData, which
				// OnSendLifeButtonClick parses back.
				tempGameObject.transform.FindChild ("btn_sendlife").name = "btn_sendlife_" + ServerFriendsIndex;
				IndexCounter++;
				posX += listScrollerHeight;
				serverFriendData = null;
				tempGameObject = null;
			}
			// These lines sit inside the loop, so they run once per entry: the spinner is hidden,
			// the scroll position reset and Fetch_Level_Data called each time.
			tran_Leaderboard.FindChild("leaderboard/Load").gameObject.SetActive (false);
			obj_Container.localPosition = Vector3.zero;
			Fetch_Level_Data ();
		}
	}
	/// <summary>
	/// Does nothing unless a flag is set. Requests two consecutive levels: with LevelNo 12,
	/// isFetchLevels asks for 13 and 14, and isLevelStart alone asks for 12 and 13. It also sets
	/// isRecordDisplay, so later server responses do not redraw.
	/// </summary>
	void Fetch_Level_Data()
	{
		if (isFetchLevels || isLevelStart) {
			int startIndex = 1;
			isRecordDisplay = true;
			if (isFetchLevels) {
				startIndex = int.Parse (Constants.LevelNo) + 1;
			} else if (isLevelStart) {
				startIndex = int.Parse (Constants.LevelNo);
			}
			List<string> levels = new List<string> ();
			levels.Add (startIndex.ToString ());
			levels.Add ((startIndex + 1).ToString ());
			FacebookHelper.instance.GetFriendsSingleLevelData (levels);
		}
	}
	/// <summary>
	/// Runs after login regardless of flags: stores isFetchFirstTime as 1 and requests the current
	/// and next level.
	/// </summary>
	void FB_LoginFetch_Level_Data()
	{
		PlayerPrefs.SetInt("isFetchFirstTime",1);
		int startIndex = int.Parse (Constants.LevelNo);
		List<string> levels = new List<string>();
		levels.Add (startIndex.ToString ());
		levels.Add ((startIndex + 1).ToString ());
		FacebookHelper.instance.GetFriendsSingleLevelData (levels);
	}
	/// <summary>
	/// Switches the title to the invite text. When the player has a server record, it builds the
	/// player's tile at x -2.6, then up to 10 invitable friends starting 1.6 further on and
	/// stepping 2.
	/// </summary>
	void ShowInvitableFriends()
	{
		float PosX = -2.6f;
		int IndexCounter = 0;
		Transform obj_Container = tran_Leaderboard.FindChild ("Data_container/scroll_container");
		obj_Container.gameObject.SetActive (true);
		int InviteCount=FacebookHelper.instance.lstInviteFriendData.Count;
		if(lstFriendSort == null){
			lstFriendSort = new List<FriendsData>();
		}
		transform.FindChild ("leaderboard/icon_top_title/txt_name").GetComponent<LocaleText>().SetLocaleTextID("txt_txtInviteFriends",0);
		List<FacebookHelper.PlayingFriendsLevelData> levelScoreData = FacebookHelper.instance.lstPlayingFriendLevelData.FindAll (f => f.level == LevelNo).ToList();
		int UserLevelScore = 0;
		int ServerFriendsIndex =0;
		// The score comes from the first entry for this level when there is one, else the
		// session's CurrentLevelScore.
		if (levelScoreData == null) {
			UserLevelScore = CurrentLevelScore;
		}else if(levelScoreData.Count>0){
			UserLevelScore = levelScoreData[0].score;
		}else{
			UserLevelScore = CurrentLevelScore;
		}
		// The player tile and the whole invite list are built only when the player appears in
		// lstServerFriendData.
		ServerFriendsIndex = FacebookHelper.instance.lstServerFriendData.FindIndex (f => f.id == FacebookHelper.instance.MeId);
		
		if (ServerFriendsIndex > -1) {
			GameObject tempGameObject1 = GameController.instance.SpawnPrefabFromResources ("Prefabs/Popups/Server_Container_Invite", false);
			tempGameObject1.name = "ServerContainer_" + IndexCounter;
			tempGameObject1.transform.parent = obj_Container;
			tempGameObject1.transform.localScale = Vector3.one;
			tempGameObject1.transform.localPosition = new Vector3 (PosX, 0.5f, 0);
			FacebookHelper.ServerFriendsData serverFriendData1 = FacebookHelper.instance.lstServerFriendData [ServerFriendsIndex];

			if (UserLevelScore != 0) {
				tempGameObject1.transform.FindChild ("score").GetComponent<TextMesh> ().text = UserLevelScore.ToString ("##,#", CultureInfo.InvariantCulture);
				tempGameObject1.transform.FindChild ("score").gameObject.SetActive(true);
			} else {
				tempGameObject1.transform.FindChild ("score").GetComponent<TextMesh> ().text = UserLevelScore.ToString ();
				tempGameObject1.transform.FindChild ("score").gameObject.SetActive(true);
			}
			// The player's tile has no invite button, and its divider line is moved into place.
			tempGameObject1.transform.FindChild("btn_invite").gameObject.SetActive (false);
			tempGameObject1.transform.FindChild("vertiLine").localPosition = new Vector3(1f,-0.15f,-0.01f);
			string userName = serverFriendData1.name.Split (' ') [0];
			if (userName.Length > 7) {
				userName = userName.Substring (0, 6) + "..";
			}
			tempGameObject1.transform.FindChild ("name_txt").GetComponent<TextMesh> ().text = userName;
			
			if (serverFriendData1.isImageLoaded) {
				tempGameObject1.transform.FindChild ("FBLevelFRImg").GetComponent<Renderer> ().material.mainTexture = serverFriendData1.photoTexture;
			} else {
				tempGameObject1.transform.FindChild ("FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate> ().id = serverFriendData1.id;
			}
			tempGameObject1.transform.FindChild ("user").gameObject.SetActive (true);
			tk2dSprite temp2D = tempGameObject1.transform.FindChild ("photo").GetComponent<tk2dSprite> ();
			temp2D.spriteId = temp2D.GetSpriteIdByName ("user_frame");
			IndexCounter++;
			PosX += 1.6f;
			tempGameObject1 = null;
			serverFriendData1 = null;
			
			// ShowInvitable Logic
			if(InviteCount > 0){
				lstFriendSort.Clear();
				int displayCount = 10;
				List<FacebookHelper.InviteFriendsData> tempInvitabel = FacebookHelper.instance.lstInviteFriendData;
				int nextIndex = 0;
				int AddCounter = 0;
				// With more than 10 invitable friends, a page of 10 starts at the offset saved in
				// InviteDispalySocialList. A short tail wraps to the list start, and the next
				// offset is saved. For example, 23 friends at offset 20 take 3 from the tail and 7
				// from the start, saving 7; offset 0 takes 0–9 and saves 10.
				if(InviteCount > displayCount){
					int startIndex = PlayerPrefs.GetInt("InviteDispalySocialList",0);
					if(InviteCount-startIndex >= displayCount){
						tempInvitabel= tempInvitabel.GetRange(startIndex,displayCount);
					}else{
						tempInvitabel=tempInvitabel.GetRange(startIndex,InviteCount-startIndex);
					}
					foreach (FacebookHelper.InviteFriendsData invitableFriendData in tempInvitabel) {
						lstFriendSort.Add(new FriendsData(AddCounter,invitableFriendData.id,invitableFriendData.name,invitableFriendData.isImageLoaded,invitableFriendData.photoTexture));
						AddCounter++;
					}
					if(lstFriendSort.Count < displayCount){
						int shortValue = displayCount - lstFriendSort.Count;
						tempInvitabel = FacebookHelper.instance.lstInviteFriendData.GetRange(0,shortValue);
						foreach (FacebookHelper.InviteFriendsData invitableFriendData in tempInvitabel) {
							lstFriendSort.Add(new FriendsData(AddCounter,invitableFriendData.id,invitableFriendData.name,invitableFriendData.isImageLoaded,invitableFriendData.photoTexture));
							AddCounter++;
						}
						nextIndex = shortValue;
					}else{
						nextIndex = startIndex+displayCount;
					}
					PlayerPrefs.SetInt("InviteDispalySocialList",nextIndex);
				}else{
					foreach (FacebookHelper.InviteFriendsData invitableFriendData in tempInvitabel) {
						lstFriendSort.Add(new FriendsData(AddCounter,invitableFriendData.id,invitableFriendData.name,invitableFriendData.isImageLoaded,invitableFriendData.photoTexture));
						AddCounter++;
					}
				}
				// End ShowInvotable Logic

				obj_Container.parent.GetComponent<tk2dUIScrollableArea>().ContentLength = lstFriendSort.Count * 2;
				// Each invite tile counts as 2 units of content length, with a visible area of 5.
				obj_Container.parent.GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 5f;

				foreach (FriendsData fbFriendData in lstFriendSort) {
					GameObject tempGameObject = GameController.instance.SpawnPrefabFromResources ("Prefabs/Popups/Server_Container_Invite", false);
					tempGameObject.name = "ServerContainer_" + IndexCounter;
					tempGameObject.transform.parent = obj_Container;
					tempGameObject.transform.localScale = Vector3.one;
					tempGameObject.transform.localPosition = new Vector3 (PosX, 0.5f, 0);
					string name = Regex.Unescape (fbFriendData.friendName);
					name = name.Split (' ') [0];
					if (name.Length > 7) {
						name = name.Substring (0, 6) + "..";
					}
					// The suffix is the friend's position in this page, read back by
					// OnInviteButtonClick.
					tempGameObject.transform.FindChild ("btn_invite").name = "btn_invite_" + fbFriendData.Index;
					tempGameObject.transform.FindChild ("name_txt").GetComponent<TextMesh> ().text = name;
					name = string.Empty;
					if (fbFriendData.isImageDownload) {
						tempGameObject.transform.FindChild ("FBLevelFRImg").GetComponent<Renderer> ().material.mainTexture = fbFriendData.UserPhoto;
					} else {
						tempGameObject.transform.FindChild ("FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate> ().id = fbFriendData.friendUid;
					}
					IndexCounter++;
					PosX += 2f;
				}
			}
		}
		// Resets the scroll to its start position after rebuilding.
		obj_Container.localPosition = Vector3.zero;
	}
}
