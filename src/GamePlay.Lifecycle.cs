/*
 * Holds the per-level state of a match puzzle as one part of a partial MonoBehaviour: goal flags,
 * move and time limits, per-color booster counters kept as strings, boss health values and many
 * working lists of blocks and objects used during a move. Awake sets the singleton instance and
 * the episode number, OnEnable registers this object as the game-play root and subscribes to
 * orientation changes, and OnDisable removes that subscription. DartHitPower lowers boss health,
 * launches a dart effect, then runs the shared after-move step while input and orientation stay
 * locked. Orientation changes place the objectives container, boss figure and cloud strip using
 * the board camera's orthographic size, then after a short delay re-apply any hidden power-bar
 * offset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GamePlay : MonoBehaviour {
	bool checkColumns = true;
	bool infect = true;
	bool boardGenerateMove = true;
	[HideInInspector]
	public bool helpTouch = true;
	[HideInInspector]
	public	bool isStickUsed = true;

	[HideInInspector]
	public bool [] objectives = new bool[5];
	[HideInInspector]
	public int totalMatchForOnFire = 5;
	[HideInInspector]
	public string randomColorForOnFireName = string.Empty;
	int lastCandyBreak=-1;
	int contCandyCount=1;
	[HideInInspector]
	public int bombMoves=10;

	[HideInInspector]
	public int totalMoves = -1;
	[HideInInspector]
	public int timeCounter = -1;
	[HideInInspector]
	public int targetScore = -1;
	[HideInInspector]
	public int MovingMode = -1;
	[HideInInspector]
	public int moveCounter = -1;
	
	[HideInInspector]
	public int[] starTarget = new int[3];
	
	/// <summary>
	/// Unlike its neighbours this field has no HideInInspector, so its value can be tuned in the
	/// Inspector.
	/// </summary>
	public float BlockMoveTime = 0.5f;
	[HideInInspector]
	public float ObjectBaseScale = 0.79f;
	
	[HideInInspector]
	public string extraTime = "5";

	[HideInInspector]
	public string extraMove = "5";
	
	[HideInInspector]
	public string mode = "Moves";
	
	List<int> completedPrincess = new List<int>();
	List<int> completedRinggg = new List<int>();
	List<int> colsWithRays = new List<int>();
	List<int> rowsWithRays = new List<int>();
	[HideInInspector]
	public List<int> orderNo = new List<int>();
	[HideInInspector]
	public	List<int> orderCounts = new List<int>();
	[HideInInspector]
	public	List<int> topNo = new List<int>();
	[HideInInspector]
	public	List<int> topCounts = new List<int>();
	[HideInInspector]
	public	List<int> topInterval = new List<int>();
	[HideInInspector]
	public	List<int> topCounter = new List<int>();
	[HideInInspector]
	public	List<int> topCounterId = new List<int>();
	
	[HideInInspector]
	public	List<int> swipeRowId = new List<int>();
	[HideInInspector]
	public	List<int> swipeRowDirection = new List<int>();
	[HideInInspector]
	public	List<int> swipeRowInterval = new List<int>();
	[HideInInspector]
	public	List<int> swipeColId = new List<int>();
	[HideInInspector]
	public	List<int> swipeColDirection = new List<int>();
	[HideInInspector]
	public	List<int> swipeColInterval = new List<int>();
	[HideInInspector]
	public	List<int> affectedColumns = new List<int>();
	
	
	
	[HideInInspector]
	public	List<int> surprisePowerCountList = new List<int>();
	[HideInInspector]
	public	List<int> ColorBlastCountList = new List<int>();
	[HideInInspector]
	public	List<int> LockCountList = new List<int>();
	[HideInInspector]
	public	List<int> DartCountList = new List<int>();
	[HideInInspector]
	public	List<int> RocketDirList = new List<int>();
	[HideInInspector]
	public	List<int> surprisePowersList = new List<int>();
	[HideInInspector]
	public	List<float> surprisePowersProb = new List<float>();
	[HideInInspector]
	public	List<int> posBugSurprise = new List<int>();
	[HideInInspector]
	public	List<float> posBugSurpriseProb = new List<float>();
	[HideInInspector]
	public	List<int> spiderSurprise = new List<int>();
	[HideInInspector]
	public	List<float> spiderSurpriseProb = new List<float>();
	[HideInInspector]
	public	List<int> negBugSurprise = new List<int>();
	[HideInInspector]
	public	List<float> negBugSurpriseProb = new List<float>();
	
	List<BlockManager> downgradedBlocks = new List<BlockManager>();
	List<StickManager> downgradedSticks = new List<StickManager>();
	
	
	List<BlockManager> EmptyBlockTopStack = new List<BlockManager>();
	List<BlockManager> EmptyBlockTopStackTemp = new List<BlockManager>();
	[HideInInspector]
	public List<BlockManager> affectedBlockTemp = new List<BlockManager>();
	[HideInInspector]
	public	List<BlockManager> matchedBlock = new List<BlockManager>();
	[HideInInspector]
	public	List<BlockManager> affectedBlock = new List<BlockManager>();
	[HideInInspector]
	public	List<BlockManager> InfectedBlocks = new List<BlockManager>();
	[HideInInspector]
	public	List<List<BlockManager>> _BlockList = new List<List<BlockManager>>();
	[HideInInspector]
	public	List<List<BlockManager>> princessBlocks = new List<List<BlockManager>>();
	[HideInInspector]
	public	List<List<BlockManager>> princessBlocksList = new List<List<BlockManager>>();
	[HideInInspector]
	public	List<List<BlockManager>> ringggBlocks = new List<List<BlockManager>>();
	[HideInInspector]
	public	List<List<BlockManager>> ringggBlocksList = new List<List<BlockManager>>();
	List<BlockManager> PlusPowerBlocks = new List<BlockManager>();
	[HideInInspector]
	public	List<StickManager> groupOfStick = new List<StickManager>();
	
	List<GameObject> LockContainer = new List<GameObject>();
	List<GameObject> DartContainer = new List<GameObject>();
	List<GameObject> bugContainer = new List<GameObject>();
	List<GameObject> eggContainer = new List<GameObject>();
	List<GameObject> allBombCounter = new List<GameObject>();
	List<GameObject> colorBlastContainer = new List<GameObject>();
	List<GameObject> surprisePowerCandyContainer = new List<GameObject>();
	List<GameObject> rainbowList = new List<GameObject>();
	List<GameObject> generateColorBlast = new List<GameObject>();
	
	List<GameObject> locksReadyToBlast = new List<GameObject>();
	List<GameObject> generateSurprisePower = new List<GameObject>();
	List<GameObject> destroyedObject = new List<GameObject>();
	[HideInInspector]
	public	List<GameObject> _GarbageList = new List<GameObject>();
	[HideInInspector]
	public	List<GameObject> _StaticList = new List<GameObject>();
	[HideInInspector]
	public	List<FishAnimation> FishObjects = new List<FishAnimation>();
	[HideInInspector]
	public	List<s_frogAnimation> FrogObjects = new List<s_frogAnimation>();
	public float extraOnFireFill = 1f;
	public float scaleVal = 1f;
	
	
	//list for object counter for Booster
	[HideInInspector]
	public string normalMoveCount = "-1";
	[HideInInspector]
	public string blueMoveCount = "-1";
	[HideInInspector]
	public string orangeMoveCount = "-1";
	[HideInInspector]
	public string purpleMoveCount = "-1";
	[HideInInspector]
	public string yellowMoveCount = "-1";
	[HideInInspector]
	public string greenMoveCount = "-1";
	[HideInInspector]
	public string redMoveCount = "-1";
	[HideInInspector]
	public string pinkMoveCount = "-1";
	
	[HideInInspector]
	public string normalHcCount = "-1";
	[HideInInspector]
	public string blueHcCount = "-1";
	[HideInInspector]
	public string orangeHcCount = "-1";
	[HideInInspector]
	public string purpleHcCount = "-1";
	[HideInInspector]
	public string yellowHcCount = "-1";
	[HideInInspector]
	public string greenHcCount = "-1";
	[HideInInspector]
	public string redHcCount = "-1";
	[HideInInspector]
	public string pinkHcCount = "-1";
	
	
	[HideInInspector]
	public string normalGiftCount = "-1";
	[HideInInspector]
	public string blueGiftCount = "-1";
	[HideInInspector]
	public string orangeGiftCount = "-1";
	[HideInInspector]
	public string purpleGiftCount = "-1";
	[HideInInspector]
	public string yellowGiftCount = "-1";
	[HideInInspector]
	public string greenGiftCount = "-1";
	[HideInInspector]
	public string redGiftCount = "-1";
	[HideInInspector]
	public string pinkGiftCount = "-1";
	
	
	[HideInInspector]
	public string normalTimeCount = "-1";
	[HideInInspector]
	public string blueTimeCount = "-1";
	[HideInInspector]
	public string orangeTimeCount = "-1";
	[HideInInspector]
	public string purpleTimeCount = "-1";
	[HideInInspector]
	public string yellowTimeCount = "-1";
	[HideInInspector]
	public string greenTimeCount = "-1";
	[HideInInspector]
	public string redTimeCount = "-1";
	[HideInInspector]
	public string pinkTimeCount = "-1";
	[HideInInspector]
	public string frogMoveCount = "-1";
	
	[HideInInspector]
	public string normalLockCount = "-1";
	[HideInInspector]
	public string blueLockCount = "-1";
	[HideInInspector]
	public string orangeLockCount = "-1";
	[HideInInspector]
	public string purpleLockCount = "-1";
	[HideInInspector]
	public string yellowLockCount = "-1";
	[HideInInspector]
	public string greenLockCount = "-1";
	[HideInInspector]
	public string redLockCount = "-1";
	[HideInInspector]
	public string pinkLockCount = "-1";
	
	//list for boss mode
	[HideInInspector]
	public string normalLockCountFromBoss = "-1";
	[HideInInspector]
	public string blueLockCountFromBoss = "-1";
	[HideInInspector]
	public string orangeLockCountFromBoss = "-1";
	[HideInInspector]
	public string purpleLockCountFromBoss = "-1";
	[HideInInspector]
	public string yellowLockCountFromBoss = "-1";
	[HideInInspector]
	public string greenLockCountFromBoss = "-1";
	[HideInInspector]
	public string redLockCountFromBoss = "-1";
	[HideInInspector]
	public string pinkLockCountFromBoss = "-1";
	
	/// <summary>
	/// DartHitPower subtracts from this counter only; bossHealthCounterForBar is a separate value
	/// that the shown code never changes.
	/// </summary>
	[HideInInspector]
	public int bossHealthCounter = 100;
	[HideInInspector]
	public int bossHealthCounterForBar = 100;
	
	/// <summary>
	/// Base for the dart's percentage hit: with the default 100, each dart removes 4.
	/// </summary>
	[HideInInspector]
	public int TotalbossHealth = 100;
	
	[HideInInspector]
	public List<int> bossSurprise = new List<int>();
	[HideInInspector]
	public List<float> bossSurpriseProb = new List<float>();
	[HideInInspector]
	public	List<int> ColorForBossHit = new List<int>();
	
	int moveWithoutBossHit = -1;
	List<int> fromTopIdToFall = new List<int> ();
	List<GameObject> affectedEggInThisMove = new List<GameObject>();
	List<BlockManager> plusPowerGeneratedBlocks = new List<BlockManager>();
	
	
	bool playLandSound = true;
	List<int> doneRingggs = new List<int>();
	List<int> doneFromTopForMove = new List<int>();
	List<BlockManager> sixLayerDowngraded = new List<BlockManager>();
	float speedCount = 0.6f;
	int fishCollectCombo = 1;
	
	List<GameObject> bugsNotToReset = new List<GameObject>();
	
	List<BlockManager> objectDList = new List<BlockManager> ();
	
	List<BlockManager> chkedForBirdBrk = new List<BlockManager> ();
	
	
	// variables for Tweeen speed
	float movepos = 0.15f;
	float animTime = 0.5f;
	
	float scaleTime = 1f;
	
	
	/// <summary>
	/// Concatenating with string.Empty turns the iTween ease enum values into their name strings,
	/// "easeInBack" and "linear".
	/// </summary>
	string easeString1 = string.Empty + iTween.EaseType.easeInBack;
	string easeString2 = string.Empty + iTween.EaseType.linear;

	List<BlockManager> checkedForAdding = new List<BlockManager>();
	
	List<int> columnWithUpdate = new List<int>();
	
	List<int> _col_1_List = new List<int>();

	float onFireTime = 7f;
	float onFireInAppTime = 4f;
	
	
	//stack for ingridients
	[HideInInspector]
	public List<BlockManager> ingExit = new List<BlockManager> ();
	[HideInInspector]
	public	List<int> ingEntryColumns = new List<int>();
	
	
	
	List<GameObject> ingList = new List<GameObject> ();
	List<GameObject> ingReadyToGet = new List<GameObject>();
	
	bool frogfaceanimationcalled = true;
	
	
	List<GameObject> objAList = new List<GameObject>();
	
	
	/// <summary>
	/// Public and not hidden, so it is set in the Inspector.
	/// </summary>
	public int swapPowerMoveMultiplier = 1;
	
	/// <summary>
	/// Step order matters: the power flag, the orientation lock and the input block are all set
	/// before the dart launches, so no swipe or rotation can start while it flies. The hit uses
	/// integer math, TotalbossHealth * 4 / 100: a total of 100 gives 4, a total of 130 gives 520 /
	/// 100 = 5, and any total below 25 gives 0. The locks are released only after afterMove
	/// completes. Input is not re-enabled in this method.
	/// </summary>
	public IEnumerator DartHitPower () {	
		

		GameController.instance.isPowerInUse = true;
		OrientationDetector.instance.LockOrientation(true);
		DisableGameInput();
		
		int healthToReduce = 0;

		healthToReduce = TotalbossHealth * 4 / 100;
		
		bossHealthCounter = bossHealthCounter - healthToReduce;

		// The dart flies toward the boss figure's hitLocation child, and the same hit amount is
		// handed to slerpAnim.
		Transform ordObj = joker.FindChild("hitLocation");
		GameObject candySmall = (GameObject)Instantiate(Resources.Load("Particles/Prefabs/new updates - may-2016/dart-single-go"));

		// Moves the spawned effect and all of its children onto layer 9 together.
		ExtenstionMethods.SetLayerRecursively(candySmall, 9);
		candySmall.transform.position = new Vector3 (gameProcess.power1.transform.position.x, gameProcess.power1.transform.position.y, -7.5f);
		
		// The boss objective check runs before the flight starts, and the delay value is reset to
		// 0 right before slerpAnim is launched.
		checkForBossObjComplete();
		delayForCandyForBossHit = 0;
		// slerpAnim is started but not awaited, so the 2.5 second wait below runs while the dart
		// is in flight.
		StartCoroutine(slerpAnim(candySmall,ordObj,true,healthToReduce));
		
		yield return new WaitForSeconds (2.5f);
		// Waiting on the nested coroutine means the power flag and the orientation lock stay set
		// until afterMove has fully finished.
		yield return StartCoroutine(afterMove(false, true));
		GameController.instance.isPowerInUse = false;
		OrientationDetector.instance.UnlockOrientation(true);
	
	}
 
	/// <summary>
	/// Starts PlayClip with LandClip and a delay of zero.
	/// </summary>
	public void landingSound () {
		StartCoroutine(PlayClip(LandClip,0f));
	}
	
	/// <summary>
	/// Mirrors DisableGameInput: it releases the orientation lock (argument false) and re-opens
	/// swiping.
	/// </summary>
	public void EnableGameInput () {
		OrientationDetector.instance.UnlockOrientation(false);
		_canBeSwiped = true;
	}
	
	/// <summary>
	/// Stops any running hint first, so no hint animation stays on screen while input is blocked.
	/// </summary>
	public void DisableGameInput () {
		gameProcess.StopHint();
		OrientationDetector.instance.LockOrientation(false);
		_canBeSwiped = false;
	}
	
	/// <summary>
	/// Read-only access for other scripts to the swipe flag set by EnableGameInput and
	/// DisableGameInput.
	/// </summary>
	public bool canBeSwiped () {
		return _canBeSwiped;
	}

	/// <summary>
	/// Stores the dragon bar's x scale as its fill value. The string sent to WebCallBack is read
	/// back from PlayerPrefs, so it matches the stored float. Save then writes PlayerPrefs to disk.
	/// </summary>
	public void saveDragonBar () {
		PlayerPrefs.SetFloat("dragonBar",dragonBar.localScale.x);
		WebCallBack.instance.Set_StoreData ("dragonBar",PlayerPrefs.GetFloat("dragonBar").ToString());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Takes a score label from the particle pool and places it 0.2 units above pos, keeping the
	/// pooled object's own z. colorId, which defaults to -1, is passed on unchanged to the fade
	/// animation.
	/// </summary>
	public void scoreAnim (string score, Vector3 pos, int colorId = -1) {
		GameObject scoreObj = ParticleSpawner.ParticlePool.Spawn("scoreTxt").gameObject;
		scoreObj.transform.position = new Vector3 (pos.x, pos.y + 0.2f, scoreObj.transform.position.z);
		scoreObj.GetComponent<scoreFadeOutAnim>().startAnimation(score, colorId);
	}

	/// <summary>
	/// The episode number is ceil(level / 15): levels 1 to 15 give 1, level 16 gives 2, level 420
	/// gives 28, and level 421 gives 29, which is then reset to 0. float.Parse throws if LevelNo is
	/// not numeric. A second copy calls Destroy on its own gameObject, but Unity delays that until
	/// the end of the frame, so the duplicate still runs the lines after it.
	/// </summary>
	void Awake () {
		episodeNo = Mathf.CeilToInt(float.Parse(Constants.LevelNo)/15f);
		if(episodeNo > Constants.TotalEpisodes)
			episodeNo = 0;

		if (instance == null) {
			instance = this;
		} else {
			Destroy(gameObject);
		}
		gameProcess = transform.GetComponent<GameProcess>();
		GameController.instance.DisableTouchForDelay(3f);
	}

	/// <summary>
	/// Sets both the local skip flag and the introDone flag on GameProcess.
	/// </summary>
	public void skipIntro () {
		skip = true;
		gameProcess.introDone = true;
	}

	/// <summary>
	/// After a one second wait, slides the pause button 2 units right, the dragon 2 units down, and
	/// the power container 2 units right in Landscape or 2 units down in Portrait, all in local
	/// space over 0.5 s. The offsets are relative to the current positions, so calling this twice
	/// moves each item 4 units. HidePowerActivated is set first so that later orientation changes
	/// re-apply the hide.
	/// </summary>
	IEnumerator hidePowers () {
		yield return new WaitForSeconds (1f);
		HidePowerActivated = true;
		Transform pauseBtn = transform.FindChild ("GamePlayUI/btn-Pause");
		Transform Dragon = transform.FindChild ("GamePlayUI/BottomUI/Dragon");
		Transform PowerContainer = transform.FindChild ("GamePlayUI/BottomUI/img-PowerBack");
		iTween.MoveTo (pauseBtn.gameObject, iTween.Hash ("isLocal", true, "x", pauseBtn.transform.localPosition.x + 2f, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));
		iTween.MoveTo (Dragon.gameObject, iTween.Hash ("isLocal", true, "y", Dragon.transform.localPosition.y - 2f, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Landscape) {
			iTween.MoveTo (PowerContainer.gameObject, iTween.Hash ("isLocal", true, "x", PowerContainer.transform.localPosition.x + 2f, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));
		} else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait) {
			iTween.MoveTo (PowerContainer.gameObject, iTween.Hash ("isLocal", true, "y", PowerContainer.transform.localPosition.y - 2f, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));
		}
	}

	/// <summary>
	/// Reverses the offsets of hidePowers, 2 units each. When the power-container tween finishes,
	/// it calls ShowpowerContainer to restore the anchor. Orientations other than Landscape and
	/// Portrait leave the container where it is and skip that callback.
	/// </summary>
	void showPowers () {
		HidePowerActivated = false;
		Transform pauseBtn = transform.FindChild ("GamePlayUI/btn-Pause");
		Transform Dragon = transform.FindChild ("GamePlayUI/BottomUI/Dragon");
		Transform PowerContainer = transform.FindChild ("GamePlayUI/BottomUI/img-PowerBack");

		iTween.MoveTo (pauseBtn.gameObject, iTween.Hash ("isLocal", true, "x", pauseBtn.transform.localPosition.x - 2f, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));
		iTween.MoveTo (Dragon.gameObject, iTween.Hash ("isLocal", true, "y", Dragon.transform.localPosition.y + 2f, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Landscape) {
			iTween.MoveTo (PowerContainer.gameObject, iTween.Hash ("isLocal", true, "x", PowerContainer.transform.localPosition.x - 2f, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad, "oncompletetarget", gameObject, "oncomplete", "ShowpowerContainer"));
		} else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait) {
			iTween.MoveTo (PowerContainer.gameObject, iTween.Hash ("isLocal", true, "y", PowerContainer.transform.localPosition.y + 2f, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad, "oncompletetarget", gameObject, "oncomplete", "ShowpowerContainer"));
		}
	}

	/// <summary>
	/// iTween reaches this method by its name string through oncomplete, so renaming it silently
	/// breaks the callback.
	/// </summary>
	void ShowpowerContainer () {
		Transform PowerContainer = transform.FindChild ("GamePlayUI/BottomUI/img-PowerBack");
		PowerContainer.GetComponent<UIAnchorSetter>().UpdateUIAnchor();
	}

	/// <summary>
	/// The subscription added here must stay paired with the removal in OnDisable, so that a
	/// disabled object no longer receives orientation events. Orientation is locked here with
	/// argument true.
	/// </summary>
	void OnEnable () {

		GamePlayController.instance.GamePlayRoot = gameObject;
		GameController.instance.isGamePlay = true;

		if (s_episodeScreen.IsSpecialMode) {
			GameController.instance.changeBG (false);
		} else {
			GameController.instance.changeBG (true);
		}

		OrientationDetector.OnOrientationChanged += OnOrientationChanged;
		OrientationDetector.instance.LockOrientation(true);
		HidePowerActivated = false;
	}

	void OnDisable () {
		GameController.instance.isGamePlay = false;
		OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
	}
	
	/// <summary>
	/// Landscape puts the objectives at xpos = -(visible width / 2 - margin), where the margin is
	/// 1.5 when the orthographic size is over 4.2 and 1.7 otherwise. For example, size 5 on a
	/// 1920x1080 screen gives a width of 5 * 2 * 1.78 = 17.8, so xpos = -(8.9 - 1.5) = -7.4.
	/// Portrait uses ypos = size - 0.7, so size 5 gives 4.3 and puts the cloud at 4.3 - 4.75 =
	/// -0.45. All of this runs only when ObjectiveRootContainer exists.
	/// </summary>
	void OnOrientationChanged (ScreenOrientation currentOrientation) {	
		Transform Cloud = transform.FindChild("GamePlayUI/TopUI/ObjectiveClouds");
		if (ObjectiveRootContainer != null) {
			if (currentOrientation == ScreenOrientation.Landscape) {
				float xpos = -(GetScreenWidth () / 2f - (gameProcess.boardCam.orthographicSize > 4.2f ? 1.5f : 1.7f));
				if (bossMode) {
					ObjectiveRootContainer.localScale = new Vector3(0.9f,0.9f,1);
					ObjectiveRootContainer.localPosition = new Vector3(xpos, -0.7f, -5.01f);
					Cloud.localPosition = new Vector3(Cloud.localPosition.x, -5.75f, Cloud.localPosition.z);
					if(joker != null) {
						joker.localPosition = new Vector3(xpos, 0, joker.localPosition.z);
						joker.localScale = new Vector3 (1f, 1f, 1f);
					}
				} else {
					ObjectiveRootContainer.localPosition = new Vector3 (xpos, 1.75f, -5.01f);
					Cloud.localPosition = new Vector3(Cloud.localPosition.x, -3, Cloud.localPosition.z);
				}
			} else if (currentOrientation == ScreenOrientation.Portrait) {
				float ypos = GetScreenHeight () / 2f - 0.7f;
				if (!bossMode) {
					ObjectiveRootContainer.localPosition = new Vector3 (0, ypos, -5.01f);
				} else {
					ObjectiveRootContainer.localPosition = new Vector3 (-2, ypos-0.3f, -4.5f);
					ObjectiveRootContainer.localScale = new Vector3(0.9f,0.9f,1f);
					// The boss figure's place and scale depend on the height-to-width ratio:
					// 1920x1080 gives 1.78, which takes the 1.65-and-above band; 1.6 takes the
					// middle band; 1.5 falls to the last branch.
					float ratio = (float)Screen.height / (float)Screen.width;
					if(joker != null) {
						if (ratio >= 1.55f && ratio < 1.6) {
							joker.localPosition = new Vector3(0, 2.6f, joker.localPosition.z);
							joker.localScale = new Vector3 (0.9f, 0.9f, 1f);
						} else if (ratio >= 1.6f && ratio < 1.65) {
							joker.localPosition = new Vector3(0, 2.45f, joker.localPosition.z);
							joker.localScale = new Vector3 (1f, 1f, 1f);
						} else if (ratio >= 1.65f) {
							joker.localPosition = new Vector3(0, 2.45f, joker.localPosition.z);
							joker.localScale = new Vector3 (1.1f, 1.1f, 1f);
						} else {
							joker.localPosition = new Vector3(0, 2.7f, joker.localPosition.z);
							joker.localScale = new Vector3 (0.8f, 0.8f, 1f);
						}
					}
				}
				Cloud.localPosition = new Vector3(Cloud.localPosition.x, ypos-4.75f, Cloud.localPosition.z);
			}
		}

		// Called by name 0.3 s later whether or not the container exists, so the power-bar
		// adjustment runs after the repositioning above.
		Invoke ("OnOrientationChangeForPowers", 0.3f);
	}

	/// <summary>
	/// Only on level "102", and only while the powers are hidden, does this re-apply the 2-unit
	/// hide offsets, with a short 0.1 s tween.
	/// </summary>
	void OnOrientationChangeForPowers () {
		if (HidePowerActivated && Constants.LevelNo == "102") {
			Transform pauseBtn = transform.FindChild ("GamePlayUI/btn-Pause");
			Transform Dragon = transform.FindChild ("GamePlayUI/BottomUI/Dragon");
			Transform PowerContainer = transform.FindChild ("GamePlayUI/BottomUI/img-PowerBack");
			iTween.MoveTo (pauseBtn.gameObject, iTween.Hash ("isLocal", true, "x", pauseBtn.transform.localPosition.x + 2f, "time", 0.1f, "easeType", iTween.EaseType.easeOutQuad));
			iTween.MoveTo (Dragon.gameObject, iTween.Hash ("isLocal", true, "y", Dragon.transform.localPosition.y - 2f, "time", 0.1f, "easeType", iTween.EaseType.easeOutQuad));
			if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Landscape) {
				iTween.MoveTo (PowerContainer.gameObject, iTween.Hash ("isLocal", true, "x", PowerContainer.transform.localPosition.x + 2f, "time", 0.1f, "easeType", iTween.EaseType.easeOutQuad));
			} else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait) {
				iTween.MoveTo (PowerContainer.gameObject, iTween.Hash ("isLocal", true, "y", PowerContainer.transform.localPosition.y - 2f, "time", 0.1f, "easeType", iTween.EaseType.easeOutQuad));
			}
		}
	}
	
	/// <summary>
	/// The orthographic size is half the visible height in world units, so Landscape width is size
	/// * 2 * (width / height). Portrait multiplies by height / width instead. Any other orientation
	/// value returns 15.
	/// </summary>
	float GetScreenWidth () {
		if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Landscape) {
			return gameProcess.boardCam.orthographicSize * 2f * ((float)Screen.width / (float)Screen.height);
		} else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait) {
			return gameProcess.boardCam.orthographicSize * 2f * ((float)Screen.height / (float)Screen.width);
		}
		return 15f;
	}
	
	/// <summary>
	/// Full visible world height: twice the orthographic size, whatever the orientation.
	/// </summary>
	float GetScreenHeight () {
		return gameProcess.boardCam.orthographicSize * 2f;
	}
	
	
	
	
}
