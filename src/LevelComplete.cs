/*
 * Runs the level-complete popup from the moment it is shown until the player leaves it. OnEnable
 * lays out the share, next and retry buttons and starts a white fade. SetDataToXml, called from
 * outside with the result, writes score, stars and unlock progress into the level XML and sets the
 * flags that choose where Next and Close lead. When the fade ends, the fireworks, leaderboard,
 * score count-up and star animation play, and then a rate-us or brag popup may follow. Taps go
 * through onTapUp, which calls the button handlers after a short delay, and OnDisable resets the
 * popup so it can be shown again.
 */
using UnityEngine;
using System.Collections;
using System.Linq.Expressions;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Xml.Linq;


/// <summary>
/// this script controls the behaviour of the level complete scene
/// </summary>
public class LevelComplete : MonoBehaviour {
	public Transform textContainer;
	public Transform design_box;
	public Transform PopUpBox;
	public SpriteRenderer WhiteBG;
	public LevelCompleteData levelCompletedData;
	int Current_levelNo;
	bool TransitToMainScreen;
	bool EnableObjectMoveAnimation;
	bool TransitToEpisodScreen = true;
	public Transform RateUsButton;
	/// <summary>
	/// Level numbers checked with Contains, both for the floating rate-us button and for swapping
	/// the share button in OnEnable.
	/// </summary>
	List<int> rateusButtonFreq = new List<int>(){20,36,58,77,84,99,105,116,131,153,172,193,223,248,260,275,295,313,336,351,372,391,408};
	List<int> rateusButtonSpecialModeFreq = new List<int>(){23};
	/// <summary>
	/// Levels on which the rate popup was already pushed. Both lists are created once in Awake and
	/// are not cleared in OnDisable, so they stop a repeat while this component lives.
	/// </summary>
	List<int> rateShown;
	List<int> rateShown_Special;
	List<int> gPlusShown;
	/// <summary>
	/// Fetched in OnEnable from the gameplay root. SetDataToXml reads its per-level flags in normal
	/// mode, so OnEnable has to run before SetDataToXml.
	/// </summary>
	GamePlay ccms;
	/// <summary>
	/// Copied from the "localRetry" preference in SetDataToXml before that preference is reset to
	/// 0. EnableMainBG shows the rate button only when it is 0.
	/// </summary>
	int localRetry;

