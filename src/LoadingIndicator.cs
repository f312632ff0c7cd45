/*
 * Runs the pre-level popup that shows the level title, a loading tip and, outside special mode, a
 * leaderboard panel, and then either starts the level or closes the popup. OnEnable subscribes the
 * tap and orientation handlers and caches the "PopUpBox" child, which Start and SetLoadingTip then
 * use to place the title and the tip prefab. A tap on the play or close button sets
 * ClickedCloseButton, so the OnEscape run from OnDisable closes nothing a second time. Both the
 * play and close paths branch on LastScreen, so the popup must have it set to the screen it was
 * opened from.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Linq;
using System.Linq;

public class LoadingIndicator : MonoBehaviour
{
	/// <summary>
	/// Cached in OnEnable, which runs before Start, so Start and SetLoadingTip can use it.
	/// </summary>
	private Transform thisTransform;

	public string LastScreen = string.Empty;

	/// <summary>
	/// Set by either button tap; while it stays false, disabling the popup makes OnEscape do its
	/// own closing.
	/// </summary>
	private bool ClickedCloseButton;

	public float LoadingDelay = 1f;

	public TextMesh txtHint;

	/// <summary>
	/// True only when the current level is the last unlocked one and its saved node has score 0 and
	/// retry 0; OnPlayButtonPressed uses it to decide whether to stamp the level's first play time.
	/// </summary>
	private bool ResetLevelPlayTime;

	#region Events
	private void OnEnable()
	{
		// Every subscription here is removed in OnDisable, so re-enabling the popup does not stack
		// handlers.
		Gesture.onTouchDownE += OnTapDown;
		Gesture.onMouse1DownE += OnTapDown;

		OrientationDetector.OnOrientationChanged += OnorientationChange;

		thisTransform=transform.FindChild("PopUpBox");
		
		if(!s_episodeScreen.IsSpecialMode){
			Fetch_Level_Data();
		}

		GameController.instance.GoogleAnalyticsLogScreens ("Boost Screen");
	}

	/// <summary>
	/// Applies only while the hint shows "bossHint2": width 3.5 for LandscapeLeft and 4.5 for any
	/// other orientation, with the rewrap delayed 0.2s through Invoke.
	/// </summary>
	void OnorientationChange(ScreenOrientation obj)
	{
		if(txtHint.GetComponent<LocaleText>().TxtID	== "bossHint2")
		{
			if(obj == ScreenOrientation.LandscapeLeft)
			{
				txtHint.GetComponent<LocaleText>().TextWrapWidth = 3.5f;
				txtHint.GetComponent<LocaleText>().Invoke("WrapText",0.2f);
			}
			else
			{
				txtHint.GetComponent<LocaleText>().TextWrapWidth = 4.5f;
				txtHint.GetComponent<LocaleText>().Invoke("WrapText",0.2f);
			}
		}
	}

	/// <summary>
	/// Casts from the UI camera against layer 9 only, up to distance 10, and matches buttons by a
	/// substring of the collider's name.
	/// </summary>
	private void OnTapDown(Vector2 pos)
	{
		if(GameController.instance.isTouchAvailable())
		{
			Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
			RaycastHit2D hit=Physics2D.Raycast(ray.origin, ray.direction, 10, 1<<9);
			if(hit.collider!=null)
			{

				if(hit.collider.name.Contains("btn-Play") && GameController.instance.isTouchAvailable())
				{
					
					// Set before the action starts so the OnDisable that follows does not run
					// OnEscape's close as well.
					ClickedCloseButton=true;
					
					
					
					OnButttonClick(hit.transform);
					
					// Started by name, so it runs after the 0.3s wait inside the coroutine rather
					// than at once.
					StartCoroutine("OnPlayButtonPressed");
					
				}
				else if(hit.collider.name.Contains("btn-close_loading") && GameController.instance.isTouchAvailable())
				{
					
					
					
					ClickedCloseButton=true;
					
					
					OnButttonClick(hit.transform);
					
					// Delayed by the controller's Invokedelay, presumably so the button effect can
					// show first.
					Invoke("OnCloseButtonClicked",GameController.instance.Invokedelay);
					
				}
			}
		}
	}

	private void OnButttonClick(Transform tapped_obj)
	{
		// The 0.6s touch lock is what stops a second tap from starting the play or close action
		// twice.
		GameController.instance.DisableTouchForDelay(0.6f);
		GameController.instance.AddButtonTouchEffect(tapped_obj,true);
	}

	/// <summary>
	/// Charges energy, logs analytics, records the first play time, then hands off to a path chosen
	/// by LastScreen; any LastScreen value other than empty, "episodeScreen", "levelFailed",
	/// "levelComplete" or "pause" does nothing after the bookkeeping.
	/// </summary>
	IEnumerator OnPlayButtonPressed()
	{
		yield return new WaitForSeconds(0.3f);

		// Energy is deducted only without infinite energy, for level 1 or higher, and only if
		// there is at least one deduction slot's worth; when there is less, play still goes ahead
		// without a charge.
		if(!GameController.instance.CheckForInfiniteEnergy())
		{
			if(int.Parse(Constants.LevelNo) >= 1)
			{
				if(s_Energy.Energy >= s_Energy.EnergyDecuctionSlot)
				{
					GameController.instance.DeductEnergy();
				}
			}
		}

		if (!Debug.isDebugBuild) {
			GameController.instance.GoogleAnalyticsLogScreens ("Level " + Constants.LevelNo +" Play");
		}

		// Read before it is overwritten so the comparison below sees the previously stored value.
		int lastLevelsaved = PlayerPrefs.GetInt("currentlastUnlockedLevel", 0);
		PlayerPrefs.SetInt("currentlastUnlockedLevel", GameController.LastUnlockedLevel);


		// Example: stored 7, LastUnlockedLevel 8, playing level 8 for the first time stores a
		// timestamp; the next play reads 8 as stored and stores nothing.
		if (ResetLevelPlayTime && int.Parse(Constants.LevelNo) == GameController.LastUnlockedLevel && lastLevelsaved != GameController.LastUnlockedLevel) {
			string timeStamp = s_Energy.instance.GetCurrentTimeStamp().ToString();
			PlayerPrefs.SetString("LevelPlayTime", timeStamp);
		}


		if (LastScreen == string.Empty || LastScreen == "episodeScreen") {
			
			OnPlayFromEpisodeScreen();
			
		} else if (LastScreen == "levelFailed" || LastScreen == "levelComplete") {

			StartCoroutine("OnPlayFromLevelCompleteOrLevelFailed");
			
		} else if (LastScreen == "pause") {
			OnPlayFromPause();
		}
	}
	
	/// <summary>
	/// Always pushes GamePlay, spawning it first only if no object with that name exists, then
	/// despawns the episode screen if it is present.
	/// </summary>
	void OnPlayFromEpisodeScreen()
	{
		if(!GameObject.Find("GamePlay"))
		{
			
			GameController.instance.SpawnUIScreen("GamePlay",false);
			
		}
		
		GameController.instance.PushScreen("GamePlay");
		GameController.instance.OnCloseButtonPressed (true);
		
		if(GameObject.Find("EpisodeScreen"))
		{
			GameController.instance.DespawnUIScreen(GameObject.Find("EpisodeScreen").transform);
		}
	}
	
	/// <summary>
	/// Unlike the episode path, GamePlay is pushed only when it has to be spawned. After a 0.1s
	/// wait it despawns LevelComplete if found, and otherwise LevelFailed, so only one of them is
	/// removed.
	/// </summary>
	IEnumerator OnPlayFromLevelCompleteOrLevelFailed()
	{
		GameController.instance.OnCloseButtonPressed (true);
		GameController.instance.PopScreeen ();

		if (!GameObject.Find ("GamePlay"))
		{
		
			GameObject gamePlay = GameController.instance.SpawnUIScreen ("GamePlay", false);

			GameController.instance.PushScreen("GamePlay");
		}
		yield return new WaitForSeconds (0.1f);
		if (GameObject.Find ("LevelComplete")) {
			
			GameController.instance.DespawnUIScreen (GameObject.Find ("LevelComplete").transform);
			
		} else if (GameObject.Find ("LevelFailed")) {
			
			GameController.instance.DespawnUIScreen (GameObject.Find ("LevelFailed").transform);
		}



	}
	
	/// <summary>
	/// Pushes nothing; an existing GamePlay object is reused and is only spawned if none is found.
	/// </summary>
	void OnPlayFromPause()
	{
		
		GameController.instance.OnCloseButtonPressed (true);
		if(!GameObject.Find("GamePlay"))
		{
			
			GameController.instance.SpawnUIScreen("GamePlay",false);
			
		}
	}
	
	/// <summary>
	/// Hides the leaderboard panel so it is not left active when the popup comes back, then lets
	/// OnEscape close the popup if no button did.
	/// </summary>
	private void OnDisable()
	{
		Gesture.onTouchDownE -= OnTapDown;
		Gesture.onMouse1DownE -= OnTapDown;

		OrientationDetector.OnOrientationChanged -= OnorientationChange;

		transform.FindChild ("server_leaderboard").gameObject.SetActive (false);
		OnEscape ();
	}

	/// <summary>
	/// Does nothing after a button tap or when opened from the episode screen; from pause it clears
	/// isGamePlay before the close request.
	/// </summary>
	void OnEscape ()
	{
		if (!ClickedCloseButton) {
			if (LastScreen == "levelFailed" || LastScreen == "levelComplete") {
			
				GameController.instance.OnCloseButtonPressed (true);
			
			} else if (LastScreen == "pause") {
				
				GameController.instance.isGamePlay = false;
				GameController.instance.OnCloseButtonPressed (true);
			}
		}
	}
	
	/// <summary>
	/// Hides the leaderboard first, then routes by LastScreen in the same way as the play path.
	/// </summary>
	void OnCloseButtonClicked()
	{
		transform.FindChild("server_leaderboard").gameObject.SetActive(false);
		if (LastScreen == string.Empty || LastScreen == "episodeScreen") {
			
			OnCloseFromEpisod();
			
		} else if (LastScreen == "levelFailed" || LastScreen == "levelComplete") {
			
			OnCloseFromLevelCompleteFail();
		
		} else if (LastScreen == "pause") {
			
			OnCloseFromPauseQuitConfirm ();
		}
	}

	private void OnCloseFromEpisod ()
	{
		GameController.instance.OnCloseButtonPressed (true);
	}

	/// <summary>
	/// Issues the close request twice, where the episode path issues it once.
	/// </summary>
	private void OnCloseFromLevelCompleteFail ()
	{
		GameController.instance.OnCloseButtonPressed (true);
		GameController.instance.OnCloseButtonPressed (true);
	}

	/// <summary>
	/// isGamePlay is cleared between the two close requests, matching the order OnEscape uses for
	/// the pause case.
	/// </summary>
	private void OnCloseFromPauseQuitConfirm ()
	{
		GameController.instance.OnCloseButtonPressed (true);
		GameController.instance.isGamePlay = false;
		GameController.instance.OnCloseButtonPressed (true);

	}


	#endregion
	
	/// <summary>
	/// Runs once per install, guarded by the "isFetchFirstTime" preference; for level 12 it
	/// requests friends' data for "12" and "13".
	/// </summary>
	private void Fetch_Level_Data()
	{
		if(PlayerPrefs.GetInt("isFetchFirstTime",0) == 0)
		{
			PlayerPrefs.SetInt("isFetchFirstTime",1);
			int currlevel=int.Parse(Constants.LevelNo);
			List<string> level=new List<string>();
			level.Add(currlevel.ToString());
			level.Add((currlevel+1).ToString());

			FacebookHelper.instance.GetFriendsSingleLevelData(level);
		}
	}
	
	/// <summary>
	/// Cleared first so the flag reflects only the level this popup was opened for.
	/// </summary>
	private void Start()
	{
		ResetLevelPlayTime = false;

		if(s_episodeScreen.IsSpecialMode){
			// Special mode titles the popup with the special level number, and normal mode with
			// the regular one.
			thisTransform.FindChild ("img-TitleBox/txt-Title").GetComponent<LocaleText> ().SetLocaleFormattedTextID ("txt_level","###",Constants.CurrentSpecialLevelNo, 3);
		}else{
			thisTransform.FindChild ("img-TitleBox/txt-Title").GetComponent<LocaleText> ().SetLocaleFormattedTextID ("txt_level","###",Constants.LevelNo, 3);
		}

		StartCoroutine(SetLoadingTip());

		if(int.Parse(Constants.LevelNo) == GameController.LastUnlockedLevel)
		{
			XElement level_elem=GameDataManager.instance.getlevelNode(int.Parse(Constants.LevelNo));

			if(level_elem != null)
			{
				// Assumes the level node has both "retry" and "score" attributes; a missing one
				// fails here before the flag is set.
				int retry_count = int.Parse(level_elem.Attribute("retry").Value);
				int score = int.Parse(level_elem.Attribute("score").Value);
				if(score == 0 && retry_count == 0)
				{
					ResetLevelPlayTime = true;
				}
			}

		}



		
		
	}
	
	/// <summary>
	/// Picks a tip number from 1 to 22, spawns the matching HelpTip prefab, slides in the
	/// leaderboard, then sets and wraps the hint text over the next 0.3s.
	/// </summary>
	IEnumerator SetLoadingTip()
	{
		// Default only; every branch below assigns a value between 1 and 22.
		int TipID = 1;	
		
		
		float onFireBarVal = PlayerPrefs.GetFloat("dragonBar",1.0f);
		
		List<int> tip1Levels = new List<int>(){1,2,3,4,12};
		List<int> tip234Levels = new List<int>(){8,13,14,20,22,24,26,29,38,41,84};
		List<int> tip5Levels = new List<int>(){5,19,31,40};
		List<int> tip6Levels = new List<int>(){65,79};
		List<int> tip7Levels = new List<int>(){411,404,224,68,42,33,34,47,48,52,57,63,71,76,88,97,99,116,121,124,128,132,147,154,156,164,166,179,183,186,192,197,282,327};
		List<int> tip8Levels = new List<int>(){414,216,374,58,6,7,11,25,187,30,35,55,66,75,77,81,90,155,161,267,172};
		List<int> tip9Levels = new List<int>(){417,408,396,394,367,364,349,347,126,15,17,21,23,28,37,44,46,50,54,61,64,67,69,74,80,82,83,86,87,95,101,110,114,117,129,133,141,143,148,151,158,167,188,205,210,218,223,238,246,260,277,300,307,320,288,331};
		List<int> tip10Levels = new List<int>(){9,10,16,18,27,32,36,39,43,45,49,51,53,56,59,60,62,70,72,73,78,85,89,130,217};
		List<int> tip11Levels = new List<int>(){221};
		List<int> tip12Levels = new List<int>(){0};
		List<int> tip13Levels = new List<int>(){397,384,380,351,91,92,93,94,96,98,100,105,106,109,112,115,119,122,125,131,134,138,139,150,159,163,169,174,176,194,201,213,293,268};
		List<int> tip14Levels = new List<int>(){418,399,388,377,102,103,104,107,108,111,113,118,120,123,127,135,145,170,177,202,208,212,215,219,257,266,338};
		List<int> tip15Levels = new List<int>(){406,403,276,247,387,381,373,365,353,136,137,318,140,142,144,146,149,152,153,157,160,162,165,168,171,173,175,178,180,184,189,200,206,222,228,236,240,243,250,254,261,265,270,283,284,295,299,305,314,329,345,251};
		List<int> tip16Levels = new List<int>(){181,182,185,190,191,193,195,198,209,214,220,232,262,269,303,308};
		List<int> tip17Levels = new List<int>(){203,366,357,196,199,204,207,211,225,229,249,252,258,263,280,290,312,337,344,342};
		List<int> tip18Levels = new List<int>(){419,413,402,395,256,382,371,226,227,230,231,233,234,235,237,239,241,242,244,245,248,253,255,259,264,279,286,292,294,297,302,309,311,323,328,334,346};
		List<int> tip19Levels = new List<int>(){412,400,363,376,383,372,368,359,356,354,350,271,272,273,274,275,278,281,285,287,289,291,296,298,301,304,306,310,313,315,322,326,333,336,339,341};
		List<int> tip20Levels = new List<int>(){416,410,407,401,393,391,389,386,378,370,360,358,355,352,348,316,317,319,321,324,325,330,332,335,340,343};	
		List<int> tip21Levels = new List<int>(){420,409,405,398,369,379,385,390};
		List<int> tip22Levels = new List<int>(){415,392,361,362,375};
		
		int localRetry=PlayerPrefs.GetInt("localRetry",0);
				
		bool tipIdGot = false;
		
		// With an empty fire bar, tip 12 is chosen for any tip10 level, or else on every third
		// local retry; for example, retry 15 with an empty bar and a level not in tip10 gives 12
		// before the every-fifth check is reached.
		if(onFireBarVal == 0)
		{
			if(tip10Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 12;
				tipIdGot = true;
			}
			else if(((localRetry != 0) && ((localRetry%3) == 0)))
			{
				TipID = 12;
				tipIdGot = true;
			}
			
		}
		if(!tipIdGot)
		{
			// Every fifth retry gives tip 11 only if the fire bar is above 0.1; for example, retry
			// 10 with a bar of 0.5 gives 11.
			if(((localRetry != 0) && ((localRetry%5)==0)) && onFireBarVal > 0.1)
			{
				TipID = 11;
				tipIdGot = true;
			}
		}
		if(!tipIdGot)
		{
			int status = PlayerPrefs.GetInt("showRainbowTapHint",0);

			// One-shot: the flag is cleared locally, sent to the store and saved before tip 5 is
			// used, so it shows only once.
			if(status == 1)
			{
				PlayerPrefs.SetInt("showRainbowTapHint",0);
				WebCallBack.instance.Set_StoreData("showRainbowTapHint",PlayerPrefs.GetInt("showRainbowTapHint").ToString());
				PlayerPrefs.Save();
				TipID = 5;
				tipIdGot = true;
			}
		}
		
		if(!tipIdGot)
		{
			// The first matching list wins, and most special lists hold only 0, which tip1 already
			// catches. Special levels 0 and 3 give tip 1, levels 1 and 4 give tip 8, levels 2 and
			// 5 give tip 9, and any other level gives a random tip.
			if(s_episodeScreen.IsSpecialMode){
				
				List<int> tip1Levels_special = new List<int>(){0, 3};
				List<int> tip234Levels_special = new List<int>(){0};
				List<int> tip5Levels_special = new List<int>(){0};
				List<int> tip6Levels_special = new List<int>(){0};
				List<int> tip7Levels_special = new List<int>(){0};
				List<int> tip8Levels_special = new List<int>(){0, 1, 4};
				List<int> tip9Levels_special = new List<int>(){0, 2, 5};
				List<int> tip10Levels_special = new List<int>(){0};
				List<int> tip11Levels_special = new List<int>(){0};
				List<int> tip12Levels_special = new List<int>(){0};
				List<int> tip13Levels_special = new List<int>(){0};
				List<int> tip14Levels_special = new List<int>(){0};
				List<int> tip15Levels_special = new List<int>(){0};
				List<int> tip16Levels_special = new List<int>(){0};
				List<int> tip17Levels_special = new List<int>(){0};
				List<int> tip18Levels_special = new List<int>(){0};
				List<int> tip19Levels_special = new List<int>(){0};
				List<int> tip20Levels_special = new List<int>(){0};
				List<int> tip21Levels_special = new List<int>(){0};
				List<int> tip22Levels_special = new List<int>(){0};
				
				
				
				if(tip1Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 1;
				}
				else if(tip234Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					// The int overload of Range excludes its upper bound, so this yields 2, 3 or
					// 4.
					TipID = UnityEngine.Random.Range(2,5);
				}
				else if(tip5Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 5;
				}
				else if(tip6Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 6;
				}
				else if(tip7Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 7;
				}
				else if(tip8Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 8;
				}
				else if(tip9Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 9;
				}
				else if(tip10Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 10;
				}
				else if(tip11Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 11;
				}
				else if(tip12Levels_special.Contains(int.Parse (Constants.CurrentSpecialLevelNo)))
				{
					TipID = 12;
				}
				else if(tip13Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 13;
				}
				else if(tip14Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 14;
				}
				else if(tip15Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 15;
				}
				else if(tip16Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 16;
				}
				else if(tip17Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 17;
				}
				else if(tip18Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 18;
				}
				else if(tip19Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 19;
				}
				else if(tip20Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 20;
				}
				else if(tip21Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 21;
				}
				else if(tip22Levels_special.Contains(int.Parse(Constants.CurrentSpecialLevelNo)))
				{
					TipID = 22;
				}
				else
				{
					// Yields 1 to 22, covering every HelpTip prefab number the switch handles.
					TipID = UnityEngine.Random.Range(1,23);			
				}
				
			}
			else if(tip1Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 1;
			}
			else if(tip234Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = UnityEngine.Random.Range(2,5);
			}
					
			else if(tip5Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 5;
			}
			else if(tip6Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 6;
			}
			else if(tip7Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 7;
			}
			else if(tip8Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 8;
			}
			else if(tip9Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 9;
			}
			else if(tip10Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 10;
			}
			else if(tip11Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 11;
			}
			else if(tip12Levels.Contains(int.Parse (Constants.LevelNo)))
			{
				TipID = 12;
			}
			else if(tip13Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 13;
			}
			else if(tip14Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 14;
			}
			else if(tip15Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 15;
			}
			else if(tip16Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 16;
			}
			else if(tip17Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 17;
			}
			else if(tip18Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 18;
			}
			else if(tip19Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 19;
			}
			else if(tip20Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 20;
			}
			else if(tip21Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 21;
			}
			else if(tip22Levels.Contains(int.Parse(Constants.LevelNo)))
			{
				TipID = 22;
			}
			else
			{
				TipID = UnityEngine.Random.Range(1,23);
			}
			
		}
		
		GameObject tipObj = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingTips/HelpTip_"+TipID, false);
		// Parented under the cached PopUpBox and raised 0.43 units locally, at unit scale.
		tipObj.transform.parent = thisTransform;
		tipObj.transform.localPosition = Vector3.zero+new Vector3(0,0.43f,0);
		tipObj.transform.localScale = Vector3.one;

		if(!s_episodeScreen.IsSpecialMode){
			Transform Server_leaderBoard = transform.FindChild("server_leaderboard");
			Server_leaderBoard.gameObject.SetActive(true);
			
			// Puts the panel's y at the bottom edge of the orthographic main camera; MoveFrom then
			// animates it from y -10 to there over 0.5s.
			Server_leaderBoard.transform.position = new Vector3(Server_leaderBoard.transform.position.x,-Camera.main.orthographicSize,Server_leaderBoard.transform.position.z);
			
			iTween.MoveFrom(Server_leaderBoard.gameObject,iTween.Hash("y",-10,"time",0.5f,"easeType", iTween.EaseType.linear, "oncompletetarget",gameObject,"oncomplete","AfterServerLeaderboardPosition"));
		}
		
		string Helptext = string.Empty;
		
		// Both tip 5 and tip 16 map to "txt_changeColor".
		switch (TipID) 
		{
			case 1:
				Helptext= "txt_taptoExplode";
				break;
			case 2:
				Helptext= "txt_generateBomb";
				break;
			case 3:
				Helptext= "txt_generateArrow";
				break;
			case 4:
				Helptext= "txt_generateRainbow";
				break;
			case 5:
				Helptext= "txt_changeColor";
				break;
			case 6:
				Helptext= "txt_getExtraMoves";
				break;
			case 7:
				Helptext= "txt_unlockSafe";
				break;
			case 8:
				Helptext= "txt_getGift";
				break;
			case 9:
				Helptext= "txt_explosion";
			break;
			case 10:
				Helptext= "txt_collectToParty";
			break;
			case 11:
				Helptext="txt_giftOn3Match"; 
			break;
			case 12:
				Helptext= "txt_SpecialPower"; 
			break;
			case 13:
				Helptext= "txt_butterfly"; 
			break;
			case 14:
				Helptext= "txt_beetles"; 
			break;
			case 15:
				Helptext= "txt_multilayer_help4"; 
			break;
			case 16:
				Helptext= "txt_changeColor"; 
			break;
			case 17:
				Helptext= "txt_rocket"; 
			break;
			case 18:
				Helptext= "txt_vobal"; 
			break;
			case 19:
				Helptext= "txt_bigbomb"; 
			break;
			case 20:
				Helptext= "txt_hintPlusPower"; 
			break;
			case 21:
				Helptext= "bossHint1"; 
			break;
			case 22:
				Helptext= "bossHint2"; 
			break;	
		}
		
		// The delay before setting the text and the further 0.1s before wrapping it give the tip
		// prefab time to settle after spawning.
		yield return new WaitForSeconds(0.2f);
		
		txtHint.GetComponent<LocaleText>().SetLocaleTextID(Helptext,4f);
		
		yield return new WaitForSeconds(0.1f);
		
		txtHint.GetComponent<LocaleText>().WrapText(4f, true);

		// A boss hint shown at startup gets the same width change as a later orientation change.
		if(Helptext == "bossHint2")
		{
			OnorientationChange(OrientationDetector.instance.currentOrientation);
		}
		
	}
	
	/// <summary>
	/// Resets the panel to the bottom edge once the slide-in has finished.
	/// </summary>
	private void AfterServerLeaderboardPosition()
	{
		Transform Server_leaderBoard = transform.FindChild("server_leaderboard");
		Server_leaderBoard.transform.position = new Vector3(Server_leaderBoard.transform.position.x,-Camera.main.orthographicSize,Server_leaderBoard.transform.position.z);
	}
	
}
