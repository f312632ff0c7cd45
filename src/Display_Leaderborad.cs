/*
 * Drives a per-level leaderboard popup. On enable it subscribes to touch and login events, shows
 * the default panel with the current level score, and soon after checks PlayGameServices sign-in.
 * When signed in, it submits the best known score for the level. It then polls GameServices on
 * timers until entries arrive and spawns one row prefab per entry in a scroll container. When not
 * signed in, it keeps the default panel with its sign-in button. A sign-in tap requests the
 * leaderboard through GameServices, and the login response re-runs the same sign-in check.
 * Disabling removes the handlers and restores the starting position.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Globalization;

public class Display_Leaderborad : MonoBehaviour
{
	/// <summary>
	/// Assigned in OnEnable; every later method reads children through it, so they rely on OnEnable
	/// having run first.
	/// </summary>
	private Transform tran_Leaderboard = null;


	/// <summary>
	/// 1 submits the score before fetching and polls with no limit; 0 skips submitting and gives up
	/// after repeated empty fetches.
	/// </summary>
	public int isLevelCompleted = 1;

	/// <summary>
	/// Counts empty fetches when isLevelCompleted is 0; reset to zero on each enable.
	/// </summary>
	private int LeaderboardWaitCount = 0;
	private bool isLoginSuccessfully = false;
	private int LevelNo;
	private int CurrentLevelScore = 0;
	/// <summary>
	/// Captured on enable and written back on disable.
	/// </summary>
	private Vector3 initialPos;

	bool isAuthenticated = false;

	void OnEnable ()
	{
		initialPos = this.transform.localPosition;
		bool isAnimatingIn = false;
		LeaderboardWaitCount = 0;
		isAnimatingIn = true;

		Gesture.onTouchDownE += OnTouchDownEvent;
		Gesture.onMouse1DownE += OnTouchDownEvent;

		GameServices.OnLoginResponse += HandleOnLoginResponse;

		CurrentLevelScore = GamePlay.instance.levelScore;

		if (isAnimatingIn) {
			tran_Leaderboard = transform;
			// int.Parse throws if Constants.LevelNo is not an integer string.
			LevelNo = int.Parse (Constants.LevelNo);
			tran_Leaderboard.FindChild ("Dafault_container").gameObject.SetActive (true);
			tran_Leaderboard.FindChild ("leaderboard/Load").gameObject.SetActive (false);
			tran_Leaderboard.FindChild ("Data_container").gameObject.SetActive (false);

			// Clears rows spawned by a previous showing; Unity's Destroy removes them at the end
			// of the frame.
			Remove_All_Object ();
			// With "#,0" and the invariant culture, 12345 shows as "12,345" and 0 as "0".
			tran_Leaderboard.FindChild ("Dafault_container/txt-score").GetComponent<TextMesh> ().text = CurrentLevelScore.ToString ("#,0", CultureInfo.InvariantCulture);
			// Runs the sign-in check on a later frame through Invoke by method name.
			Invoke ("StartLeaderBoardAnimation", 0.001f);
		} else {
			this.gameObject.SetActive (false);
		}
	}

	void OnDisable ()
	{
		Gesture.onTouchDownE -= OnTouchDownEvent;
		Gesture.onMouse1DownE -= OnTouchDownEvent;

		transform.localPosition = initialPos;

		GameServices.OnLoginResponse -= HandleOnLoginResponse;

		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Casts a 2D ray of length 10 from the UI camera. All three button names lead to OnLoginClick
	/// after 0.5 s. Touch is disabled for 0.6 s and isTouchAvailable is checked first, so a second
	/// tap can't queue another call inside that window.
	/// </summary>
	void OnTouchDownEvent (Vector2 pos)
	{
		Ray guiRay = GameController.instance.UICamera.ScreenPointToRay (pos);
		RaycastHit2D hit = Physics2D.Raycast (guiRay.origin, guiRay.direction, 10);

		if (hit.collider != null) {
			if (hit.collider.name == "btn-gamecenter") {
				if (GameController.instance.isTouchAvailable ()) {
					GameController.instance.DisableTouchForDelay (0.6f);
					GameController.instance.AddButtonTouchEffect (hit.transform, true);
					Invoke ("OnLoginClick", 0.5f);
				}
			} else if (hit.collider.name == "btn-googleSignIn") {
				if (GameController.instance.isTouchAvailable ()) {
					GameController.instance.DisableTouchForDelay (0.6f);
					GameController.instance.AddButtonTouchEffect (hit.transform, true);
					Invoke ("OnLoginClick", 0.5f);
				}
			} else if (hit.collider.name == "btn-gamecircle") {
				if (GameController.instance.isTouchAvailable ()) {
					GameController.instance.DisableTouchForDelay (0.6f);
					GameController.instance.AddButtonTouchEffect (hit.transform, true);
					Invoke ("OnLoginClick", 0.5f);
				}
			}
		}
	}

	void Remove_All_Object ()
	{
		Transform scroll_Container = transform.FindChild ("Data_container/scroll_container");
		foreach (Transform child in scroll_Container) {
			Destroy (child.gameObject);
		}
	}

	/// <summary>
	/// Adds 25 entries named Name_1 to Name_25 with scores 100 to 2500.
	/// </summary>
	void AddDummyData ()
	{
		for (int i = 0; i < 25; i++) {
			SocialFriendsData fdata = new SocialFriendsData ("player_" + i, "Name_" + (i + 1), (double)((i + 1) * 100), string.Empty, 1, 0);
			GameServices.instance.Leaderboard_data.Add (fdata);
		}
	}

	/// <summary>
	/// With no connection it only shows a message. Otherwise it shows the loading indicator and
	/// asks GameServices for the leaderboard; the answer arrives through HandleOnLoginResponse.
	/// </summary>
	void OnLoginClick ()
	{
		if (GameController.instance.isInternetAvailable ()) {
			isAuthenticated = true;
			tran_Leaderboard.FindChild ("Dafault_container").gameObject.SetActive (false);
			tran_Leaderboard.FindChild ("leaderboard/Load").gameObject.SetActive (true);
			GameServices.instance.RequestManager("displayLeaderboard");
		} else {
			GameController.instance.ShowMessage ("txt_note", "common_msg_1", true);
		}
	}

	/// <summary>
	/// Both arguments are ignored. Setting isSingleDataFetch makes LeaderBoard_Data request fresh
	/// data on each empty poll.
	/// </summary>
	void HandleOnLoginResponse (bool arg1, string arg2)
	{
		GameServices.instance.isSingleDataFetch = true;
		StartLeaderBoardAnimation ();
	}

	void Update_LevelFailed ()
	{
		if (PlayGameServices.isSignedIn ()) {
			tran_Leaderboard.FindChild ("Dafault_container/btn-googleSignIn").gameObject.SetActive (false);
		}
		tran_Leaderboard.FindChild ("Dafault_container/lb_title").GetComponent<LocaleText> ().SetLocaleStringWithWrap (LocaleManager.instance.GetLocaleString ("txt_leaderboard_title_google"));
	}

	/// <summary>
	/// The signed-in branch keeps the loading indicator visible alongside the data container until
	/// DisplayLeaderBoard_Data hides it.
	/// </summary>
	void StartLeaderBoardAnimation ()
	{
		isLoginSuccessfully = false;
		if (PlayGameServices.isSignedIn ()) {
			isLoginSuccessfully = true;
		} else {
			tran_Leaderboard.FindChild ("Dafault_container/btn-googleSignIn").gameObject.SetActive (true);
			tran_Leaderboard.FindChild ("Dafault_container/lb_title").GetComponent<LocaleText> ().SetLocaleStringWithWrap (LocaleManager.instance.GetLocaleString ("txt_leaderboard_title_google"));
		}
		if (isLoginSuccessfully) {
			tran_Leaderboard.FindChild ("Dafault_container").gameObject.SetActive (false);
			tran_Leaderboard.FindChild ("Data_container").gameObject.SetActive (true);
			tran_Leaderboard.FindChild ("leaderboard/Load").gameObject.SetActive (true);

			setLeaderboardScore ();
		} else {
			tran_Leaderboard.FindChild ("Dafault_container").gameObject.SetActive (true);
			tran_Leaderboard.FindChild ("leaderboard/Load").gameObject.SetActive (false);
			tran_Leaderboard.FindChild ("Data_container").gameObject.SetActive (false);
			Invoke ("Update_LevelFailed", 0.01f);
		}
	}

	/// <summary>
	/// Submits the higher of the stored and current score. Stored 900 with current 700 submits 900.
	/// </summary>
	void setLeaderboardScore ()
	{
		if (isLevelCompleted == 1) {
			int FBscore = 0;

			XElement levelNode = GameDataManager.instance.getlevelNode (LevelNo);
			if (levelNode != null) {
				FBscore = int.Parse (levelNode.Attribute ("score").Value);
			}

			if (FBscore > CurrentLevelScore) {
				CurrentLevelScore = FBscore;
			}
			string leaderboardId=GameDataManager.GetLeaderboard_MarketPlaceId (LevelNo);
			PlayGameServices.submitScore (leaderboardId, CurrentLevelScore, string.Empty);
		}
		// LeaderBoard adds another 0.5 s, so the first fetch runs about 1 s after the submit.
		Invoke ("LeaderBoard", 0.5f);
	}

	void LeaderBoard ()
	{
		Invoke ("LeaderBoard_Data", 0.5f);
	}

	/// <summary>
	/// Each empty result schedules the next attempt before requesting data. With isLevelCompleted
	/// 0, attempts at counts 0, 1 and 2 retry every 1.5 s; the fourth empty attempt, at count 3,
	/// falls back to the default panel. Otherwise it retries every 2 s until entries arrive.
	/// </summary>
	void LeaderBoard_Data ()
	{
		List<SocialFriendsData> imagedata = GameServices.instance.Leaderboard_Fetchdata (LevelNo);
		if (imagedata.Count > 0) {
			DisplayLeaderBoard_Data (imagedata);
		} else {
			if (isLevelCompleted == 0) {
				if (LeaderboardWaitCount < 3) {
					Invoke ("LeaderBoard_Data", 1.5f);
					if (GameServices.instance.isSingleDataFetch) {
						GameServices.instance.GetLeaderboard_Data (LevelNo);
					}
				} else {
					tran_Leaderboard.FindChild ("Dafault_container").gameObject.SetActive (true);
					tran_Leaderboard.FindChild ("Data_container").gameObject.SetActive (false);
					tran_Leaderboard.FindChild ("leaderboard/Load").gameObject.SetActive (false);
					Update_LevelFailed ();
				}
				LeaderboardWaitCount++;
			} else {
				Invoke ("LeaderBoard_Data", 2f);
				if (GameServices.instance.isSingleDataFetch) {
					GameServices.instance.GetLeaderboard_Data (LevelNo);
				}
			}
		}
	}

	void DisplayLeaderBoard_Data (List<SocialFriendsData> friendList)
	{
		tran_Leaderboard.FindChild ("Dafault_container").gameObject.SetActive (false);
		tran_Leaderboard.FindChild ("Data_container").gameObject.SetActive (true);
		tran_Leaderboard.FindChild ("leaderboard/Load").gameObject.SetActive (false);

		float posX = -2.3f;
		int index = 0;
		Transform scroll_Container = tran_Leaderboard.FindChild ("Data_container/scroll_container");
		scroll_Container.localPosition = Vector3.zero;
		double lastScore = 0;
		int troffyIndex = 0;
		float cLength = 1.88f;
		// Sets the per-row content length. Ten entries use 1.68, giving a ContentLength of 16.8.
		if (friendList.Count < 4) {
			cLength = 1f;
		} else if (friendList.Count < 7) {
			cLength = 1.55f;
		} else if (friendList.Count < 12) {
			cLength = 1.68f;
		} else if (friendList.Count < 18) {
			cLength = 1.8f;
		} else {
			cLength = 1.88f;
		}
		tran_Leaderboard.FindChild ("Data_container").GetComponent<tk2dUIScrollableArea> ().ContentLength = (float)(friendList.Count) * cLength;
		foreach (SocialFriendsData friend in friendList) {
			GameObject friendsContainer = GameController.instance.SpawnPrefabFromResources ("Prefabs/Popups/Leaderboard_Container", false);
			friendsContainer.name = "GoogleContainer_" + index;
			friendsContainer.transform.parent = scroll_Container;
			friendsContainer.transform.localScale = Vector3.one;
			// Rows are laid out horizontally from x = -2.3, with each row 2 units further along.
			friendsContainer.transform.localPosition = new Vector3 (posX, 0.0f, 0.0f);

			// Keeps the first space-separated word. A word longer than 11 characters becomes its
			// first 10 characters plus "..", while an 11-character word is kept whole.
			string tempstr = friend.name.Split (new char[] { ' ' })[0];
			if (tempstr.Length > 11) {
				tempstr = tempstr.Substring (0, 10) + "..";
			}
			friendsContainer.transform.FindChild ("name_txt").GetComponent<TextMesh> ().text = tempstr;
			friendsContainer.transform.FindChild ("troffy").gameObject.SetActive (false);

			// The rank increases only when the score differs from the previous row, so tied scores
			// share a trophy. Scores 500, 500, 300, 200, 100 get ranks 1, 1, 2, 3, 4; the last row
			// gets no trophy. A first score of 0 leaves the rank at 0 and uses "troffy_0".
			if (lastScore != friend.level) {
				troffyIndex++;
			}
			if (troffyIndex < 4) {
				friendsContainer.transform.FindChild ("troffy").gameObject.SetActive (true);
				friendsContainer.transform.FindChild ("troffy").GetComponent<tk2dSprite> ().spriteId = friendsContainer.transform.FindChild ("troffy").GetComponent<tk2dSprite> ().GetSpriteIdByName ("troffy_" + troffyIndex.ToString ("0"));
			}

			string str = string.Empty;
			lastScore = friend.level;
			// "##,#" formats 0 as an empty string, so zero takes the plain ToString branch and
			// shows "0".
			if (friend.level != 0) {
				str = friend.level.ToString ("##,#", CultureInfo.InvariantCulture);
			} else {
				str = friend.level.ToString ();
			}
			friendsContainer.transform.FindChild ("score").GetComponent<TextMesh> ().text = str;

			// The photo is applied only once its texture has loaded; otherwise the prefab's own
			// material stays.
			if (friend.isImageLoaded) {
				friendsContainer.transform.FindChild ("FBLevelFRImg").GetComponent<Renderer> ().material.mainTexture = friend.photoTexture; 
			}

			index++;
			posX += 2f;
		}
	}
}