	void Awake(){
		rateShown=new List<int>();
		rateShown_Special=new List<int>();
		gPlusShown=new List<int>();
	}
	/// <summary>
	/// Starts the popup's own music five seconds after it opens. The clip is replaced with the
	/// current background clip only in special mode.
	/// </summary>
	IEnumerator playBgSound () {
		yield return new WaitForSeconds (5f);
		if (GameController.instance.isMusicEnabled == true) {
			//______SOUND
			if(s_episodeScreen.IsSpecialMode==true){
				GetComponent<AudioSource>().clip=GameController.instance.curruntBG;
			}
			GetComponent<AudioSource> ().Play ();
		}
	}
	void OnEnable(){
		// The spot banner flag is raised for normal levels and cleared for special levels.
		// OnNextClick clears it again when the player moves on.
		if(s_episodeScreen.IsSpecialMode==false){
			s_episodeScreen.ShowSpotBanner=true;

		}
		else{
			s_episodeScreen.ShowSpotBanner=false;
		}
		
		// Touch stays disabled until GameController re-enables it. DisableTouchForDelay calls
		// later in the flow hand it back after the animations.
		GameController.instance.DisableTouch ();
		// Both gesture events go to onTapUp. OnDisable removes the same handlers, so repeated show
		// and hide cycles do not stack subscriptions.
		Gesture.onTouchDownE += onTapUp;
		Gesture.onMouse1UpE += onTapUp;
		ccms = GamePlayController.instance.GamePlayRoot.GetComponent<GamePlay>();
		StartAnimation ();
		StartCoroutine ("playBgSound");

      	if (s_episodeScreen.IsSpecialMode == true)
        {
            // On the final level there is no next level, so Next is hidden and the share button
            // moves to x = 0. Otherwise Next sits at -1.07 and share at 1.
            if (int.Parse(Constants.CurrentSpecialLevelNo) >= int.Parse(Constants.TotalSpecialLevelCount))
            {
                PopUpBox.FindChild("Buttons/btn-next").gameObject.SetActive(false);
                GameObject g = PopUpBox.FindChild("Buttons/btn-FBShare").gameObject;
                g.transform.localPosition = new Vector3(0f, 0.7f, g.transform.localPosition.z);
            }
            else
            {
                PopUpBox.FindChild("Buttons/btn-next").gameObject.SetActive(true);
                PopUpBox.FindChild("Buttons/btn-next").transform.localPosition = new Vector3(-1.07f, 0.7f, PopUpBox.FindChild("Buttons/btn-next").transform.localPosition.z);
                GameObject g = PopUpBox.FindChild("Buttons/btn-FBShare").gameObject;
                g.transform.localPosition = new Vector3(1f, 0.7f, g.transform.localPosition.z);
            }
        }
        else
        {
            if (int.Parse(Constants.LevelNo) >= Constants.TOTAL_LEVELS)
            {
                PopUpBox.FindChild("Buttons/btn-next").gameObject.SetActive(false);
                GameObject g = PopUpBox.FindChild("Buttons/btn-FBShare").gameObject;
                g.transform.localPosition = new Vector3(0f, 0.7f, g.transform.localPosition.z);
            }
            else
            {
                PopUpBox.FindChild("Buttons/btn-next").gameObject.SetActive(true);
                PopUpBox.FindChild("Buttons/btn-next").transform.localPosition = new Vector3(-1.07f, 0.7f, PopUpBox.FindChild("Buttons/btn-next").transform.localPosition.z);
                GameObject g = PopUpBox.FindChild("Buttons/btn-FBShare").gameObject;
                g.transform.localPosition = new Vector3(1f, 0.7f, g.transform.localPosition.z);
            }
        }

		// Without the share service, share is hidden and whichever of Next or Retry is visible is
		// centred at x = 0. With it, that button moves to x = -1 beside the share button.
		if(!Constants.ISFACEBOOKAVAILABLE){
			PopUpBox.FindChild("Buttons/btn-FBShare").gameObject.SetActive(false );
			if(PopUpBox.FindChild("Buttons/btn-next").gameObject.activeSelf){
				PopUpBox.FindChild("Buttons/btn-next").localPosition=new Vector3(0,PopUpBox.FindChild("Buttons/btn-next").localPosition.y,PopUpBox.FindChild("Buttons/btn-next").localPosition.z);
			}else{
				PopUpBox.FindChild("Buttons/btn-retry").localPosition=new Vector3(0,PopUpBox.FindChild("Buttons/btn-retry").localPosition.y,PopUpBox.FindChild("Buttons/btn-retry").localPosition.z);
			}
		}else{
			PopUpBox.FindChild("Buttons/btn-FBShare").gameObject.SetActive(true );
			PopUpBox.FindChild("Buttons/btn-TWShare").gameObject.SetActive(false);
			if(PopUpBox.FindChild("Buttons/btn-next").gameObject.activeSelf){
				PopUpBox.FindChild("Buttons/btn-next").localPosition=new Vector3(-1f,PopUpBox.FindChild("Buttons/btn-next").localPosition.y,PopUpBox.FindChild("Buttons/btn-next").localPosition.z);
			}else{
				PopUpBox.FindChild("Buttons/btn-retry").localPosition=new Vector3(-1f,PopUpBox.FindChild("Buttons/btn-retry").localPosition.y,PopUpBox.FindChild("Buttons/btn-retry").localPosition.z);
			}
			// On rate-us levels in normal mode, with the second share service available and the
			// user logged in, the second share button replaces the first. This happens only after
			// the first share has been done and the second has not. The remaining button then
			// moves to -1.4.
			if(FacebookHelper.instance.isTwitterAvaiable&&FacebookHelper.instance.isUserLoggedIn()&&s_episodeScreen.IsSpecialMode==false && rateusButtonFreq.Contains(int.Parse(Constants.LevelNo)))
			{
				if(PlayerPrefs.GetInt("TWLevelCompletedShare",0)==0&&PlayerPrefs.GetInt("FBLevelCompletedShare",0)==1)
				{
					PopUpBox.FindChild("Buttons/btn-FBShare").gameObject.SetActive(false );
					PopUpBox.FindChild("Buttons/btn-TWShare").gameObject.SetActive(true);
					if(PopUpBox.FindChild("Buttons/btn-next").gameObject.activeSelf){
						PopUpBox.FindChild("Buttons/btn-next").localPosition=new Vector3(-1.4f,PopUpBox.FindChild("Buttons/btn-next").localPosition.y,PopUpBox.FindChild("Buttons/btn-next").localPosition.z);
					}else{
						PopUpBox.FindChild("Buttons/btn-retry").localPosition=new Vector3(-1.4f,PopUpBox.FindChild("Buttons/btn-retry").localPosition.y,PopUpBox.FindChild("Buttons/btn-retry").localPosition.z);
					}
				}
			}

		}
		GameController.instance.BackgroundMusic.Stop();
		PopUpBox.FindChild("text_container/img-newScore/img-new-text").gameObject.SetActive(false);

		// The localized "new best" text is broken onto one word per line by NewLineOnSpace.
		EasyFontTextMesh newBestText=PopUpBox.FindChild ("text_container/img-newScore/NewBestText").GetComponent<EasyFontTextMesh> ();
		newBestText.gameObject.SetActive(true);
		newBestText.text = NewLineOnSpace (LocaleManager.instance.GetLocaleString ("txt_newbest"));

		// Passes 1f to GameController.UnloadData while the popup opens.
		GameController.instance.UnloadData (1f);
		GameController.instance.GoogleAnalyticsLogScreens( "Level Complete");
	}
	/// <summary>
	/// Joins the space-separated words with newlines. For example, "New Best" becomes "New\nBest".
	/// An empty string comes back empty, and two spaces in a row produce a blank line.
	/// </summary>
	string NewLineOnSpace(string comparingText)
	{
		string[] values = comparingText.Split(' ');
		comparingText = values[0];
		for (int i = 1; i < values.Length; i++)
		{
			comparingText = comparingText + "\n" + values[i];
		}
		return comparingText;
	}
	void EnableGirlAnimation(){
	}
	/// <summary>
	/// Undoes what the show sequence turned on. The new-score badge goes back to local (2, -1.4, 0)
	/// because the ping-pong tween in SetDataToXml leaves it at an arbitrary x.
	/// </summary>
	void OnDisable(){
		EnableObjectMoveAnimation=false;
		Gesture.onTouchDownE -= onTapUp;
		Gesture.onMouse1UpE -= onTapUp;
		design_box.gameObject.SetActive (false);
		// Button Animators are switched back on and any tween still running on the buttons is
		// stopped before the next showing.
		foreach(Transform Obj in transform.GetComponent<WindowTransition>().Buttons){
			if(Obj.GetComponent<Animator>()){
				Obj.GetComponent<Animator>().enabled=true;}
			iTween.Stop(Obj.gameObject);
		}
		// Clearing the data means SetDataToXml has to be called again before EnableMainBG runs on
		// the next showing, because that method reads the score from it.
		levelCompletedData = null;
		RateUsButton.gameObject.SetActive(false);
		transform.FindChild ("server_leaderboard").gameObject.SetActive (false);
		iTween.Stop (textContainer.FindChild ("img-newScore").gameObject);
		textContainer.FindChild ("img-newScore").gameObject.SetActive (false);
		textContainer.FindChild ("img-newScore").localPosition = new Vector3 (2f, -1.4f, 0);
		transform.FindChild("blast color fireworks only").gameObject.SetActive(false);
	}
	/// <summary>
	/// Fades the white sheet in over 0.5 s. The oncomplete parameter 0 makes OnFadeAnimCompleted
	/// run the second stage.
	/// </summary>
	void StartAnimation(){
		iTween.ValueTo (WhiteBG.gameObject, 
		                iTween.Hash ("from", 0f, 
		             "to", 1f, 
		             "time", 0.5f,
		             "easetype", "linear",
		             "onupdate", "OnBGOpacityUpdate",
		             "onupdatetarget", gameObject,
		             "oncomplete", "OnFadeAnimCompleted",
		             "oncompletetarget", gameObject,
		             "oncompleteparams", 0));
	}
	void OnBGOpacityUpdate(float opacity){
		WhiteBG.color = new Color (1, 1, 1, opacity);
	}
	/// <summary>
	/// With 0, it sets the title with the level number in place of "###", shows the design box and
	/// fades the sheet back out, passing 1 so the next call does nothing. EnableMainBG is invoked
	/// at 0.6 s, just after that 0.5 s fade ends.
	/// </summary>
	void OnFadeAnimCompleted(int FadeOut){
		if(FadeOut == 0){
			if(s_episodeScreen.IsSpecialMode==true){
				PopUpBox.FindChild("img-TitleBox/txt-Title").GetComponent<LocaleText>().SetLocaleFormattedTextID("txt_levelComplete","###",Constants.CurrentSpecialLevelNo,0.0f);
			}
			else{
				PopUpBox.FindChild ("img-TitleBox/txt-Title").GetComponent<LocaleText> ().SetLocaleFormattedTextID("txt_levelComplete","###", Constants.LevelNo, 0.0f);
			}
			this.design_box.gameObject.SetActive (true);
			iTween.ValueTo (WhiteBG.gameObject,
			                iTween.Hash ("from", 1f,
			             "to", 0f,
			             "time", 0.5f,
			             "easetype", "linear",
			             "onupdate", "OnBGOpacityUpdate",
			             "onupdatetarget", gameObject,
			             "oncomplete", "OnFadeAnimCompleted",
			             "oncompletetarget", gameObject,
			             "oncompleteparams", 1));
			Invoke ("EnableMainBG", 0.6f);
		}
	}
	/// <summary>
	/// Runs when the rate button's slide-in finishes. The null check keeps the floating component
	/// from being added twice.
	/// </summary>
	void startRateAnim(Transform rateButton){
		if(rateButton.gameObject.GetComponent<rateYFloat>() == null)
			rateButton.gameObject.AddComponent<rateYFloat>();
	}
	/// <summary>
	/// After the leaderboard's MoveFrom tween, its y is pinned again to the negative orthographic
	/// size of the main camera.
	/// </summary>
	void AfterServerLeaderboardPosition(){
		Transform ServerLeaderboard = transform.FindChild ("server_leaderboard");
		ServerLeaderboard.transform.position = new Vector3 (ServerLeaderboard.transform.position.x, -Camera.main.orthographicSize, ServerLeaderboard.transform.position.z);

	}
	/// <summary>
	/// Second stage of the show sequence: fireworks, then in normal mode the leaderboard slides up
	/// from y = -10.
	/// </summary>
	void EnableMainBG(){
		transform.FindChild("blast color fireworks only").gameObject.SetActive(true);
		if(s_episodeScreen.IsSpecialMode == false){
			Transform ServerLeaderboard = transform.FindChild ("server_leaderboard");
			ServerLeaderboard.gameObject.SetActive (true);

			ServerLeaderboard.transform.position = new Vector3 (ServerLeaderboard.transform.position.x, -Camera.main.orthographicSize, ServerLeaderboard.transform.position.z);
			iTween.MoveFrom (ServerLeaderboard.gameObject, iTween.Hash ("y", -10, "time", 0.5f, "easeType",
			                                                           iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "AfterServerLeaderboardPosition"));
		}
		if(s_episodeScreen.IsSpecialMode == false){
			// The rate button slides in only on a listed level, when the level was not retried
			// locally, when rating is not done and when the build is not the beta copy.
			if(rateusButtonFreq.Contains(int.Parse(Constants.LevelNo)) && localRetry==0 &&
			   int.Parse(GameDataManager.instance.GetGameDataField("RateUsDone"))==0 &&
			   !GameDataManager.instance.isGoogleBetaCopy){
				RateUsButton.gameObject.SetActive(true);
				iTween.MoveFrom(RateUsButton.gameObject,iTween.Hash("y",-10,"time",1.5f,"easeType",
				                                                    iTween.EaseType.linear,"oncomplete","startRateAnim","oncompletetarget",gameObject,"oncompleteparams",RateUsButton));
			}
		}
		Transform txtScore = textContainer.FindChild ("txt-scoreValue");
		// Reads levelCompletedData, so SetDataToXml must already have run. The star and popup
		// coroutine starts after the score animation is triggered.
		txtScore.GetComponent<s_ScoreAnimation> ().Score = levelCompletedData.score;
		txtScore.GetComponent<s_ScoreAnimation> ().DoAnimation ();

		StartCoroutine ("CallStartAnimation");
	}
	/// <summary>
	/// Sets the level complete data to XML.
	/// </summary>
	public void SetDataToXml(LevelCompleteData levelCompleteData)
	{
		// Stores the result for the later animation steps. Everything after this point edits the
		// saved level data and the navigation flags.
		levelCompletedData = levelCompleteData;
		if(s_episodeScreen.IsSpecialMode==false){
			// For users flagged as new, each level-complete event is sent once per level, guarded
			// by a "loggedEndSP" preference keyed on the level number.
			if(PlayerPrefs.GetInt("newUser", -1)==1){
				if(int.Parse(Constants.LevelNo)<101){
					// First 100 Levels
					if(PlayerPrefs.GetInt("loggedEndSP"+ Constants.LevelNo, 0)==0){
						PlayerPrefs.SetInt("loggedEndSP"+ Constants.LevelNo, 1);
						GameController.instance.LogFlurryEvent("SP_Level_"+Constants.LevelNo+"_Complete", string.Empty,string.Empty);
						if(int.Parse(Constants.LevelNo)==6){
							GameController.instance.LogFlurryEvent("SP_Tutorial_Start_1_End", string.Empty,string.Empty);
						}
						if(int.Parse(Constants.LevelNo)==13){
							GameController.instance.LogFlurryEvent("SP_Tutorial_Start_2_End", string.Empty,string.Empty);
						}
					}
				}else{
					// Later 320 Levels
					if(PlayerPrefs.GetInt("loggedEndSP"+ Constants.LevelNo, 0)==0){
						PlayerPrefs.SetInt("loggedEndSP"+ Constants.LevelNo, 1);
						GameController.instance.googleAnalytics.LogEvent("Exit_Point_Event_Tracking", "SP_Level_"+Constants.LevelNo+"_Complete",string.Empty,1);
					}
				}

				// Every fifteenth level closes an episode. For example, level 45 gives ceil(45 /
				// 15) = 3, and that episode event is also sent once.
				if(int.Parse(Constants.LevelNo) % 15 ==0){
					// Episode Complete Event
					int Eps=Mathf.CeilToInt(int.Parse(Constants.LevelNo)/15f);
					if(PlayerPrefs.GetInt("loggedEndEpisodeSP"+Eps, 0)==0){
						PlayerPrefs.SetInt("loggedEndEpisodeSP"+Eps, 1);
						GameController.instance.LogFlurryEvent("SP_Episode_"+Eps + "_Complete", string.Empty,string.Empty);
					}
				}
			}
			// In boss mode both girl animations are hidden. Otherwise the regional-language flag
			// chooses which of the two is shown.
			if(ccms.bossMode == true)
			{
				PopUpBox.FindChild("GirlAnimation").gameObject.SetActive(false);
				transform.FindChild("PopUpBox/GirlAnimation-special").gameObject.SetActive(false);
				PopUpBox.FindChild("BossMode").gameObject.SetActive(true);
			}
			else{
				PopUpBox.FindChild("BossMode").gameObject.SetActive(false);
				transform.FindChild("PopUpBox/GirlAnimation").gameObject.SetActive(Constants.instance.isRegionalLanugageEnabled);
				transform.FindChild("PopUpBox/GirlAnimation-special").gameObject.SetActive(!Constants.instance.isRegionalLanugageEnabled);
			}

			// Power and rescue events come from flags on the gameplay component. The rescue flag
			// is cleared right after this block, whatever the mode.
			if(ccms.rainbowUsedWithoutTapInLevel && int.Parse(Constants.LevelNo)< 16) {
				GameController.instance.LogFlurryEvent("Game_Play_Rainbow_Power_Behave_Tap","3_Rainbow_Not_tapped_Till_Level",Constants.LevelNo);
			}
			if(ccms.onFireUsedInLevel){
				GameController.instance.LogFlurryEvent("Onfire_Status", "3_Onfire_Use_Level_Complete", Constants.LevelNo);
				GameController.instance.LogFlurryEvent("Level_Status_After_Power_Used", "8_Level_Complete_Using_Power_and_Onfire", "Onfire_Generate");
			}
			if(ccms.instantOnFireUsedInLevel){
				GameController.instance.LogFlurryEvent("Onfire_Status", "6_Instant_Onfire_Used_Level_Complete", Constants.LevelNo);
				GameController.instance.LogFlurryEvent("Level_Status_After_Power_Used", "8_Level_Complete_Using_Power_and_Onfire", "Instant_Onfire");
			}
			if(ccms.bombPowerUsedInLevel){
				GameController.instance.LogFlurryEvent("Level_Status_After_Power_Used", "1_Bomb_Power_Use_Level_Complete", Constants.LevelNo);
				GameController.instance.LogFlurryEvent("Level_Status_After_Power_Used", "8_Level_Complete_Using_Power_and_Onfire", "Bomb_Power");
			}
			if(ccms.swapPowerUsedInLevel){
				GameController.instance.LogFlurryEvent("Level_Status_After_Power_Used", "3_Swap_Power_Use_Level_Complete", Constants.LevelNo);
				GameController.instance.LogFlurryEvent("Level_Status_After_Power_Used", "8_Level_Complete_Using_Power_and_Onfire", "Swap_Power");
			}
			if(ccms.scissorPowerUsedInLevel){
				GameController.instance.LogFlurryEvent("Level_Status_After_Power_Used", "5_Scissor_Power_Use_Level_Complete", Constants.LevelNo);
				GameController.instance.LogFlurryEvent("Level_Status_After_Power_Used", "8_Level_Complete_Using_Power_and_Onfire", "Scissor_Power");
			}
			if(Constants.isRescueUsed == true){
				GameController.instance.LogFlurryEvent("Rescue_Used", "2_Level_Complete_After_Rescue_Used", Constants.LevelNo);
			}
		}else{
			PopUpBox.FindChild("BossMode").gameObject.SetActive(false);
			transform.FindChild("PopUpBox/GirlAnimation").gameObject.SetActive(Constants.instance.isRegionalLanugageEnabled);
			transform.FindChild("PopUpBox/GirlAnimation-special").gameObject.SetActive(!Constants.instance.isRegionalLanugageEnabled);
		}
		Constants.isRescueUsed = false;
		// Both transit flags start false and are set again only when this completion unlocks a new
		// highest level.
		TransitToEpisodScreen = false;
		TransitToMainScreen = false;		
		Current_levelNo = levelCompleteData.levelNo;
		
		if(s_episodeScreen.IsSpecialMode==false){
			// Normal mode: a level that is a multiple of 15, is not the last one, and belongs to
			// the last unlocked episode unlocks the next episode. For example, level 30 with
			// LastUnlockedEpisod 2 gives episode 2, so the unlock flag is set.
			int episodeNo = Mathf.CeilToInt (float.Parse (Current_levelNo.ToString ()) / 15f);
			if (levelCompleteData.levelNo != Constants.TOTAL_LEVELS && Current_levelNo % 15 == 0 && PlayerPrefs.GetInt ("LastUnlockedEpisod", 1) == episodeNo){
				s_episodeScreen.UnlockEpisod = true; 
			}
		}else{
			if(levelCompleteData.levelNo!=int.Parse(Constants.TotalSpecialLevelCount)){
				if(levelCompleteData.levelNo%15==0)
				{
					// Special mode stores its episode number in CurrentSpecialMode. The number is
					// one higher when this completion unlocks the next special episode.
					if(PlayerPrefs.GetInt("lastUnlockedSpecialEpisode",1)==Mathf.CeilToInt(float.Parse(levelCompleteData.levelNo.ToString())/15f))
					{
						s_episodeScreen.UnlockEpisod = true;
						s_episodeScreen.CurrentSpecialMode=
							Mathf.CeilToInt(float.Parse(levelCompleteData.levelNo.ToString())/15f)+1;
						Debug.LogError(s_episodeScreen.UnlockEpisod+"   set value here");
					}
					else{
						s_episodeScreen.CurrentSpecialMode=Mathf.CeilToInt(float.Parse(levelCompleteData.levelNo.ToString())/15f);
					}
				}
				else{
					s_episodeScreen.CurrentSpecialMode=Mathf.CeilToInt(float.Parse(levelCompleteData.levelNo.ToString())/15f);
				}
			}
			else if(PlayerPrefs.GetInt(string.Empty+GameDataManager.instance.DefaultSpecialModecategory+"_Reward_show",0)==0)
			{
				GameController.instance.DisableTouchForDelay(4f);
				Invoke("CallChristmasReward",3f);
			}
		}
		if(levelCompleteData.levelNo>=1){
			GameController.instance.EnergyPlus(s_Energy.EnergyDecuctionSlot);
		}		
		XElement gdNode=null;
		// New Check for Special Mode
		if(s_episodeScreen.IsSpecialMode==true){
			// A special level number above the total is replaced with CurrentSpecialLevelNo before
			// the node lookup.
			if(levelCompleteData.levelNo>int.Parse(Constants.TotalSpecialLevelCount)){
				levelCompleteData.levelNo=int.Parse(Constants.CurrentSpecialLevelNo);
			}
			// If no node exists yet for this level, one is created, so the score update below has
			// an element to write to.
			gdNode=GameDataManager.instance.GetSpeciallevelNode(levelCompleteData.levelNo,1);

			if(gdNode==null){
				gdNode=GameDataManager.instance.CreateSpecialLevelNode(levelCompleteData.levelNo,1,1);
			}
		}else{
			gdNode=GameDataManager.instance.getlevelNode(levelCompleteData.levelNo);
			if(gdNode==null){
				gdNode=GameDataManager.instance.CreateNode(levelCompleteData.levelNo,1);
			}
		}
		// New Check for Special Mode
		if(gdNode!=null){
			if(s_episodeScreen.IsSpecialMode==false){
				// A saved score of 0 means this is the first completion. Only then is the
				// difficulty event sent, bucketed by earlier retries. For example, 12 retries
				// falls in the 11 to 15 bucket.
				if(int.Parse(gdNode.Attribute("score").Value)==0)
				{
					int RetryBefore= int.Parse(gdNode.Attribute("retry").Value);
					if(RetryBefore>30){
						GameController.instance.LogFlurryEvent("Level_Difficulty_status", "10_Hard_Levels_More_Than_30_Retry", Constants.LevelNo);
					}else if(RetryBefore>=26 && RetryBefore <= 30){
						GameController.instance.LogFlurryEvent("Level_Difficulty_status", "9_Hard_Levels_26_To_30_Retry", Constants.LevelNo);
					}else if(RetryBefore>=21 && RetryBefore <= 25){
						GameController.instance.LogFlurryEvent("Level_Difficulty_status", "8_Hard_Levels_21_To_25_Retry", Constants.LevelNo);
					}else if(RetryBefore>=16 && RetryBefore <= 20){
						GameController.instance.LogFlurryEvent("Level_Difficulty_status", "7_Hard_Levels_16_To_20_Retry", Constants.LevelNo);
					}else if(RetryBefore>=11 && RetryBefore <= 15){
						GameController.instance.LogFlurryEvent("Level_Difficulty_status", "6_Hard_Levels_11_To_15_Retry", Constants.LevelNo);
					}else if(RetryBefore>=8 && RetryBefore <= 10){
						GameController.instance.LogFlurryEvent("Level_Difficulty_status", "5_Hard_Levels_8_To_10_Retry", Constants.LevelNo);
					}else if(RetryBefore>=6 && RetryBefore <= 7){
						GameController.instance.LogFlurryEvent("Level_Difficulty_status", "4_Medium_Levels_6_To_7_Retry", Constants.LevelNo);
					}else if(RetryBefore>=3 && RetryBefore <= 5){
						GameController.instance.LogFlurryEvent("Level_Difficulty_status", "3_Medium_Levels_3_To_5_Retry", Constants.LevelNo);
					}else if(RetryBefore>=1 && RetryBefore <= 2){
						GameController.instance.LogFlurryEvent("Level_Difficulty_status", "2_Easy_Medium_Levels_1_To_2_Retry", Constants.LevelNo);
					}else if(RetryBefore==0)
					{
						GameController.instance.LogFlurryEvent("Level_Difficulty_status", "1_Level_Complete_First_Time", Constants.LevelNo);
					}
					int epsiodeNoTemp=Mathf.CeilToInt(float.Parse(levelCompleteData.levelNo.ToString())/15f);
					// The episode-complete category event is sent once per episode, because the
					// preference stores the highest episode already sent.
					if(int.Parse(Constants.LevelNo) %15 ==0 && PlayerPrefs.GetInt("LoggedFluryyForEpisodeComplete",0) <epsiodeNoTemp){
						PlayerPrefs.SetInt("LoggedFluryyForEpisodeComplete",epsiodeNoTemp);
						FlurryForEpisodeCompleteInapp();
					}
					// Check for Alternate Levels
					if(ccms.alternateLevelLoaded == true){
						GameController.instance.LogFlurryEvent("Alternate_Levels", "2_Alternate_Levels_Completed",Constants.LevelNo);
						int eps = Mathf.CeilToInt(float.Parse(Constants.LevelNo)/15f);
						// eps + 2 is added as integers before the string is joined. For example,
						// level 20 gives eps = 2 and "4_Episode_2_Level_Complete_With_Retry".
						GameController.instance.LogFlurryEvent("Alternate_Levels", eps+2+"_Episode_"+eps+"_Level_Complete_With_Retry", "Level_"+Constants.LevelNo+"_Retry_"+RetryBefore);
					}
				}
				// Only a higher score overwrites the saved one. The new-score badge shows only
				// when a real earlier score existed and the locale enum is 0.
				if (int.Parse (gdNode.Attribute ("score").Value)< levelCompleteData.score)
				{
					if((gdNode.Attribute("score").Value != "0" && (int)LocaleManager.instance.currentLocale == 0) )
					{
						textContainer.FindChild("img-newScore").gameObject.SetActive(true);
						iTween.MoveTo(textContainer.FindChild("img-newScore").gameObject,iTween.Hash("x",2.1f,"easeType",
						                                                                             iTween.EaseType.linear,"loopType",iTween.LoopType.pingPong,"time",1.0f,"islocal",true));
						
					}
					gdNode.Attribute("score").Value = levelCompleteData.score.ToString ();
				}
				// Stars keep their best value as well. The status attribute is set to "1" on every
				// completion.
				if (int.Parse (gdNode.Attribute ("ratings").Value)< levelCompleteData.ratings) {
					gdNode.Attribute ("ratings").Value = levelCompleteData.ratings.ToString ();
				}
				GetComponent<FB_PostLevel>().ratings =levelCompleteData.ratings;
				gdNode.Attribute ("status").Value = "1";
			}else{
				// In case of Special Mode
				if (int.Parse (gdNode.Attribute ("score").Value)< levelCompleteData.score)
				{
					if((gdNode.Attribute("score").Value != "0" && (int)LocaleManager.instance.currentLocale == 0) )
					{
						textContainer.FindChild("img-newScore").gameObject.SetActive(true);
						iTween.MoveTo(textContainer.FindChild("img-newScore").gameObject,iTween.Hash("x",2.1f,"easeType",
						                                                                             iTween.EaseType.linear,"loopType",iTween.LoopType.pingPong,"time",1.0f,"islocal",true));
						
					}
					gdNode.Attribute("score").Value = levelCompleteData.score.ToString ();
				}
				if (int.Parse (gdNode.Attribute ("ratings").Value)< levelCompleteData.ratings) {
					gdNode.Attribute ("ratings").Value = levelCompleteData.ratings.ToString ();
				}
				GetComponent<FB_PostLevel>().ratings =levelCompleteData.ratings;
				gdNode.Attribute ("status").Value = "1";
			}
			// Unless this is the final level, the next level's node is created. When the player
			// passes the furthest unlocked level, the unlock counter moves forward and the
			// retention preferences are cleared.
			if(int.Parse(Constants.LevelNo)!=Constants.TOTAL_LEVELS ){
				if(s_episodeScreen.IsSpecialMode==false){
					if(GameDataManager.instance.getlevelNode(int.Parse(Constants.LevelNo)+1)==null){
						GameDataManager.instance.CreateNode(int.Parse(Constants.LevelNo)+1,1);
					}
					if (GameController.LastUnlockedLevel < Current_levelNo + 1) {
						GameController.LastUnlockedLevel = Current_levelNo + 1;
						PlayerPrefs.SetString ("LevelPlayTime", string.Empty);
						PlayerPrefs.SetInt ("retentionRetry", 0);
						PlayerPrefs.SetInt ("retentionRetryE1", 0);
						PlayerPrefs.SetInt ("retentionRetryE2", 0);
						PlayerPrefs.SetInt ("retentionRetryE3", 0);
						PlayerPrefs.SetInt ("retentionRetryE4", 0);
						PlayerPrefs.SetInt ("retentionRetryE5", 0);
						PlayerPrefs.SetInt ("retentionRetryE6", 0);
						PlayerPrefs.Save ();
						// The episode screen becomes the Next target. The object-move animation is
						// skipped on the last level of an episode.
						TransitToEpisodScreen = true;
						if (int.Parse (Constants.LevelNo) % 15 != 0) {
							EnableObjectMoveAnimation = true;
						}
					}
				}else{
					// The next special node is created only if it stays within the total count.
					// SpecialModeLastUnlockedLevel is capped at the total. For example, with a
					// total of 30, finishing level 30 would give 31, which is stored as 30.
					if(GameDataManager.instance.GetSpeciallevelNode(int.Parse(Constants.CurrentSpecialLevelNo)+1,1)==null && int.Parse(Constants.CurrentSpecialLevelNo)+1 <= int.Parse(Constants.TotalSpecialLevelCount)){
						GameDataManager.instance.CreateSpecialLevelNode(int.Parse(Constants.CurrentSpecialLevelNo)+1,1,1);
					}
					if (GameController.SpecialModeLastUnlockedLevel< Current_levelNo + 1) {
						GameController.SpecialModeLastUnlockedLevel = Current_levelNo + 1;
						PlayerPrefs.SetInt("ChristmasPopupShow",1);
						if(GameController.SpecialModeLastUnlockedLevel>=int.Parse(Constants.TotalSpecialLevelCount)){
							GameController.SpecialModeLastUnlockedLevel=int.Parse(Constants.TotalSpecialLevelCount);
						}
						TransitToEpisodScreen = true;
						if (int.Parse (Constants.CurrentSpecialLevelNo) % 5 != 0) {
							EnableObjectMoveAnimation = true;
						}
					}
				}
			}
			else{
				// On the final level, the game-complete events are sent once, guarded by the
				// "GameCompleteFlurry" preference. Coins are bucketed, for example 35 coins gives
				// "31-40".
				if(PlayerPrefs.GetInt("GameCompleteFlurry",0)==0 ){
					PlayerPrefs.SetInt("GameCompleteFlurry",1);
					string coinStatus=string.Empty;
					if(GameController.Coins > 50){
						coinStatus="MORE_THEN_50";
					}else if(GameController.Coins > 40 && GameController.Coins <= 50){
						coinStatus="41-50";
					}else if(GameController.Coins > 30 && GameController.Coins <= 40){
						coinStatus="31-40";
					}else if(GameController.Coins > 20 && GameController.Coins <= 30){
						coinStatus="21-30";
					}else if(GameController.Coins > 10 && GameController.Coins <= 20){
						coinStatus="11-20";
					}else if(GameController.Coins <= 10){
						coinStatus="0-10";
					}
					GameController.instance.LogFlurryEvent("Game_Complete", "1_Total_Users_completed_The_Game", "1");
					string usersStatus = string.Empty;
					if(GameDataManager.instance.GetGameDataField("AnyInAppDone")=="1"){
						usersStatus = "Users_With_Inapp";
					}else{
						usersStatus = "Users_Wihout_Inapp";
					}

					if(usersStatus == "Users_With_Inapp"){
						GameController.instance.LogFlurryEvent("Game_Complete", "2__Total_Coins_Remaining_Value_With_Inapp", coinStatus);
					}else{
						GameController.instance.LogFlurryEvent("Game_Complete", "3__Total_Coins_Remaining _Value_Without_Inapp", coinStatus);
					}						
					// Game Completion Event
					GameController.instance.LogFlurryEvent("Game_Complete", "4_Users_Status_At_Game_Complete", usersStatus);
				}
			}
			// New Check for Special Mode
			if(s_episodeScreen.IsSpecialMode==true){
				// The XML document for the active mode is written back through XMLParser.
				XMLParser.SaveXML(GameDataManager.xdoc_SpecialModeLevels,
				                  GameDataManager.instance.SpecialMode_XML_Name,true);
			}else{
				XMLParser.SaveXML (GameDataManager.xdoc_levelData,
				                   GameDataManager.instance.level_XML_Name,true);
			}
		}		
		// The local retry count is kept in a field, then reset to 0 in preferences and pushed to
		// the store data.
		localRetry= PlayerPrefs.GetInt("localRetry",0);
		PlayerPrefs.SetInt ("localRetry", 0);
		WebCallBack.instance.Set_StoreData("localRetry",PlayerPrefs.GetInt("localRetry").ToString());
		PlayerPrefs.Save ();
		
		if(s_episodeScreen.IsSpecialMode==false){
			// In normal mode the saved score is sent to ServerDataManager, which may be the
			// earlier best rather than this run's score.
			ServerDataManager.instance.SetUserLevelDataToXML (levelCompleteData.levelNo, int.Parse( gdNode.Attribute ("score").Value));
		}
		PopUpBox.FindChild("Buttons/btn-next/txt_name").GetComponent<LocaleText>().SetLocaleTextID("btn_next",0f);
		if (levelCompletedData.ratings == 3) {
			GameController.instance.LogFlurryEvent("Level_Complete_stars","3_Level_Complete_With_3_STAR",Constants.LevelNo);
		} else if (levelCompletedData.ratings == 2) {
			GameController.instance.LogFlurryEvent("Level_Complete_stars", "2_Level_Complete_With_2_STAR", Constants.LevelNo);						
		} else if (levelCompletedData.ratings == 1) {
			GameController.instance.LogFlurryEvent("Level_Complete_stars", "1_Level_Complete_With_1_STAR", Constants.LevelNo);
		} 
		
		// Every fifth normal level logs the coin bucket. The event prefix is (level / 5) % 10, so
		// level 55 gives 11 % 10 = 1. Levels of 136 and above log nothing here.
		if(int.Parse (Constants.LevelNo) %5 ==0 && s_episodeScreen.IsSpecialMode==false){
			int dummyLevelNo=int.Parse(Constants.LevelNo)/5;
			dummyLevelNo %=10;
			string coinStatus=string.Empty;
			if(GameController.Coins > 50){
				coinStatus="MORE_THEN_50";
			}else if(GameController.Coins > 40 && GameController.Coins <= 50){
				coinStatus="41-50";
			}else if(GameController.Coins > 30 && GameController.Coins <= 40){
				coinStatus="31-40";
			}else if(GameController.Coins > 20 && GameController.Coins <= 30){
				coinStatus="21-30";
			}else if(GameController.Coins > 10 && GameController.Coins <= 20){
				coinStatus="11-20";
			}else if(GameController.Coins <= 10){
				coinStatus="0-10";
			}
			if(int.Parse(Constants.LevelNo)<51){
				GameController.instance.LogFlurryEvent("Remaining_Currency_1_to_50_Levels", dummyLevelNo+"_Remaining_Currency_After_Complete_Level_"+ Constants.LevelNo, coinStatus);
			}else if(int.Parse(Constants.LevelNo)<91){
				GameController.instance.LogFlurryEvent("Remaining_Currency_51_to_75_Levels", dummyLevelNo+"_Remaining_Currency_After_Complete_Level_"+ Constants.LevelNo, coinStatus);
			}else if(int.Parse(Constants.LevelNo)<136){
				GameController.instance.LogFlurryEvent("Remaining_Currency_91_to_135_Levels", dummyLevelNo+"_Remaining_Currency_After_Complete_Level_"+ Constants.LevelNo, coinStatus);
			}
		}
	}
	/// <summary>
	/// Marks the category reward as shown before pushing the popup, so it is not spawned again on a
	/// later completion.
	/// </summary>
	void CallChristmasReward(){
		PlayerPrefs.SetInt(string.Empty+GameDataManager.instance.DefaultSpecialModecategory+"_Reward_show",1);
		GameObject christmasReward = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_ChristmasReward",false);
		GameController.instance.PushWindow (christmasReward);
	}
	/// <summary>
	/// The category comes from the in-app flag and the number of PurchasedProduct elements: 1 means
	/// first-time and more than 1 means multiple. A count of 0 with the flag set leaves the
	/// category empty, so no event is sent.
	/// </summary>
	void FlurryForEpisodeCompleteInapp(){
		int dummyEpisode = Mathf.CeilToInt(float.Parse(Current_levelNo.ToString())/15f);
		string UserCategory=string.Empty;
		if(int.Parse(GameDataManager.instance.GetGameDataField("AnyInAppDone"))==0){
			UserCategory="Non_Paying_User";
		}else{
			int count=	GameDataManager.xdoc_PurchaseDetails.Element ("Resources").Elements ("PurchasedProduct").Select(e=>e).Count();
			if(count==1){
				UserCategory="First_Time_Paying_User";
			}else if(count>1){
				UserCategory="Multiple_Paying_User";
			}
		}
		if(UserCategory!=string.Empty){
			if(dummyEpisode<=10){
				GameController.instance.LogFlurryEvent("User_Category_Episode_Complete_1_To_10",
				                                       dummyEpisode + "_Episode_"+dummyEpisode+"_Complete",
				                                       UserCategory);
			}else{
				GameController.instance.LogFlurryEvent("User_Category_Episode_Complete_11_To_15",
				                                       dummyEpisode + "_Episode_"+dummyEpisode+"_Complete",
				                                       UserCategory);
			}
		}
	}
	/// <summary>
	/// Records the current level in the list for its mode before pushing the popup. The
	/// "gamecomplete" location also sets the GameCompleteShow preference so that popup appears only
	/// once.
	/// </summary>
	void ShowRatePopup(string Location){
		GameObject rateUsPopup =null;
		rateUsPopup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_enjoypopup",false);
		rateUsPopup.GetComponent<s_RateUs>().Location=Location;
		if(s_episodeScreen.IsSpecialMode==true){
			rateShown_Special.Add(int.Parse(Constants.CurrentSpecialLevelNo));
		}else{
			rateShown.Add(int.Parse(Constants.LevelNo));
		}
		GameController.instance.PushWindow(rateUsPopup);
		if(Location=="gamecomplete")
		{
			PlayerPrefs.SetInt("GameCompleteShow",1);
		}
	}
	/// <summary>
	/// Waits for the star animation and one more second before any popup. A popup sets
	/// IsOtherPopupOpen, which stops the brag call in normal mode.
	/// </summary>
	IEnumerator CallStartAnimation () {
		yield return StartCoroutine (transform.FindChild ("PopUpBox/Star").GetComponent<s_StarAnimation> ().StartStarAnimation(levelCompletedData.ratings));
		yield return new WaitForSeconds (1f);

		bool IsOtherPopupOpen= false;

		if(s_episodeScreen.IsSpecialMode==false && int.Parse(Constants.LevelNo)>=Constants.TOTAL_LEVELS && PlayerPrefs.GetInt("GameCompleteShow",0)==0
		   && int.Parse(GameDataManager.instance.GetGameDataField("RateUsDone"))==0 ){
			IsOtherPopupOpen=true;
			ShowRatePopup("gamecomplete");
		}
		if(s_episodeScreen.IsSpecialMode==false){
			// Fixed normal levels that show the rate popup, unless rating is done, the build is
			// the beta copy, or this level was already recorded in rateShown.
			if ((int.Parse (Constants.LevelNo) == 16 || 
			     int.Parse (Constants.LevelNo) == 28 ||
			     int.Parse (Constants.LevelNo) == 46|| int.Parse (Constants.LevelNo) == 67)	){
				if(int.Parse(GameDataManager.instance.GetGameDataField("RateUsDone"))==0 && !GameDataManager.instance.isGoogleBetaCopy &&
				   rateShown!=null && !rateShown.Contains(int.Parse(Constants.LevelNo)))
				{
					yield return new WaitForSeconds (0.1f);
					IsOtherPopupOpen=true;
					ShowRatePopup("levelcomplete");
				}
			}
			if( s_episodeScreen.IsSpecialMode==false && IsOtherPopupOpen==false){
				GetComponent<FB_PostLevel>().BragFriend();
			}
		}else{
			// The special-mode equivalent fires only on special level 23.
			if(int.Parse(Constants.CurrentSpecialLevelNo )==23 &&
			   int.Parse(GameDataManager.instance.GetGameDataField("RateUsDone"))==0 &&
			   rateShown_Special!=null &&
			   !rateShown_Special.Contains(int.Parse(Constants.CurrentSpecialLevelNo))){
				yield return new WaitForSeconds (0.1f);
				IsOtherPopupOpen=true;
				ShowRatePopup("levelcomplete");
			}
		}
		// Hands touch back after a 1 s delay once the popup choice is made.
		GameController.instance.DisableTouchForDelay(1f);
	}

