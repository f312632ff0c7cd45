/*
 * Shows the level-failed screen and records the failure. OnEnable subscribes to touch gestures,
 * caches the GamePlay component in ccms, pulses the retry button, starts music and schedules the
 * leaderboard slide-in. SetDataToXml must come after OnEnable because it reads ccms, which only
 * OnEnable assigns. From a LevelFailedData it logs analytics, lays out up to four objective cards,
 * raises retry counters in the level XML and PlayerPrefs, and sets the reason text and score. Taps
 * are raycast and routed by collider name to retry or close, and OnDisable removes the gesture
 * handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

public class LevelFailed : MonoBehaviour {

	public TextMesh txtScore;
	public TextMesh txtReason;
	/// <summary>
	/// Set from failed_Data.levelNo in SetDataToXml; the retry energy check only shows the no-lives
	/// popup when this is 1 or more.
	/// </summary>
	int currentLevel_no;

	/// <summary>
	/// Objectives from the last SetDataToXml call; SetObjectives indexes into it, so it must hold
	/// at least Id + 1 entries.
	/// </summary>
	List<objectiveStatus> objList = null;
	/// <summary>
	/// Copied from the failure data and appended to the alternate-level analytics label.
	/// </summary>
	string remainingObjString;
	
	public Transform ObjectiveContainer;
	public AudioClip plsTryAgain;

	public Transform GirlContainer;
	public AudioClip BGSound;

	/// <summary>
	/// Assigned in OnEnable; its flags choose analytics events, the boss layout and the failure
	/// reason.
	/// </summary>
	GamePlay ccms;

	
	void OnGUI() {
		if (GameEditor.withCreator) {
			// Scales IMGUI from a 320x480 layout to the real screen, e.g. 640x960 gives a scale of
			// (2, 2); an angle of 0 means no rotation.
			GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.AngleAxis (0, new Vector3 (1, 1, 1)), new Vector3 (Screen.width / 320f, Screen.height / 480f, 1));
			if (show) {
			}
		}
	}
	void playBgSound()
	{
		StartCoroutine ("soundPlay");
	}
	/// <summary>
	/// The clip is only assigned and played when music is enabled; special mode uses the
	/// controller's current background clip instead of BGSound.
	/// </summary>
	IEnumerator soundPlay()
	{
		if (GameController.instance.isMusicEnabled) {
			if(s_episodeScreen.IsSpecialMode)
				GetComponent<AudioSource>().clip = GameController.instance.curruntBG;
			else
				GetComponent<AudioSource>().clip = BGSound;
			GetComponent<AudioSource>().Play ();
		}

		yield return new WaitForSeconds (0);
	}

	/// <summary>
	/// Fills one objective card from objList[Id] and sets its local x to Xpos. objCounter is parsed
	/// as an int, so a non-numeric counter throws FormatException.
	/// </summary>
	void SetObjectives(Transform obj,int Id,float Xpos){
		tk2dSprite sprite = obj.FindChild("obj").GetComponent<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName(objList[Id].objName);
		Transform objCount = obj.FindChild("objCounter");
		Transform objDone = obj.FindChild("status");
		objCount.GetComponent<EasyFontTextMesh>().text = objList[Id].objCounter;
		// A finished objective whose counter is 0 or less hides the counter and moves the status
		// icon to y 0.8.
		if(int.Parse(objList[Id].objCounter) <= 0 && objList[Id].objStatus){
			objCount.gameObject.SetActive(false);
			objDone.transform.localPosition = new Vector3(objDone.transform.localPosition.x , 0.8f , objDone.transform.localPosition.z);
		}

		sprite = null;
		sprite = objDone.GetComponent<tk2dSprite>();
		// The done icon is drawn at 0.3 scale and the cancel icon at full scale.
		if(objList[Id].objStatus){
			sprite.scale = new Vector3(0.3f,0.3f,1);
			sprite.SetSprite("done");
		}else{
			sprite.scale = new Vector3(1,1,1);
			sprite.SetSprite("cancel");
		}

		obj.transform.localPosition = new Vector3(Xpos,obj.localPosition.y,obj.localPosition.z);
		obj.gameObject.SetActive(true);

		objCount.GetComponent<EasyFontTextMesh>().text = objList[Id].objCounter;
	}

	/// <summary>
	/// Started on retry: after a zero wait it asks the controller to switch the background music
	/// and stops this screen's own audio source.
	/// </summary>
	IEnumerator playOriginalBgSound()
	{
		yield return new WaitForSeconds (0);
		GameController.instance.changeBG (true);
		GetComponent<AudioSource>().Stop ();
	}


	/// <summary>
	/// Invoked 0.05 s after enable, and only outside special mode. The panel is placed at the
	/// bottom edge (y = -orthographicSize), then MoveFrom animates it up from y -10 over 0.5 s. For
	/// an orthographic size of 5 it travels from -10 to -5.
	/// </summary>
	void  EnableMainBG(){
		if(!s_episodeScreen.IsSpecialMode)
		{
			Transform serverLeaderboard = transform.FindChild("server_leaderboard");
			serverLeaderboard.gameObject.SetActive(true);
			serverLeaderboard.transform.position = new Vector3(serverLeaderboard.transform.position.x , -Camera.main.orthographicSize ,
			                                                   serverLeaderboard.transform.position.z);
			iTween.MoveFrom(serverLeaderboard.gameObject,iTween.Hash("y", -10,"time",0.5f,"easeType",iTween.EaseType.linear , 
			                                                         "oncompletetarget",gameObject,"oncomplete","AfterServerLeaderboardPosition"));
		}
	}
	/// <summary>
	/// Tween completion callback; snaps the panel back onto the bottom edge.
	/// </summary>
	void AfterServerLeaderboardPosition()
	{
		Transform serverLeaderboard = transform.FindChild("server_leaderboard");
		serverLeaderboard.transform.position = new Vector3(serverLeaderboard.transform.position.x , -Camera.main.orthographicSize ,
		                                                   serverLeaderboard.transform.position.z);
	}
	public void SetDataToXml(LevelFailedData  failed_Data)
	{
		remainingObjString = failed_Data.remainingObjString;
		// The retry count is read before it is incremented further down, so this event logs the
		// count from before this failure. A missing node is created with 1 first.
		if (ccms.alternateLevelLoaded) {
			XElement lvl = GameDataManager.instance.getlevelNode (failed_Data.levelNo);
			int retryCount=0;
			if (lvl == null) {
				lvl = GameDataManager.instance.CreateNode (failed_Data.levelNo, 1);
			}
			if (lvl != null) {
				retryCount = int.Parse (lvl.Attribute ("retry").Value);
			}
			// Example: LevelNo "16" gives 16 / 15 = 1.07, rounded up to 2.
			int episodeNo = Mathf.CeilToInt (float.Parse (Constants.LevelNo) / 15f);
			GameController.instance.LogFlurryEvent ("Alternate_Levels_Fail", episodeNo + "_Episode_" + episodeNo + "_Level_Fail_With_Retry_Remaining_Objective", "Level_" + Constants.LevelNo + "_Retry_" + retryCount + "_Remaining_" + remainingObjString);
		}
		// Only logged when the level number is below 16.
		if (ccms.rainbowUsedWithoutTapInLevel && int.Parse (Constants.LevelNo) < 16)
			GameController.instance.LogFlurryEvent ("Game_Play_Rainbow_Power_Behave_Tap", "3_Rainbow_Not_tapped_Till_Level", Constants.LevelNo);
		if (ccms.onFireUsedInLevel)
			GameController.instance.LogFlurryEvent ("Onfire_Status", "4_Onfire_Use_Level_Fail", Constants.LevelNo);
		if (ccms.instantOnFireUsedInLevel)
			GameController.instance.LogFlurryEvent ("Onfire_Status", "6_Instant_Onfire_Used_Level__Fail", Constants.LevelNo);
		if (ccms.bombPowerUsedInLevel)
			GameController.instance.LogFlurryEvent ("Level_Status_After_Power_Used", "2_Bomb_Power_Use_Level_Fail", Constants.LevelNo);
		if (ccms.swapPowerUsedInLevel)
			GameController.instance.LogFlurryEvent ("Level_Status_After_Power_Used", "4_Swap_Power_Use_Level_Fail", Constants.LevelNo);
		if (ccms.scissorPowerUsedInLevel)
			GameController.instance.LogFlurryEvent ("Level_Status_After_Power_Used", "6_Scissor_Power_Use_Level_Fail", Constants.LevelNo);
		if (Constants.isRescueUsed)
			GameController.instance.LogFlurryEvent ("Rescue_Used", "3_Level_Fail_After_Rescue_Used", Constants.LevelNo);
		// Cleared after logging so the flag does not carry into the next level.
		Constants.isRescueUsed = false;

		// Normal mode shows the objective cards and girl background; boss mode hides both and
		// shows the BossMode object.
		if (!ccms.bossMode) {
			ObjectiveContainer.gameObject.SetActive (true);
			transform.FindChild ("img-girl-bg").gameObject.SetActive (true);
			transform.FindChild ("BossMode").gameObject.SetActive (false);
			// Every card is hidden first so cards left from a larger count stay off. Only counts 1
			// to 4 are laid out; more than 4 leaves all cards hidden.
			for (int i=0; i<ObjectiveContainer.childCount; i++) {
				ObjectiveContainer.GetChild (i).gameObject.SetActive (false);
			}

			objList = failed_Data.objectives;

			if (objList != null && objList.Count > 0) {
				// X positions are symmetric about 0: one card at 0, two at -1 and 1, three at
				// -1.5, 0 and 1.5, four spaced 1 apart from -1.5 to 1.5.
				if (objList.Count == 1) {
					Transform obj = ObjectiveContainer.FindChild ("objBg1");
					SetObjectives (obj, 0, 0f);
					obj = null;
				} else if (objList.Count == 2) {
					Transform obj = ObjectiveContainer.FindChild ("objBg1");
					SetObjectives (obj, 0, -1f);
					obj = null;

					obj = ObjectiveContainer.FindChild ("objBg2");
					SetObjectives (obj, 1, 1f);
					obj = null;
				} else if (objList.Count == 3) {
					Transform obj = ObjectiveContainer.FindChild ("objBg1");
					SetObjectives (obj, 0, -1.5f);
					obj = null;

					obj = ObjectiveContainer.FindChild ("objBg2");
					SetObjectives (obj, 1, 0);
					obj = null;

					obj = ObjectiveContainer.FindChild ("objBg3");
					SetObjectives (obj, 2, 1.5f);
					obj = null;
				} else if (objList.Count == 4) {
					Transform obj = ObjectiveContainer.FindChild ("objBg1");
					SetObjectives (obj, 0, -1.5f);
					obj = null;

					obj = ObjectiveContainer.FindChild ("objBg2");
					SetObjectives (obj, 1, -0.5f);
					obj = null;

					obj = ObjectiveContainer.FindChild ("objBg3");
					SetObjectives (obj, 2, 0.5f);
					obj = null;

					obj = ObjectiveContainer.FindChild ("objBg4");
					SetObjectives (obj, 3, 1.5f);
					obj = null;
				}
			}
		} else {
			ObjectiveContainer.gameObject.SetActive (false);
			transform.FindChild ("img-girl-bg").gameObject.SetActive (false);
			transform.FindChild ("BossMode").gameObject.SetActive (true);
		}

		// The title's "###" placeholder takes the special level number in special mode and LevelNo
		// otherwise.
		if (s_episodeScreen.IsSpecialMode) {
			transform.FindChild ("img-TitleBox/txt-Title").GetComponent<LocaleText> ().SetLocaleFormattedTextID ("txt_levelFailed", "###", Constants.CurrentSpecialLevelNo);
		} else {
			transform.FindChild ("img-TitleBox/txt-Title").GetComponent<LocaleText> ().SetLocaleFormattedTextID ("txt_levelFailed", "###", Constants.LevelNo);
		}
		currentLevel_no = failed_Data.levelNo;

		// Marks the level's status as "1", adds one to its retry attribute and saves the XML file.
		// A missing node is created first. A non-integer retry value makes int.Parse throw.
		if (s_episodeScreen.IsSpecialMode) {
			XElement specCol = GameDataManager.instance.GetSpeciallevelNode(failed_Data.levelNo,1);
			if(specCol == null)
			{
				specCol = GameDataManager.instance.CreateSpecialLevelNode(failed_Data.levelNo, s_episodeScreen.CurrentSpecialMode ,1);
			}
			
			if(specCol != null)
			{
				specCol.Attribute("status").Value = "1";
				int retry = int.Parse(specCol.Attribute("retry").Value);
				specCol.Attribute("retry").Value = ""+(retry + 1);
				XMLParser.SaveXML(GameDataManager.xdoc_SpecialModeLevels,GameDataManager.instance.SpecialMode_XML_Name,true);
			}
		} else {
			XElement lvl = GameDataManager.instance.getlevelNode (failed_Data.levelNo);
			if(lvl == null)
			{
				lvl = GameDataManager.instance.CreateNode(failed_Data.levelNo,1);
			}
			
			if(lvl != null)
			{
				lvl.Attribute("status").Value = "1";
				int retry = int.Parse(lvl.Attribute("retry").Value);
				lvl.Attribute("retry").Value = ""+(retry + 1);
				XMLParser.SaveXML(GameDataManager.xdoc_levelData,GameDataManager.instance.level_XML_Name,true);
			}
		}
		
		// A global retry counter kept in PlayerPrefs, saved at once and also sent through
		// WebCallBack.
		int retry_count = PlayerPrefs.GetInt ("localRetry");
		retry_count++;
		PlayerPrefs.SetInt ("localRetry", retry_count);
		PlayerPrefs.Save ();
		WebCallBack.instance.Set_StoreData ("localRetry", PlayerPrefs.GetInt ("localRetry").ToString ());
		
		// Only failures on the last unlocked level count here. The key is per computed episode,
		// e.g. level 31 gives ceil(31 / 15) = 3 and the key "retentionRetryE3".
		if (int.Parse(Constants.LevelNo) == GameController.LastUnlockedLevel) {
			int currentEpisodeNo = Mathf.CeilToInt (float.Parse (Constants.LevelNo) / 15f);
			int retentionRetry = PlayerPrefs.GetInt ("retentionRetryE" + currentEpisodeNo, 0);
			retentionRetry++;
			PlayerPrefs.SetInt ("retentionRetryE" + currentEpisodeNo, retentionRetry);
			PlayerPrefs.Save ();
		}

		// For Hindi the material is swapped along with the font so the mesh uses the font's glyph
		// texture.
		if (LocaleManager.instance.currentLocale == LocaleManager.Locales.HIN) {
			txtReason.font = LocaleManager.instance.CurrentFont;
			txtReason.GetComponent<MeshRenderer> ().material = LocaleManager.instance.CurrentFont.material;
		}
		// No-match failures get reason 3; otherwise "Time" mode gets reason 1 and every other mode
		// reason 2.
		if (!ccms.noMatchCase) {
			if (ccms.mode.Equals ("Time")) {
				txtReason.text = LocaleManager.instance.GetLocaleString ("txt_levelfailreason1");
			} else {
				txtReason.text = LocaleManager.instance.GetLocaleString ("txt_levelfailreason2");
			}
		} else {
			txtReason.text = LocaleManager.instance.GetLocaleString ("txt_levelfailreason3");
		}

		// Polish, Malayalam and Tamil reasons get smaller character sizes than the default 0.055.
		if(LocaleManager.instance.currentLocale==LocaleManager.Locales.PL)
		{
			txtReason.characterSize=0.04f;
		}
		else
		if (LocaleManager.instance.currentLocale == LocaleManager.Locales.MALM || LocaleManager.instance.currentLocale == LocaleManager.Locales.TML) {
			txtReason.characterSize=0.035f;
		}
		else
		{
			txtReason.characterSize=0.055f;
		}
		
		txtScore.GetComponent<s_ScoreAnimation>().Score  = failed_Data.score;
		txtScore.GetComponent<s_ScoreAnimation>().DoAnimation();

		// Touch input is re-enabled only after the whole screen has been filled in.
		GameController.instance.EnableTouch();
	}
	bool show = false;
	/// <summary>
	/// Subscribes both touch and mouse events to the same handlers; OnDisable removes the same
	/// four.
	/// </summary>
	void OnEnable(){
		s_episodeScreen.ShowSpotBanner = true;
		Gesture.onTouchDownE += OnTouchDownEvent;
		Gesture.onMouse1DownE += OnTouchDownEvent;
		
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;

		ccms = GamePlayController.instance.GamePlayRoot.GetComponent<GamePlay>();
		show = true;

		// Loops the retry button's scale between its current size and 1.05 in a ping-pong cycle.
		iTween.ScaleTo(transform.FindChild("btn-retry").gameObject,iTween.Hash("time",1.0f,"x",1.05f,"y",1.05f,"easetype",iTween.EaseType.linear,"looptype","pingpong"));

		playBgSound();
		GameController.instance.UnloadData(1);
		Invoke("EnableMainBG",0.05f);
		GameController.instance.GoogleAnalyticsLogScreens("Level "+Constants.LevelNo+" Fail");
	}

	/// <summary>
	/// Steps through GirlContainer's first three children as frames, then plays the try-again clip
	/// if sound is on. The container needs at least three children.
	/// </summary>
	IEnumerator GirlAnimation()
	{
		yield return new WaitForSeconds(0.8f);
		GirlContainer.GetChild(0).gameObject.SetActive(false);
		GirlContainer.GetChild(1).gameObject.SetActive(true);

		yield return new WaitForSeconds(0.05f);
		GirlContainer.GetChild(1).gameObject.SetActive(false);
		GirlContainer.GetChild(2).gameObject.SetActive(true);

		yield return new WaitForSeconds(0.05f);
		if(GameController.instance.isSoundEnabled)
			GetComponent<AudioSource>().PlayOneShot(plsTryAgain);
	}
	
	void OnDisable(){
		Gesture.onTouchDownE -= OnTouchDownEvent;
		Gesture.onMouse1DownE -= OnTouchDownEvent;
		
		Gesture.onTouchUpE	-= OnTouchUpEvent;
		Gesture.onMouse1UpE	-= OnTouchUpEvent;

		// Hidden on disable so the next enable starts with the panel off until EnableMainBG runs.
		transform.FindChild("server_leaderboard").gameObject.SetActive(false);
	}
	/// <summary>
	/// Casts a 10-unit 2D ray from the UI camera and matches the hit collider's name. Each button
	/// is blocked while touch is unavailable and then locks touch for 0.6 s against double taps.
	/// </summary>
	void OnTouchDownEvent(Vector2 pos)
	{

		Ray r = GameController.instance.UICamera.ScreenPointToRay(pos);
		
		RaycastHit2D rayHitObj = Physics2D.Raycast(r.origin, r.direction, 10f);
		
		if (rayHitObj.collider != null) 
		{
			if (rayHitObj.collider.name == "btn-retry") {
				if (GameController.instance.isTouchAvailable ()) {
						GameController.instance.DisableTouchForDelay (0.6f);
					GameController.instance.AddButtonTouchEffect (rayHitObj.transform, true);
						// The action is delayed by Invokedelay so the touch effect can play first;
						// the close button acts right away.
						Invoke ("OnRetryButtonPressed", GameController.instance.Invokedelay);
				}
			} else if (rayHitObj.collider.name == "btn-menu") {
					if (GameController.instance.isTouchAvailable ()) {
						GameController.instance.DisableTouchForDelay (0.6f);
					GameController.instance.AddButtonTouchEffect (rayHitObj.transform, true);
						Invoke ("OnMenuButtonPressed", GameController.instance.Invokedelay);
				}
			} else if (rayHitObj.collider.name == "btn-close-levelfail") {
					if (GameController.instance.isTouchAvailable ()) {
						GameController.instance.DisableTouchForDelay (0.6f);
					GameController.instance.AddButtonTouchEffect (rayHitObj.transform, true);
						GameController.instance.OnCloseButtonPressed (true);
				}
			}
		}
	}
	void OnTouchUpEvent(Vector2 pos)
	{
		
	}
	void OnCloseButtonPressed ()
	{
		GameController.instance.OnCloseButtonPressed (true);
	}
	/// <summary>
	/// Infinite energy always allows the retry. Otherwise the popup shows when currentLevel_no is
	/// at least 1 and energy is below EnergyDecuctionSlot, e.g. energy 0 with a slot of 1.
	/// </summary>
	void OnRetryButtonPressed(){
		s_episodeScreen.ShowSpotBanner = false;
		StartCoroutine(playOriginalBgSound());
		bool showPopUp = false;
		if(!GameController.instance.CheckForInfiniteEnergy() )
		{
			if(currentLevel_no >= 1 && s_Energy.Energy < s_Energy.EnergyDecuctionSlot )
			{
				showPopUp = true;
			}
		}
		if (!showPopUp) {
			if (ccms.helpLevel) {
				GameController.instance.LogFlurryEvent ("Help_Level_Retry_Status", "1_Help_Levels_Retry", "Level_No_" + Constants.LevelNo);
			} else
				GameController.instance.LogFlurryEvent ("Help_Level_Retry_Status", "2_Level_Retry_Others", Constants.LevelNo);
			CallLoading_indicator();				
		}else {
			// Closes this window before pushing the no-lives popup in its place.
			GameController.instance.OnCloseButtonPressed(true);
			GameObject NoLifeLeftPopUp = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_NoLifeLeft",false);
			GameController.instance.PushWindow(NoLifeLeftPopUp);
		}
	}
	void CallLoading_indicator()
	{
		GameObject Loading_indicator = GameController.instance.SpawnPrefabFromResources ("Prefabs/Popups/LoadingTips/Loading_indicator", false);
		// Tags the indicator with "levelFailed" as the screen it was opened from.
		Loading_indicator.GetComponent<LoadingIndicator>().LastScreen="levelFailed";
		GameController.instance.PushWindow (Loading_indicator);
	}
	void OnMenuButtonPressed()
	{
	}

}
