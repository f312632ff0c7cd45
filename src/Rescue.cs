/*
 * Drives the rescue popup shown when a level runs out of moves or time. Start reads the objective
 * rows still active in the gameplay UI and builds the objective list and a count string. It passes
 * them to setRescueData, which picks between a circle view and up to four objective slots, while
 * an iTween value tween counts the timer text down. Touches are raycast against layer 9 and sent
 * through delayed Invoke calls to the button handlers. Those handlers set isRescued,
 * doOpenShopScreen or doOpenSpecialScreen before closing, and OnDisable reads these flags to open
 * the shop, fail the level or unpause play.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// This is for rescue screen, on which we will be displaying the objectives and rsecuing from various mode.
/// </summary>
public class Rescue : MonoBehaviour
{
	//The GamePlayer Script
	private GamePlay ccms;
	//Introduces the GameProcess Script and display objectives and moves.
	private GameProcess gPro;
	//Holds Data about the Objectives of the level.
	public Transform ObjectiveContainer;
	public GameObject CircleContainer;

	public bool CheckForCoinValue;
	// for handling the status of the completion of the level.
	public bool isRescued;
	// boolen to check if opened the sshop screen.
	private bool doOpenShopScreen;
	// boolean to check if the special offer is open.
	private bool doOpenSpecialScreen;
	//This AudioClip is for the tic-tac sound which would be played in boss mode.
	public AudioClip tictacSound;
	//The AudioClip for the rescue start
	public AudioClip rescueStart;

	//Holds the percent text for the special offers in this rescue screen.
	public TextMesh offText;
	// for holding the currecny required to make the rescue, calculated at the start of the screen.
	private int coinsToRescue = 12;
	// used when rescue by making moves
	private int MovesOnVideo = 3;
	// used when moves are required in the case for rescue.
	private int MovesOnCoins = 5;
	// the rescue time span
	private int timer = 15;
	/// <summary>
	/// Unfinished objectives. Start rebuilds this list only while it is still null.
	/// </summary>
	private List<objectiveStatus> objList;
	/// <summary>
	/// Counts of every active objective row joined by underscores, e.g. rows showing 3, 0 and 7
	/// give "3_0_7". It is passed on when the level fails.
	/// </summary>
	private string remainingObjString;
	/// <summary>
	/// Working copy of objList with finished objectives removed. SetObjectives indexes into it by
	/// slot.
	/// </summary>
	private List<objectiveStatus> tempList;
	// local transform to  hold the transform of the root of the rescue screen.
	private Transform thisTransform;
	// timer bomb text
	public TextMesh Timer_text;

	/// <summary>
	/// Awake runs before OnEnable, and OnEnable already schedules SETPosition, which looks up
	/// children under thisTransform.
	/// </summary>
	private void Awake ()
	{
		StartCoroutine (soundPlay ());
		thisTransform = transform.FindChild ("PopupBox");
	}

	/// <summary>
	/// Plays the rescue sound once, then after one second starts this popup's own AudioSource clip
	/// if music is enabled. OnEnable has stopped the background music.
	/// </summary>
	IEnumerator soundPlay ()
	{
		if (GameController.instance.isSoundEnabled) {
			GetComponent<AudioSource> ().PlayOneShot (rescueStart);
		}
		yield return new WaitForSeconds (1f);
		// This is for If Background Music is enabled, play background music or turn it off.
		if (GameController.instance.isMusicEnabled) {
			GetComponent<AudioSource> ().Play ();
		}
	}

	private void Start ()
	{
		// The stored rescue price is written as 12 before it is read back, so coinsToRescue is 12
		// every time the popup starts.
		PlayerPrefs.SetInt ("CoinsForRescue", 12);
		PlayerPrefs.Save ();

		coinsToRescue = PlayerPrefs.GetInt ("CoinsForRescue", 12);

		GamePlay.instance.StopHighlightingPower();

		// Tweens linearly from 15 to 0 over 15 seconds and calls UpdateCount on every update.
		// Because from and to are ints, UpdateCount receives whole numbers.
		iTween.ValueTo (gameObject, iTween.Hash ("from", timer, "to", 0, "time", timer, "easetype", "linear", "onupdate", "UpdateCount", "onupdatetarget", gameObject));
		ccms = GamePlayController.instance.GamePlayRoot.GetComponent<GamePlay> ();
		gPro = GamePlayController.instance.GamePlayRoot.GetComponent<GameProcess> ();
		// Both the count label and its nested count child show the price.
		thisTransform.FindChild ("btn-rescue/coin/count").GetComponent<TextMesh> ().text = coinsToRescue.ToString ();
		thisTransform.FindChild ("btn-rescue/coin/count/count").GetComponent<TextMesh> ().text = coinsToRescue.ToString ();
		
		Transform temp = thisTransform.FindChild ("txt-Title");
		// In Time mode the title switches to the time-out text. In other modes the prefab's own
		// title stays.
		if (ccms.mode.Equals ("Time")) {
			temp.GetComponent<LocaleText>().SetLocaleTextID("txt_timeOut", 4f);
		}

		if (objList == null) {
			remainingObjString = string.Empty;
			objList = new List<objectiveStatus> ();
			Transform aa = ccms.transform.FindChild ("GamePlayUI/ObjectiveContainer");
			foreach (Transform child in aa) {
				// Only active rows count. An active img-status marks a finished objective, so only
				// unfinished rows enter objList, always with status false. Every active row's
				// count still goes into remainingObjString.
				if (child.gameObject.activeSelf) {
					string tempObjCount = child.FindChild ("txt-Count").GetComponent<EasyFontTextMesh> ().text;
				
					if (!child.FindChild ("img-status").gameObject.activeSelf) {
						string tempObjName = child.FindChild ("img-objective").GetComponent<tk2dSprite> ().CurrentSprite.name;
						bool tempObjStatus = child.FindChild ("img-status").gameObject.activeSelf;
						objList.Add (new objectiveStatus (tempObjName, tempObjCount, tempObjStatus));
					}
					remainingObjString += tempObjCount;
					remainingObjString += '_';
				}
			}
			// Drops the trailing underscore; a score-only level has no objective row.
			if (remainingObjString.Length > 0)
				remainingObjString = remainingObjString.Substring (0, remainingObjString.Length - 1);
		}

		setRescueData (new LevelRescueData (int.Parse (Constants.LevelNo), ccms.levelScore, 0, objList, remainingObjString));

		// this is to check if the special offer is available.
		int offerstatus = InAppoffersManager.instance.IsOfferActive ();
		// A positive IsOfferActive result shows the offer button, and its value chooses the
		// discount label.
		if (offerstatus > 0) {
			SpecialOfferStatus (offerstatus > 0 ? true : false, offerstatus);
		}
	}

	void timeUp ()
	{
	
	}

	void UpdateMask (float count)
	{
	}

	/// <summary>
	/// The label and the tick sound change only when the whole number differs from the one shown,
	/// so the tick plays once per second, and only while the circle view is active. Timer_text must
	/// already hold an integer for the parse to succeed.
	/// </summary>
	void UpdateCount (int Count)
	{
		if (Count != int.Parse (Timer_text.text)) {
			Timer_text.text = Count.ToString ();
			if (GameController.instance.isSoundEnabled && thisTransform.FindChild ("CircleContainer").gameObject.activeSelf) {
				GetComponent<AudioSource> ().PlayOneShot (tictacSound);
			}
		}

	}



	/// <summary>
	/// Pauses the game and stops background music while the popup is up. The shop flag is reset so
	/// that a choice from an earlier visit does not carry over into OnDisable.
	/// </summary>
	private void OnEnable ()
	{
		Gesture.onTouchDownE += OnTouchDownEvent;
		Gesture.onMouse1DownE += OnTouchDownEvent;
		GameController.instance.isGamePaused = true;

		doOpenShopScreen = false;

		GameController.instance.BackgroundMusic.Stop ();

		OrientationDetector.OnOrientationChanged += OnOrientationChanged;
		OnOrientationChanged(OrientationDetector.instance.currentOrientation);

		// Subscribing before CheckOffers means an InAppOfferStatus result raised by that check is
		// handled by SpecialOfferStatus.
		InAppoffersManager.InAppOfferStatus += SpecialOfferStatus;
		InAppoffersManager.instance.CheckOffers (false);

		
	}

	/// <summary>
	/// arg1 says whether an offer is active and arg2 picks the label: 1 shows 80% and any other
	/// value shows 40%. The button is shown only when the internet is available, but it is hidden
	/// whenever no offer is active.
	/// </summary>
	private void SpecialOfferStatus (bool arg1, int arg2)
	{
		if (arg1) {
			if (GameController.instance.isInternetAvailable ()) {
				thisTransform.FindChild ("btn-specialOffer").gameObject.SetActive (true);
				if (arg2 == 1) {
					offText.text = "80%";
				} else {
					offText.text = "40%";
				}
			}
		} else {
			thisTransform.FindChild ("btn-specialOffer").gameObject.SetActive (false);
		}
	}

	private void OnOrientationChanged (ScreenOrientation currentOrientation)
	{
		// SETPosition runs 0.25 s later rather than at once.
		Invoke("SETPosition",0.25f);
	}

	/// <summary>
	/// Puts the close button at x = half the screen width minus 0.5 and keeps its y and z. For
	/// example, a width of 10 gives x = 4.5.
	/// </summary>
	void SETPosition ()
	{
		float CenterOfScreen = UIAnchorManager.instance.screenWidth / 2f;
		Vector3 newCloseBtnPos = thisTransform.FindChild ("btn-close-rescue").transform.position;
		thisTransform.FindChild ("btn-close-rescue").transform.position = new Vector3 (CenterOfScreen - 0.5f, newCloseBtnPos.y, newCloseBtnPos.z);
	}

	/// <summary>
	/// The flags decide what follows the close. With the shop flag set, this opens the shop and
	/// gives it this popup's name as the screen to return to. With the special-offer flag set,
	/// nothing happens here, because OnSpecialOffersPressed has already pushed its window.
	/// Otherwise a close without rescue fails the level, and a close after a rescue unpauses the
	/// game.
	/// </summary>
	private void OnDisable ()
	{
		Gesture.onTouchDownE -= OnTouchDownEvent;
		Gesture.onMouse1DownE -= OnTouchDownEvent;

		OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
		
		InAppoffersManager.InAppOfferStatus -= SpecialOfferStatus;

		if (doOpenShopScreen) {

			GameObject Shop = null;
			Shop = GameController.instance.SpawnPrefabFromResources ("Prefabs/Popups/ShopScreen");
			Shop.GetComponent<s_ShopScreen> ().LastOpenedScreen = gameObject.name;
			GameController.instance.PushWindow (Shop);
		} else if (!doOpenSpecialScreen) {
			if (!isRescued) {

				OnClosingThisScreen ();
			} else {
				GameController.instance.isGamePaused = false;
			}
		}
	}

	void OnTouchDownEvent (Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay ((Vector3)pos);
		// Casts 10 units along the camera ray and finds only colliders on layer 9. Buttons are
		// then matched by collider name.
		RaycastHit2D hit2d = Physics2D.Raycast ((Vector2)ray.origin, (Vector2)ray.direction, 10, 1 << 9);
		if (hit2d.collider != null) {
			if (hit2d.collider.name == "btn-close-rescue") {
				// Every button follows the same steps: check that touch is available, block touch
				// for 0.6 s so a repeated tap cannot fire again, show the touch effect, then call
				// the handler after Invokedelay.
				if (GameController.instance.isTouchAvailable ()) {
						GameController.instance.DisableTouchForDelay (0.6f);
					GameController.instance.AddButtonTouchEffect (hit2d.transform);
					Invoke ("OnCloseButtonPressed", GameController.instance.Invokedelay);
				}
			} else if (hit2d.collider.name == "btn-rescue") {
				if (GameController.instance.isTouchAvailable ()) {
						GameController.instance.DisableTouchForDelay (0.6f);
					GameController.instance.AddButtonTouchEffect (hit2d.transform);
					Invoke ("OnRescueButtonPressed", GameController.instance.Invokedelay);
				}
			} else if (hit2d.collider.name == "btn-specialOffer") {
				if (GameController.instance.isTouchAvailable ()) {
						GameController.instance.DisableTouchForDelay (0.6f);
					GameController.instance.AddButtonTouchEffect (hit2d.transform);
					Invoke ("OnSpecialOffersPressed", GameController.instance.Invokedelay);
				}
			} else if (hit2d.collider.name == "btn-video") {
				if (GameController.instance.isTouchAvailable ()) {
						GameController.instance.DisableTouchForDelay (0.6f);
					GameController.instance.AddButtonTouchEffect (hit2d.transform);
					Invoke ("OnVideoButtonPressed", GameController.instance.Invokedelay);
				}
			} else if (hit2d.collider.name == "CoinsRoot") {
				if (GameController.instance.isTouchAvailable ()) {
						GameController.instance.DisableTouchForDelay (0.6f);
					GameController.instance.AddButtonTouchEffect (hit2d.transform);
					Invoke ("OnCoinButtonPressed", GameController.instance.Invokedelay);
				}
			}
		
		}
	}

	void OnCoinButtonPressed ()
	{
		// Setting the shop flag before closing makes OnDisable open the shop instead of failing
		// the level.
		doOpenShopScreen = true;
		OnCloseButtonPressed ();
		if (GameController.instance.isMusicEnabled) {
			GameController.instance.BackgroundMusic.Play ();
		}
	}

	void OnVideoButtonPressed ()
	{
		if (GameController.instance.isInternetAvailable ()) {
		}
	}

	/**
	 * This method will restore the state of the game to that of when its not rescued.
	 **/
	private void OnClosingThisScreen ()
	{
		// Reports the failed level with mode "Time", or "Move" for any other gameplay mode, along
		// with the count string built in Start.
		if (!isRescued) {
			string mode = "Time";
			
			if (ccms.mode.Equals ("Time")) {
				mode = "Time";
			} else {
				mode = "Move";
			}
			
			GamePlayController.instance.OnLevelFailed (new LevelFailedData (int.Parse (Constants.LevelNo), ccms.levelScore, mode, 0,
			                                                                GameController.instance.objList, remainingObjString));
		}
	}

	/**
	 *This method that helps to populate the Objective data to the table of the display.
	 **/
	private void SetObjectives (Transform obj, int Id, float Xpos)
	{
		// Fills one slot from tempList[Id]. The sprite is chosen by objective name, and the
		// counter is hidden when the count is zero or less. The slot is then moved to local x =
		// Xpos and activated.
		tk2dSprite tempSprite = obj.FindChild ("obj").GetComponent<tk2dSprite> ();
		tempSprite.spriteId = tempSprite.GetSpriteIdByName (tempList [Id].objName);
		Transform objCountText = obj.FindChild ("objCounter");
		Transform objDone = obj.FindChild ("status");
		if (int.Parse (tempList [Id].objCounter) <= 0) {
			objCountText.gameObject.SetActive (false);
		} else {
			objCountText.GetComponent<EasyFontTextMesh> ().text = tempList [Id].objCounter;
		}
		tempSprite = null;
		// is done yet
		bool check = tempList [Id].objStatus;
		if (check) {
			
			tempSprite.scale = new Vector3 (0.3f, 0.3f, 1f);
			tempSprite.SetSprite ("done");
		}
		obj.transform.localPosition = new Vector3 (Xpos, obj.localPosition.y, obj.localPosition.z);
		obj.gameObject.SetActive (true);
	}

	/**
	 The object references are passed form the GamePlayControllre with help of other scripts to get the objective of the game. 
	**/
	public void setRescueData (LevelRescueData rescueData)
	{
		// Hides every slot first so that slots filled by an earlier call don't linger.
		remainingObjString = rescueData.remainingObjString;
		for (int i = 0; i < ObjectiveContainer.childCount; i++) {
			ObjectiveContainer.GetChild (i).gameObject.SetActive (false);
		}
		objList = rescueData.objectives;
		tempList = new List<objectiveStatus> (objList);
		
		List<objectiveStatus> finishedObjects = new List<objectiveStatus> ();
		int tempCount = 0;
		// Sums the counts still needed by unfinished objectives; a count that fails to parse adds
		// 0. For example, counts "3" and "4" give 7.
		foreach (objectiveStatus s in objList) {
			if (s.objStatus) {
				finishedObjects.Add (s);
			} else {
				
				int k = 0;
				int.TryParse (s.objCounter, out k);
				tempCount += k;
			}
		}
		
		// More than 5 items left shows only the circle view, which also turns on the tick sound in
		// UpdateCount. With 5 or fewer, the box shows each unfinished objective in its own slot.
		if (tempCount > 5) {
			thisTransform.FindChild ("CircleContainer").gameObject.SetActive (true);
		} else {
			thisTransform.FindChild ("ObjBox").gameObject.SetActive (true);
			// Removes finished objectives so that slot indices match unfinished objectives only.
			for (int i = 0; i < finishedObjects.Count; i++) {
				
				tempList.Remove (finishedObjects [i]);
			}
			
			if (tempList != null && tempList.Count > 0) {
				
				// Slots are spaced symmetrically about x = 0: one at 0, two at -1 and 1, three at
				// -1.5, 0 and 1.5, four at -1.5, -0.5, 0.5 and 1.5. With more than four, no slot
				// is shown.
				if (tempList.Count == 1) {
					Transform obj1 = ObjectiveContainer.FindChild ("objBg1");
					SetObjectives (obj1, 0, 0);
					obj1 = null;
				} else if (tempList.Count == 2) {
					Transform obj1 = ObjectiveContainer.FindChild ("objBg1");
					SetObjectives (obj1, 0, -1f);
					obj1 = null;
					obj1 = ObjectiveContainer.FindChild ("objBg2");
					SetObjectives (obj1, 1, 1f);
					obj1 = null;
				} else if (tempList.Count == 3) {
					
					Transform obj1 = ObjectiveContainer.FindChild ("objBg1");
					SetObjectives (obj1, 0, -1.5f);
					obj1 = null;
					obj1 = ObjectiveContainer.FindChild ("objBg2");
					SetObjectives (obj1, 1, 0f);
					obj1 = null;
					obj1 = ObjectiveContainer.FindChild ("objBg3");
					SetObjectives (obj1, 2, 1.5f);
					obj1 = null;
				} else if (tempList.Count == 4) {
					Transform obj1 = ObjectiveContainer.FindChild ("objBg1");
					SetObjectives (obj1, 0, -1.5f);
					obj1 = null;
					obj1 = ObjectiveContainer.FindChild ("objBg2");
					SetObjectives (obj1, 1, -0.5f);
					obj1 = null;
					obj1 = ObjectiveContainer.FindChild ("objBg3");
					SetObjectives (obj1, 2, 0.5f);
					obj1 = null;
					obj1 = ObjectiveContainer.FindChild ("objBg4");
					SetObjectives (obj1, 3, 1.5f);
					obj1 = null;
				}
			}
			
		}
	}
	
	private void OnSpecialOffersPressed ()
	{
		// The flag keeps OnDisable from failing the level or opening the shop. The offer window is
		// told the name of this popup as the screen to return to.
		doOpenSpecialScreen = true;
		OnCloseButtonPressed ();
		if (GameController.instance.isMusicEnabled) {
			GameController.instance.BackgroundMusic.Play ();
		}
		
		GameController.instance.LogFlurryEvent ("SpecialOffer_BannerClick", "Place", "Rescue");
		GameObject particle = GameController.instance.SpawnPrefabFromResources ("Prefabs/Popups/p_specialoffer");		
		GameController.instance.PushWindow (particle);
		particle.GetComponent<s_specialOffer> ().LastOpenedScreen = transform.name;
	}

	private void OnRescueButtonPressed ()
	{
		// With enough coins, this pays the price, adds MovesOnCoins (5) to the time or move
		// counter, clears the gameplay's end-of-level flags and closes. With too few coins, it
		// opens the shop instead.
		if (GameController.Coins >= coinsToRescue) {
			isRescued = true;
			GameController.instance.LogFlurryEvent ("Rescue_Used", "1_Rescue_Used", Constants.LevelNo);
			GameController.Coins -= coinsToRescue;
			GameController.instance.UpdateGameCurrencyFromConstans (0);
			// Spent coins add up across rescues, e.g. 24 already stored plus 12 gives 36, which is
			// also sent through Set_StoreData.
			int prevspentCoins = PlayerPrefs.GetInt ("SpentCoinStatus", 0);
			prevspentCoins = prevspentCoins + coinsToRescue;
			PlayerPrefs.SetInt ("SpentCoinStatus", prevspentCoins);
			WebCallBack.instance.Set_StoreData ("SpentCoinStatus", PlayerPrefs.GetInt ("SpentCoinStatus").ToString ());
			// set the data
			PlayerPrefs.SetInt ("CoinsForRescue", 12);
			PlayerPrefs.Save ();

			GamePlay.instance.StartHighlightingPower();

			// In Time mode the 5 extra units go to the time counter, otherwise to moves, and the
			// on-screen counter text is updated to match.
			if (ccms.mode.Equals ("Time")) {
				// this is when the time is the constrain
				ccms.timeCounter = ccms.timeCounter + MovesOnCoins;
				gPro.moveortimeCounter.GetComponent<EasyFontTextMesh> ().text = ccms.timeCounter.ToString ();
			} else {
				ccms.moveCounter = ccms.moveCounter + MovesOnCoins;
				gPro.moveortimeCounter.GetComponent<EasyFontTextMesh> ().text = ccms.moveCounter.ToString ();				
			}
			// Clearing gameOver, gameComplete, askedOnce and the other flags lets the level run
			// and end again after the rescue.
			Constants.isRescueUsed = true;
			ccms.EnableGameInput ();
			ccms.gameOver = false;
			ccms.gameComplete = false;
			if (ccms.bossMode) {
				ccms.joker.GetComponent<jokerScript> ().resetJoker ();	
			}
			ccms.askedOnce = false;
			ccms.sugerCrushComplete = false;
			gPro.levelResultCalled = false;
			ccms.startTimer ();

			// isRescued is already set, so if this close disables the popup, OnDisable only
			// unpauses the game.
			GameController.instance.OnCloseButtonPressed (true);
			if (GameController.instance.isMusicEnabled) {
				GameController.instance.BackgroundMusic.Play ();
			}
			
			gPro.StartHint ();
		} else {
			doOpenShopScreen = true;
			OnCloseButtonPressed ();
			if (GameController.instance.isMusicEnabled) {
				GameController.instance.BackgroundMusic.Play ();
			}
		}
	}

	private void OnCloseButtonPressed ()
	{
		GameController.instance.OnCloseButtonPressed (true);
	}


	

}