	/// <summary>
	/// The pos argument is ignored. The ray comes from Input.mousePosition through the UI camera,
	/// reaches up to 10 units and is limited to the layers in the mask argument.
	/// </summary>
	void onTapUp(Vector2 pos){
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction, 10, 512);
		if (hit.collider != null) {
			// Each button plays its touch effect first. Its handler runs after Invokedelay, and
			// every branch requires isTouchAvailable.
			if (hit.transform.name.Equals ("btn_back")  && GameController.instance.isTouchAvailable() ) {
				OnButtonClick(hit.collider.transform);
				Invoke("OnBackClick",  GameController.instance.Invokedelay);
			}else if (hit.transform.name.Equals ("btn-next")  && GameController.instance.isTouchAvailable() ) {
				OnButtonClick(hit.collider.transform);
				Invoke("OnNextClick",  GameController.instance.Invokedelay);
			}else if (hit.transform.name.Equals ("btn-retry")  && GameController.instance.isTouchAvailable() ) {
				OnButtonClick(hit.collider.transform);
				Invoke("OnRetryClick", GameController.instance.Invokedelay);
			}else if (hit.transform.name.Equals ("btn-close-Complete")  && GameController.instance.isTouchAvailable() ) {
				OnButtonClick(hit.collider.transform);
				Invoke("OnCloseClick",  GameController.instance.Invokedelay);
			}else if (hit.transform.name.Equals ("RateUs")  && GameController.instance.isTouchAvailable() ){
				GameController.instance.LogFlurryEvent("Rate_Us","1_Rate_Us_Location","Level_Complete_Button");
				GameController.instance.LogFlurryEvent("Rate_Us","5_Rate_Us_Level_Complete_Button",""+Constants.LevelNo);
				GameController.instance.LogFlurryEvent("Rate_Us","7_Successful_Rate_Us_From","Level_Complete_Rate_Us_Button");
				GameController.instance.PlayBtnSound();
				GameController.instance.DisableTouchForDelay( 0.6f );
				Invoke("OnRateUsButtonTap",0.5f);
			}
		}
	}
	void OnRateUsButtonTap(){
		GameController.instance.OpenApplicationReviewPage();
	}
	/// <summary>
	/// Raises the button click event.
	/// </summary>
	/// <param name="hitObj">Hit object.</param>
	void OnButtonClick (Transform hitObj)
	{
		GameController.instance.AddButtonTouchEffect (hitObj, true);
		GameController.instance.DisableTouchForDelay (0.6f);
	}
	
	
	/// <summary>
	/// Raises the retry click event.
	/// </summary>
	void OnRetryClick ()
	{
		// Retry reuses the loading indicator without changing the level number, so the same level
		// loads again.
		CallLoading_indicator ();
	}
	/// <summary>
	/// The screen below is spawned before this one is despawned, with 0.1 s between the two steps.
	/// </summary>
	IEnumerator LoadMainScreenFromLevelCompleteFail(){
		GameController.instance.SpawnUIScreen(GameController.instance.PeekScreen(),false);
		yield return new WaitForSeconds(0.1f);
		GameController.instance.DespawnUIScreen(this.transform);
	}
	/// <summary>
	/// Close goes back through OnCloseButtonPressed. If a new level was unlocked, it asks the
	/// episode screen for the move animation without the boost screen.
	/// </summary>
	void OnCloseClick ()
	{
		if(TransitToMainScreen == true){
			TransitToMainScreen = false;
			GameController.instance.OnCloseButtonPressed(true);			
		}
		if(EnableObjectMoveAnimation == true){
		s_episodeScreen.CallObjectMoveAnimation = true;
		s_episodeScreen.callBoostScreen = false;
}
		TransitToEpisodScreen = false;
		GameController.instance.OnCloseButtonPressed(true);
	}
	/// <summary>
	/// Raises the next click event.
	/// </summary>
	void OnNextClick ()
	{
		// Next has three routes. If the episode screen is the target, it goes there with the boost
		// screen requested. If the main screen is the target, it pops three screens and reloads
		// the one below. Otherwise it moves to the next level.
		s_episodeScreen.ShowSpotBanner=false;
		if(TransitToEpisodScreen == true){
			if(EnableObjectMoveAnimation == true){
			s_episodeScreen.CallObjectMoveAnimation = true;
			s_episodeScreen.callBoostScreen = true;
}
			TransitToEpisodScreen = false;
			GameController.instance.OnCloseButtonPressed(true);
		}else if(TransitToMainScreen == true){
			TransitToMainScreen = false;
			GameController.instance.PopScreeen();
			GameController.instance.PopScreeen();
			GameController.instance.PopScreeen();
			StartCoroutine ("LoadMainScreenFromLevelCompleteFail");
		}else{
			if(s_episodeScreen.IsSpecialMode==false){
				// The next level number is capped at the total. For example, with 420 levels, 420
				// + 1 is stored as 420.
				Constants.LevelNo = (Current_levelNo+1).ToString();
				if(int.Parse(Constants.LevelNo)>=Constants.TOTAL_LEVELS){
					Constants.LevelNo=Constants.TOTAL_LEVELS.ToString();
				}
			}else{
				Debug.LogError(Current_levelNo+" inside specialmode");
				Constants.CurrentSpecialLevelNo=(Current_levelNo+1).ToString();
				if(int.Parse(Constants.CurrentSpecialLevelNo)>=int.Parse(Constants.TotalSpecialLevelCount)){
					Constants.CurrentSpecialLevelNo=Constants.TotalSpecialLevelCount.ToString();
				}
			}
			CallLoading_indicator();
		}
	}	
	/// <summary>
	/// The loading indicator is told that the last screen was "levelComplete" before it is pushed.
	/// </summary>
	void CallLoading_indicator(){
		GameObject loadingScreen =GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingTips/Loading_indicator",false);
		loadingScreen.GetComponent<LoadingIndicator>().LastScreen ="levelComplete";
		GameController.instance.PushWindow (loadingScreen);
	}
	/// <summary>
	/// Pops the current screen and spawns GamePlay only when no object with that name exists. This
	/// popup is then removed 0.1 s later.
	/// </summary>
	void startGamePlay ()
	{
		GameController.instance.PopScreeen ();
		if (GameObject.Find ("GamePlay") == null) {
			GameObject objGamePlay = GameController.instance.SpawnUIScreen ("GamePlay",false);
			StartCoroutine (LoadGamePlayFromLevelComplete (objGamePlay, this.gameObject));			
		}
	}
	void OnBackClick ()
	{
		// Loads the "GameEditor" scene through Application.LoadLevel, replacing the current scene.
		Application.LoadLevel ("GameEditor");
	}

	IEnumerator LoadGamePlayFromLevelComplete (GameObject gamePlay, GameObject levelComplete)
	{
		yield return new WaitForSeconds (0.1f);
		GameController.instance.DespawnUIScreen (this.transform);
	}
}
