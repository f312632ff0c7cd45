using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UnityEngine.UI;

// This class makes sure that all the objects necessary for the game are initialized.
// It also holds all the global variables required for the game play
public class GameController : MonoBehaviour
{
	// Instance of this class. This allows the game controller to be loaded from anywhere in the game.
	public static GameController instance;
	
	// UI camera reference.
	public Camera UICamera;
	
	// Background camera reference.
	public Camera BGCamera;
	
	// Audio clip to be played on button touch.
	public AudioClip tapSound;
	
	// Sprite representing the background to be shown whenever
	// a popup is opened.
	public tk2dSprite WindowBackLay;
	
	public GameObject sideScreen;
	
	public static int LastUnlockedLevel = 1;
	public static int SpecialModeLastUnlockedLevel = 1;
	public static string Current_GameCategory = "Default";
	public static string MarketPlace = "google"; //apple
	
	private bool _isTouchAvailable = true;	// flag to check if touch is enabled.
	public float NextTouchDelay = 0.8f;		// time delay to re-enable touch.
	public float Invokedelay = 0.3f;
	
	public static int GetExtraMoves,Coins;
	public static int WrapPowerCount, SwapPowerCount , TriggerPowerCount , ScissorPowerCount, DartPowerCount , PlusPowerCount;
	
	public bool isGamePlay = false;		// flag to check if gameplay is currently being played.
	
	public bool isGamePaused = false;
	
	public bool isPowerInUse = false;
	
	/*
	 * Audio clips to be played for music and sound triggers.
	 * */
	public AudioSource BackgroundMusic,levelCompleteSound;
    //Background music to be called when special mode is loaded
	public AudioClip curruntBG,NormalBG;
    public AudioClip a_popupTransition;
	public GameObject ParticleSpawner;
	public bool isSoundEnabled = true;
	public bool isMusicEnabled = true;
	
	
	/*
	 * This stack holds the opened screens for easy back processing. In order to
	 * retrieve the last opened screen and close the current screen upon 
	 * pressing the back button.
	 * */
	public Stack<GameObject> WindowStack = new Stack< GameObject>();
	public Stack<string> ScreenStack = new Stack< string >();
	
	public bool isHelpOnScreen = true;
	
	public GoogleAnalyticsV3 googleAnalytics;
	
	public static event Action<int> OnCurrencyUpdated;
	public static event Action OnEnergyUpdated;
	
	
	// Transition time for screen changes.
	public float UIScreenTransitionTime = 0.5f;
	
	// Transition type to slide the screens.
	public iTween.EaseType UIScreenTransitionEaseType = iTween.EaseType.linear;
	
	public List<objectiveStatus> objList = new List<objectiveStatus>();
	
	public string CountryCode = string.Empty;
	public string CountryName = string.Empty;
	
	void OnCountryCodeReceived(string country)
    {			
		Constants.instance.isRegionalLanugageEnabled = false;
		Constants.instance.doChangeGirlImage = false;
    }	
	/// Here Begins the Unity Game Methods
	
	// Awake is called when this game object gets initialized.
	void Awake()
	{
		if (GameEditor.withCreator)
			Screen.orientation = ScreenOrientation.Portrait;
		
		// check if the instance equals to null.
		if (instance == null)
		{
			// make this class instance the class.
			instance = this;
			
			// Make the game controller class dont destroy on loading a level so that
			// it is active all through the game.
			DontDestroyOnLoad(this.gameObject);
			
			if(Constants.ISGOOGLEAVAILABLE)
			{
				GameServices.init();
			}
			
			if(Constants.ISFACEBOOKAVAILABLE)
			{
				PlayerPrefs.SetInt("isAppLaunch",0);
				
				// instance her just for initialization purpose.
				FacebookHelper.init();
				
			}
		} 
		
		// Destroy the object if the instance is already set.	
		else
		{
				
			// Destroy the game controller object instance since there already exists an
			// instance of it.
			Destroy (this.gameObject);
		}
		
		// initialize our iap here atleast 1 sec after other  objects have been initialzed
		Invoke("InitIapManager",1);
		
		initAudioStatus();
		
		FlurryAndroid.onStartSession (Constants.FLURRYAPPID, false, false);
	}
	
	public void changeBG(bool normal)
	{
		if(normal)
		{
			BackgroundMusic.clip = NormalBG;	
		}
		else
		{
			BackgroundMusic.clip = curruntBG;
		}
		
		if(isMusicEnabled)
		{
			BackgroundMusic.Play();
		}
		else
		{
			BackgroundMusic.Stop();
		}
	}
	
	void InitIapManager()
	{
		
		IAPManager.initIAP();
		
	}
	
	// Use this for initialization
	void Start () 
	{
		Invoke("InitAnalytics",0.5f);
		
		// open the main screen.
		SpawnUIScreen("MainScreen");
		PushScreen("MainScreen");
	}
	
	void InitAnalytics()
	{
		googleAnalytics.StartSession();
	}
	
	public bool isTouchAvailable()
	{
		return _isTouchAvailable;
	}
	
	public void DisableTouch()
	{
		StopCoroutine("EnableTouchAfterDelay");
		_isTouchAvailable = false;
		
		OrientationDetector.instance.LockOrientation(false); 
	}
	
	public void DisableTouchForDelay(float delay = 0.6f)
	{
		StopCoroutine("EnableTouchAfterDelay");
		_isTouchAvailable = false;
		
		StartCoroutine("EnableTouchAfterDelay", delay);
		
		OrientationDetector.instance.LockOrientation(false); 
	}
	
	public void CallCommnetFunc(string Comment,int PurchaseStatus)
	{
  		StartCoroutine(SendComment(Comment,PurchaseStatus));
	}
	
	IEnumerator SendComment(string Comment,int PurchaseStatus)
	{
		string ServerUrl = string.Empty;
		string DeviceModel = SystemInfo.deviceModel;
		string OperatingSystem = SystemInfo.operatingSystem;
		int purchaseStatus = PurchaseStatus <= 0 ? 0 : 1;
		string AppVersion = Constants.AppVersion;

		WWWForm form = new WWWForm();
		
		form.AddField("AppVersion" , AppVersion);
		form.AddField("OS" , OperatingSystem);
		form.AddField("Model" , DeviceModel);
		form.AddField("isPaying" , purchaseStatus.ToString());
		form.AddField("Comment" , Comment);
		
		
		ServerUrl = "http://games.example/serverdata/balloonparadise/usercomments.php";

		WWW	www = new WWW(ServerUrl , form);
		
		yield return www;

		if (www.error == null)
		{
		
		}
	}
	
	
	public void GoogleAnalyticsLogScreens(string screenName)
	{
		if(!Debug.isDebugBuild)
		{
			googleAnalytics.LogScreen(screenName);
			googleAnalytics.DispatchHits();
		}
	}
	
	public bool isLanguageSupported()
	{
		return true;
	}
	
	/**
	 * This method re-enables user inputs to the buttons after the provided delay
	 * */
	IEnumerator EnableTouchAfterDelay(float delay)
	{
		float pauseTime = Time.realtimeSinceStartup + delay;
		
		while ( Time.realtimeSinceStartup < pauseTime)
			yield return 0;
		
		_isTouchAvailable = true;
		
		OrientationDetector.instance.UnlockOrientation(false); 
		
	}
	
	public void EnableTouch()
	{
		_isTouchAvailable = true;
		OrientationDetector.instance.UnlockOrientation(false);
	}
	
	/**
	 * This method checks for user inputs for backpress on android devices. If the key
	 * press is for back, then this method calls the OnBackButtonPressed() method to process
	 * the back respone in game.
	 * */
	void Update () 
	{
		if (Input.GetKeyDown (KeyCode.Escape) && isTouchAvailable()) 
		{
			OnBackButtonPressed();
		}
	}
	
	void OnApplicationPause(bool isPause)
	{
		if(isPause  == false)
		{
			if(isTouchAvailable() && isGamePlay && WindowStack.Count == 0)
			{
				OnBackFromGamePlay();
			}
			else if(PeekScreen() == "MainScreen" || PeekScreen() == "EpisodeScreen")
			{
				if(WindowStack.Count == 0)
				{
					if(	FacebookHelper.instance.isUserLoggedIn() && FacebookHelper.instance.lstInviteFriendData.Count > 0)
					{
						GameObject FBInvite = instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBInviteFriends");
						FBInvite.GetComponent<s_FBInviteFriends>().LoadInviteFriendsData(false);
						instance.PushWindow(FBInvite);
					}
				}
			}
		}
		
	}
	/**
	 * This function processes the back processing for various screens by calling its
	 * associated private methods.
	 * */
	public void OnBackButtonPressed(bool ignoreTouchAvailable = false)
	{
		if(isTouchAvailable() || ignoreTouchAvailable){
			// Check if there are any open windows. If yes proces accordingly 
			// by supplying the back button press.
			GameObject CurrentWindow = PeekWindow();
		
			if(CurrentWindow != null)
			{
				DisableTouchForDelay(0.6f);
				if(CurrentWindow.name == "HelpAll" && CurrentWindow.transform.parent.GetComponent<HelpAll>())
				{
					Destroy(CurrentWindow.transform.parent.GetComponent<HelpAll>());
				}	
				
				if(CurrentWindow.name.Equals("p_RetentionReward")){
                    CurrentWindow.GetComponent<s_RetentionReward>().OnRemoveCalled();
                }
                else if(CurrentWindow.name.Equals("p_ExtraMoves")){
                    CurrentWindow.GetComponent<s_ExtraMoves>().OnRemoveCalled();
                }
                else if(CurrentWindow.name.Equals("p_feedbackPopup")) {
                    CurrentWindow.GetComponent<s_feedbackpopup>().OnRemoveCalled();
                }
               else if(CurrentWindow.name != ("p_GameUpdate"))
				{
                    GameObject LastActiveWindow = PopWindow();
				    WindowTransition winTrans = LastActiveWindow.GetComponent<WindowTransition>();
				
				    if(winTrans != null)
				    {
					    winTrans.RemoveThisWindow();
				    }
				    else
				    {
					    Destroy(LastActiveWindow);
				   }
                } 
			}
			
			/*
			 * When there are no windows open, process the screens by calling the 
			 * OnBack**Screen() methods.
			 * */
			else
			{
				string currentScreenName = PeekScreen();
			
			
				// process main screen
				if(currentScreenName == "MainScreen")
				{
					DisableTouchForDelay(0.6f);
					OnBackFromMainScreen();
				}
			
				// process gameplay screen
				else if(isGamePlay)
				{
					OnBackFromGamePlay();
				}
			
				// process all other screens other than the above two conditions.
				else
				{
					DisableTouchForDelay(0.6f);
					OnBackFromOtherScreen(currentScreenName);
				}
			}
		}
	}
	
	/**
	 * This function gets called whenever the gameplay is running and the user presses back button. 
	 * The provides us flags necessary to set whether the level object is friendly to quit instantly. Or 
	 * we can prompt the user if he would really like to quit the level.
	 * */
	void OnBackFromGamePlay()
	{
		// we only take input if the gameplay is active and the help is not on the screen
		if(isGamePlay && !isHelpOnScreen && !isPowerInUse && !GamePlay.instance.askedOnce && !GamePlay.instance.onFireOn){
			
			// check if the game play is already paused, if yes, resume it, else pause it.
			if(!GameObject.Find("p_QuitConfirm"))
			{
				if(isGamePaused)
				{		
					DisableTouchForDelay(0.6f);
					ResumeGamePlay();
				}
				else
				{
					GamePlay.instance.CallPauseGame(null);
				
				}
			}
		}	
	}
	
	/**
	 * This function gets called whenever the user is on the playscreen and presses the back button.
	 * This function asks the user to confirm on quitting the game.
	 * */
	void OnBackFromMainScreen()
	{
		instance.DisableTouchForDelay(0.6f);
		
		if(OrientationDetector.DoAllowLandscapeOrientation)
		{
			// Spawn the quit game prompt and push it onto the window stack.
			GameObject QuitGamePrompt  = SpawnPrefabFromResources("Prefabs/Popups/p_QuitGame");
            PushWindow(QuitGamePrompt);
			
		}
	}
	
	/**
	 * This function gets called whenever a screen other than the main and the gameplay screen
	 * is open and the user presses the back button.
	 * */
	void OnBackFromOtherScreen(string currentScreenName)
	{
		int currentEpisode = Mathf.CeilToInt(float.Parse(Constants.LevelNo)/15);
		
		// if the current screen is level complete or level failed, then load it up to the episode
		// screen refreshing the values on win or fail.
		
		if(currentScreenName == "LevelComplete" || currentScreenName == "LevelFailed")
		{
			// pop out the current screen. In this case, the current screen would not be pushed onto 
			// the stack, so it would be the GamePlay screen.
			PopScreeen();
			
			// pop out the gameplay screen as well.
			PopScreeen();
			
			// peek into the previous screen name.
			string nextScreenName = PeekScreen();
			
			// get the current game object holding level complete or levle failed.
			GameObject currentScreen = GameObject.Find(currentScreenName);
			
			// Spawn the next screen.
			GameObject nextScreen = instance.SpawnUIScreen(nextScreenName);
		
			nextScreen.GetComponent<s_episodeScreen>().Current_Episodno = currentEpisode;
			nextScreen.GetComponent<FB_LevelSelect>().Current_Episodeno = currentEpisode;
			StartCoroutine(LoadEpisodeScreenFromLevelCompleteFail(nextScreen,currentScreen));
		}
		
		else if(currentScreenName == "EpisodeScreen" && s_episodeScreen.IsSpecialMode)
		{
			GameObject currentScreen = GameObject.Find(currentScreenName);
			
			currentScreen.GetComponent<s_episodeScreen>().onSpecialModeExit() ;
		}	
		
		else
		{
			// pop out the current screen.
			PopScreeen();
			
			// peek into the previous screen name.
			string nextScreenName = PeekScreen();
			
			// get the current game object holding current scree.
			GameObject currentScreen = GameObject.Find(currentScreenName);
			
			// Spawn the next screen.
			GameObject nextScreen = instance.SpawnUIScreen(nextScreenName);
		
			
			if(currentScreenName == "EpisodeScreen")
			{
				StartCoroutine(LoadMainScreenFromEpisodeScreen(nextScreen,currentScreen));
			}
			
			
			if(currentScreenName == "GamePlay")
			{
				nextScreen.GetComponent<s_episodeScreen>().Current_Episodno = currentEpisode;
				nextScreen.GetComponent<FB_LevelSelect>().Current_Episodeno = currentEpisode;
				StartCoroutine(LoadEpisodeScreenFromGamePlay(nextScreen,currentScreen));
			}
			
		}	
	}
	
	/**
	 * This functions pauses the gameplay.
	 * */
	void PauseGamePlay()
	{
		isGamePaused = true;
		
		GameObject PausePopup = SpawnPrefabFromResources("Prefabs/Popups/p_Pause");
		PushWindow(PausePopup);
	}
	
	/**
	 * This functions resumes the gameplay.
	 * */
	void ResumeGamePlay()
	{
		isGamePaused = false;
	}
	
	/*
	 * This method takes care of processing the back action in game when a close button is pressed 
	 * on any screen.
	 * */
	public void OnCloseButtonPressed(bool ignoreTouchAvailability = false)
	{
		OnBackButtonPressed(ignoreTouchAvailability);	
	}
	
	/*
	 * This method plays the default tap sound once.
	 * */
	public void PlayBtnSound()
	{
		if(isSoundEnabled)
		{
			GetComponent<AudioSource>().PlayOneShot(tapSound);	
		}
	}
	
	/*
	 * This method applies a punch effect on the provided button and plays the default audio
	 * clip while pressed.
	 * */
	public void AddButtonTouchEffect(GameObject button , bool doPlayTouchSound = true)
	{
		// play the audio clip
		if(isSoundEnabled && doPlayTouchSound)
		{
			GetComponent<AudioSource>().PlayOneShot(tapSound);	
		}
		
		if(button.GetComponent<iTween>() == null)
		{
			// Apply a punch transition effect on the button.
			iTween.PunchScale(button, iTween.Hash("x", -0.5f, "y", 0.5f, "time", 1f, "easeType", "linear", "ignoretimescale", true));
		}
	}
	
	
	/*
	 * This method applies a punch effect on the provided button and plays the provided audio
	 * clip while pressed.
	 * */
	public void AddButtonTouchEffect(GameObject button, AudioClip touchClip , bool doPlayTouchSound = true)
	{
		// play the audio clip
		if(isSoundEnabled && doPlayTouchSound)
		{
			GetComponent<AudioSource>().PlayOneShot(touchClip);	
		}
		
		if(button.GetComponent<iTween>() == null)
		{
			// Apply a punch transition effect on the button.
			iTween.PunchScale(button, iTween.Hash("x", -0.5f, "y", 0.5f, "time", 1f, "easeType", "linear", "ignoretimescale", true));
		}
	}
	
	/*
	 * This method applies a punch effect on the provided button and plays the default audio
	 * clip while pressed.
	 * */
	public void AddButtonTouchEffect(Transform button ,bool doPlayTouchSound = true)
	{
		AddButtonTouchEffect(button.gameObject,doPlayTouchSound);
	}
	
	/*
	 * This method applies a punch effect on the provided button and plays the provided audio
	 * clip while pressed.
	 * */
	public void AddButtonTouchEffect(Transform button, AudioClip touchClip ,bool doPlayTouchSound = true)
	{
		AddButtonTouchEffect(button.gameObject, touchClip ,doPlayTouchSound);
	}
	
	
	
	/*
	 * This method gets called when a window is closed.
	 * */
	public GameObject PopWindow()
	{
		// check if any windows are available in the stack.
		if(WindowStack.Count != 0)
		{	
			// retrieve the last pushed window on the window stack and return the
			// window game object.
			GameObject windowObject = WindowStack.Pop();		
			
			Invoke("EnableScrolling", 0.20f);
			
			return windowObject;
		}
		
		return null;
	}
	
	void EnableScrolling()
	{
		string currentScreen = PeekScreen();
		if(currentScreen != null)
		{
			if(currentScreen == "EpisodeScreen")
			{
				if(PeekWindow() == null)
				{
					if(GameObject.Find("EpisodeScreen") != null)
					{
						GameObject.Find("EpisodeScreen").transform.FindChild("EpisodeContainer").GetComponent<ScrollRect>().enabled = true;
					}	
				}
				else
				{
					Debug.LogError(PeekWindow() + "  PeekWindow().name");
				}
			}
		}
	}

	/*
	 * This method peeks at the last pushed window on the stack and returns the 
	 * window game object.
	 * */
	public GameObject PeekWindow()
	{
		if(WindowStack.Count != 0)
		{	
			GameObject windowObject = WindowStack.Peek();	
			return windowObject;
		}
		return null;
	}
	
	/*
	 * This method pushes the provided game object to the window stack.
	 * */
	public void PushWindow(GameObject PushObject)
	{
		string currentScreen = PeekScreen();
		if(currentScreen != null)
		{
			if(currentScreen == "EpisodeScreen")
			{
				if(GameObject.Find("EpisodeScreen") != null)
				{
					GameObject.Find("EpisodeScreen").transform.FindChild("EpisodeContainer").GetComponent<ScrollRect>().enabled = false;
				}	
			}
		}
		
		//Push the game object onto the stack if it does not exist there.
		if(!WindowStack.Contains(PushObject))
		{
			WindowStack.Push(PushObject);
		}
	}
	
	/*
	 * This method pops the current screen for further screen processing.
	 * */
	public string PopScreeen()
	{
		// check if any screens are available in the stack.
		if(ScreenStack.Count != 0)
		{	
			// retrieve the last pushed screen name on the screen stack and return it.
			string screenObject = ScreenStack.Pop();
			return screenObject;
		}
		return null;
	}
	
	/*
	 * This method peeks at the last pushed screen on the stack and returns the 
	 * screen name.
	 * */
	public string PeekScreen()
	{
		if(ScreenStack.Count != 0)
		{	
			string screenObject = ScreenStack.Peek();	
			return screenObject;
		}
		return null;
	}
	
	/*
	 * This method pushes the provided screen to the stack.
	 * */
	public void PushScreen(string PushObject)
	{
		//Push the screen name onto the stack if it does not exist there.
		if(!ScreenStack.Contains(PushObject))
		{
			ScreenStack.Push(PushObject);
		}
		
		UnloadData(1f);
	}
	
	/*
	 * This method spawns the provided prefab path in the world.
	 * */
	public GameObject SpawnPrefabFromResources(string path , bool SpawnIfDuplicate = false)
	{	
		GameObject thisPrefab = null;
		bool doSpawn = false;
		// Check wht the user would want to spawn this prefab again if it is already there
		// on the screen.
		if(!SpawnIfDuplicate)
		{
			string[] Array = path.Split('/');
			
			// If we find another instance of the prefab then returns a null game object.
			if(!GameObject.Find("" + Array[Array.Length - 1]))
			{
				doSpawn = true;
			}						
		}
		else
		{
			doSpawn = true;
		}
		
		// Spawn prefab from the path with the resource serializable.
		if(doSpawn)
		{
			thisPrefab = (GameObject) (Instantiate(Resources.Load(path)));					
			thisPrefab.name = thisPrefab.name.Replace("(Clone)", string.Empty);
		}
		
		return thisPrefab;
	}
	
	IEnumerator ActivePrefab(GameObject thisPrefab)
	{
		if(thisPrefab.transform.FindChild("PopupBox") && thisPrefab.transform.GetComponent<WindowTransition>() && thisPrefab.transform.GetComponent<WindowTransition>().doAddInitTransition && thisPrefab.transform.FindChild("PopupBox").GetComponent<Animator>())
		{
			thisPrefab.transform.FindChild("PopupBox").localScale = Vector3.zero;
		}
		
		yield return new WaitForSeconds(0.1f);
		
		thisPrefab.gameObject.SetActive(true);
	}
	
	public GameObject SpawnUIScreen(string UIScreenName, bool SpawnIfDuplicate = false)
	{
		bool doSpawn = false;
		
		if(!SpawnIfDuplicate)
		{
			doSpawn = true;
		}
		else
		{
			doSpawn = true;
		}
		
		// Spawn prefab from the path with the resource serializable.
		if(doSpawn)
		{
			if(UIScreenName.Equals("GamePlay"))
				return SpawnPrefabFromResources("Prefabs/Screens/" + UIScreenName);
			
			return UISpawner.UIPool.Spawn(UIScreenName).gameObject;
		}
		
		return null;
	}
	
	public void DespawnUIScreen(Transform UIScreen)
	{
		if(UIScreen.name.Equals("GamePlay"))
			Destroy(UIScreen.gameObject);
		else
		UISpawner.UIPool.Despawn(UIScreen);
	}
	
	void OnTransitionComplete(GameObject thisObject)
	{
		Destroy(thisObject);
	}
	
	void ActivateWindowBackLay()
	{
		// stop any current tween being played on the window background lay.
		iTween.Stop(WindowBackLay.gameObject);
		
		// activate window background lay.
		WindowBackLay.gameObject.SetActive(true);
		
		// set the original color with 0 opacity.
		WindowBackLay.color = new Color(1, 1, 1, 0);
			
		// start a tween for a transition effect.
		iTween.ValueTo(WindowBackLay.gameObject, iTween.Hash("from", 0f, "to", 0.8f,
				"speed", 2f, "easetype", "linear", "onupdate",
				"OnWindowBackOpacityUpdate", "onupdatetarget", gameObject, "ignoretimescale", true));
	}
	
	void DeactivateWindowBackLay()
	{
		// stop any current tween being played on the window background lay.
		iTween.Stop(WindowBackLay.gameObject);
		
		// set the original color with 0.8 opacity.
		WindowBackLay.color = new Color(1, 1, 1, 0.8f);
			
		// start a tween for a transition effect.
		iTween.ValueTo(WindowBackLay.gameObject, iTween.Hash("from", 0.8f, "to", 0f,
				"speed", 2f, "easetype", "linear", "onupdate",
				"OnWindowBackOpacityUpdate", "oncomplete", "OnWindowBackLayInvisible", "onupdatetarget", gameObject, 
				"oncompletetarget",gameObject, "ignoretimescale", true));
	}
	
	// This method updates the window background lay opacity as it transitions.
	void OnWindowBackOpacityUpdate(float opacity)
	{
		// set the new opacity.
		WindowBackLay.color = new Color(1, 1, 1, opacity);
	}
	
	// this method disables the window background lay when the background window is invisivle.
	void OnWindowBackLayInvisible()
	{
		WindowBackLay.gameObject.SetActive(false);
	}
	
	/*
	 * This methods synchronizes in game energy.
	 * */
	public void UpdateEnergy()
	{
		if(s_Energy.Energy >= s_Energy.Full_Energy)
		{
			s_Energy.Energy = s_Energy.Full_Energy;	
			
		}
		
		WebCallBack.instance.Set_StoreData("Energy",s_Energy.Energy.ToString());

	if(OnEnergyUpdated != null)
		OnEnergyUpdated();
		
	}
	
	
	IEnumerator callEnergyRefilledPopUp()
	{
		yield return new WaitForSeconds(0.15f);
		PushWindow(SpawnPrefabFromResources("Prefabs/Popups/p_LifeRefilled"));
		
	}
	
	/*
	 * This method stores the game currency and notifies the listeners about the update.
	 * */
	public void UpdateGameCurrencyFromConstans(int coin_val = 0)
	{
		GameDataManager.instance.setGameDataField("Coin",Coins.ToString());
		
	if(OnCurrencyUpdated != null)
		OnCurrencyUpdated(coin_val);
	}
	
	
	public void EnableEpisodeUnlockAnimation()
	{
		GameObject thismainscreen = GameObject.Find("MainScreen");
		
		if(thismainscreen != null)
		{
		
		}
		
		
	}
	
	/*
	 * This method initializes the saved extra moves count.
	 * */
	public void initAudioStatus()
	{
		GetExtraMoves = PlayerPrefs.GetInt("GetExtraMoves",0) ;
	}
	
	
	/*
	 * This method controls the toggling of the sound status with its visual
	 * representation from the play screen.
	 * */
	public void SwitchSoundStatus()
	{
		if(isSoundEnabled)
		{
			isSoundEnabled = false;
 			
			if(!isMusicEnabled)
			{
				AudioChecker.instance.releaseSoundFocus();
			}
		}
		else
		{
			bool isToggleAvailable = AudioChecker.instance.CheckForAudioAvailableTrancient();
			isSoundEnabled = isToggleAvailable;
		}
		
		if(AudioChecker.instance != null)
		{
			AudioChecker.instance.soundStatusChange();
		}
		
		PlayerPrefs.SetInt("isSoundEnabled",isSoundEnabled == true ? 0 : 1);
		WebCallBack.instance.Set_StoreData("isSoundEnabled",PlayerPrefs.GetInt("isSoundEnabled").ToString());
		
	}
	
	/*
	 * This method controls the toggling of the music status with its visual
	 * representation from the play screen.
	 * */
	public void SwitchMusicStatus()
	{
		if(isMusicEnabled)
		{
			isMusicEnabled = false;
			
			if(!isSoundEnabled)
			{
				AudioChecker.instance.releaseSoundFocus();
			}
		}
		else
		{
			bool isToggleAvailable = AudioChecker.instance.checkForPermanentMusicStatus();
			isMusicEnabled = isToggleAvailable;
		}
		
		PlayerPrefs.SetInt("isMusicEnabled",isMusicEnabled == true ? 0 : 1);
		
		WebCallBack.instance.Set_StoreData("isMusicEnabled",PlayerPrefs.GetInt("isMusicEnabled").ToString());
		
		// start / stop music player accordingly.
		if(isMusicEnabled)
		{
			BackgroundMusic.Play();
		}
		else
		{
			BackgroundMusic.Stop();
		}
	}
	
	public void QuitGame()
	{
		DisableTouch();
		Invoke("QuitGameAfterDelay",0.7f);
	}
	
	void QuitGameAfterDelay()
	{
		Application.Quit();
	}
	
	IEnumerator restartGamePlay()
	{
		DespawnUIScreen(GameObject.Find("GamePlay").transform);
		
		yield return new WaitForEndOfFrame();
		
		if(GameObject.Find("GamePlay") == null)
		{
			SpawnUIScreen("GamePlay");
		}
		
		PushScreen("GamePlay");
	}
	
	public void OpenApplicationReviewPage()
	{
		GameDataManager.instance.setGameDataField("RateUsDone", "1");
		Application.OpenURL(Constants.REVIEWURL);
	}
	
	public void OpenMoreApplicationsPage()
	{
		Application.OpenURL(Constants.MOREAPPSURL);
	}
	
	IEnumerator LoadMainScreenFromEpisodeScreen(GameObject mainScreen, GameObject episodeScreen)
	{
		float pauseTime = Time.realtimeSinceStartup + 0.1f;
		
		while ( Time.realtimeSinceStartup < pauseTime)
			yield return 0;
		
		instance.DespawnUIScreen(episodeScreen.transform);		
	}
	
	
	IEnumerator LoadEpisodeScreenFromGamePlay(GameObject episodeScreen, GameObject gamePlayScreen)
	{
		float pauseTime = Time.realtimeSinceStartup + 0.1f;
		
		while ( Time.realtimeSinceStartup < pauseTime)
			yield return 0;
		
		if(gamePlayScreen)
			instance.DespawnUIScreen(gamePlayScreen.transform);
	}
	
	IEnumerator LoadEpisodeScreenFromLevelCompleteFail(GameObject episodeScreen, GameObject levelComplete)
	{
		float pauseTime = Time.realtimeSinceStartup + 0.1f;
		
		while ( Time.realtimeSinceStartup < pauseTime)
			yield return 0;
		
		instance.DespawnUIScreen(levelComplete.transform);		
	}
	
	/*
	 * This methods unloads any unused assets.
	 * */
	public void UnloadData(float delay)
	{
		Invoke("UnloadUnusedData",delay);
	}
	void UnloadUnusedData(){
		Resources.UnloadUnusedAssets();
	}
	
	/*
	 * This methods checks for the available internet availability at the time
	 * of the function call.
	 * */
	public bool isInternetAvailable()
    {
		return (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) 
			|| (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) 
				? true : false;
	}
	
	/*
	 * This method displays the provided title and message in the app. 
	 * */
	public void ShowMessage(string title, string message, bool doRemoveBackLay = false)
	{
		GameObject CommonPopup = SpawnPrefabFromResources("Prefabs/Popups/p_CommonPopup");
		
		if(CommonPopup != null)
		{	
			CommonPopup.transform.FindChild(@"PopupBox/txt-Title").GetComponent<LocaleText>().SetLocaleTextID(title);
			CommonPopup.transform.FindChild("PopupBox/txt-main-msg").GetComponent<LocaleText>().SetLocaleTextID(message);
			
			instance.PushWindow(CommonPopup);
			
			if(doRemoveBackLay && CommonPopup.GetComponent<WindowTransition>())
			{
				CommonPopup.GetComponent<WindowTransition>().doRemoveBackLayOnDestroy = doRemoveBackLay;
			}
		
			CommonPopup = null;	
		}		
	}
	
	/*
	 * This method displays the in-app purchase success popup with the added value. 
	 * */
	public void ShowInappMessage(string inappType,int AddedValue = 0, bool doRemoveBackLay = false)
	{
		GameObject CommonPopup = SpawnPrefabFromResources("Prefabs/Popups/p_inappSuccess");
		
		if(CommonPopup != null)
		{	
			
			instance.PushWindow(CommonPopup);
			CommonPopup.GetComponent<InappSuccess>().CoinToAdd= AddedValue;
			
			if(doRemoveBackLay && CommonPopup.GetComponent<WindowTransition>())
			{
				CommonPopup.GetComponent<WindowTransition>().doRemoveBackLayOnDestroy = doRemoveBackLay;
			}
		CommonPopup.GetComponent<InappSuccess>().InappType = inappType;
			CommonPopup = null;	
		}		
	}
	
	/*
	 * This method displays the facebook connection failed popup. 
	 * */
	public void ShowMessage(bool doRemoveBackLay = false)
	{
		GameObject CommonPopup = SpawnPrefabFromResources("Prefabs/Popups/p_FBConnectFailed");
		
		if(CommonPopup != null)
		{	
			
			instance.PushWindow(CommonPopup);
			
			if(doRemoveBackLay && CommonPopup.GetComponent<WindowTransition>())
			{
				CommonPopup.GetComponent<WindowTransition>().doRemoveBackLayOnDestroy = doRemoveBackLay;
			}
		
			CommonPopup = null;	
		}		
	}
	
	 public void FacebookLogEvents(string eventname ,float valueToSum, string keyparam, string valueparam)
	{
		
	}
	
	public void LogFlurryEvent(string eventName , string keyparam, string valueparam)
	{
		Dictionary<string,string> dicPreventReturningObjects = new Dictionary<string,string>();
		
		dicPreventReturningObjects.Add(keyparam, valueparam);
		FlurryAndroid.logEvent (eventName, dicPreventReturningObjects);
		
	}

	#region External APIS calling
	
	public void DeductEnergy()
	{
		if(s_Energy.Energy >= s_Energy.Full_Energy)
		{
			s_Energy.instance.StartTimer();
		}
         if (CheckForInfiniteEnergy() == false) 
         {
            s_Energy.Energy -= s_Energy.EnergyDecuctionSlot;
         }
		if(s_Energy.Energy <= 0)
		{
			s_Energy.Energy = 0;
		}
        if(OnEnergyUpdated != null)
             OnEnergyUpdated();
	}
	
	
	public void EnergyPlus(int energy = 1)
	{
		s_Energy.Energy += energy;
		
		if(s_Energy.Energy >= s_Energy.Full_Energy)
		{
			s_Energy.Energy = s_Energy.Full_Energy;
		}

        if(OnEnergyUpdated != null)
		 OnEnergyUpdated();
	}
	
	
	public void SetInfiniteEnergyTime()//Start Timer
	{
		if(PlayerPrefs.GetString("InfiniteEnergyStarted","not_started") == "not_started")
		{
			PlayerPrefs.SetString("InfiniteEnergyStarted","started");
			WebCallBack.instance.Set_StoreData("InfiniteEnergyStarted",PlayerPrefs.GetString("InfiniteEnergyStarted"));
			
			PlayerPrefs.SetString("InfiniteEnergyStartTime", s_Energy.instance.GetCurrentTimeStamp().ToString());
			WebCallBack.instance.Set_StoreData("InfiniteEnergyStartTime",PlayerPrefs.GetString("InfiniteEnergyStartTime"));
		}
	}
	
	public bool CheckForInfiniteEnergy()
	{
		int currentLocalTimeStamp = s_Energy.instance.GetCurrentTimeStamp();
		if(PlayerPrefs.GetString("InfiniteEnergyStarted","not_started") == "started")
		{
			if(PlayerPrefs.GetString("InfiniteEnergyStartTime",string.Empty) != string.Empty)
			{
				int InfiniteEnergyStartTime = -1;
				int.TryParse(PlayerPrefs.GetString("InfiniteEnergyStartTime",string.Empty), out InfiniteEnergyStartTime);
				if(InfiniteEnergyStartTime == -1 || currentLocalTimeStamp < InfiniteEnergyStartTime)
				{
					PlayerPrefs.SetString("InfiniteEnergyStarted","ended");
					PlayerPrefs.SetString("InfiniteEnergyStartTime",string.Empty);
					PlayerPrefs.SetString("InfiniteEnergyEndTime",string.Empty);
					
					WebCallBack.instance.Set_StoreData("InfiniteEnergyStarted",PlayerPrefs.GetString("InfiniteEnergyStarted"));
					WebCallBack.instance.Set_StoreData("InfiniteEnergyStartTime",PlayerPrefs.GetString("InfiniteEnergyStartTime"));
					WebCallBack.instance.Set_StoreData("InfiniteEnergyEndTime",PlayerPrefs.GetString("InfiniteEnergyEndTime"));
					
					return false;
				}
				
				int InfiniteEnergyStartTime1 = int.Parse( PlayerPrefs.GetString("InfiniteEnergyStartTime",string.Empty));

				int InfiniteEnergyEndTime = -1;
				int.TryParse(PlayerPrefs.GetString("InfiniteEnergyEndTime",string.Empty), out InfiniteEnergyEndTime);
				int remainingTime = InfiniteEnergyEndTime - currentLocalTimeStamp;
				if( remainingTime < 0)
				{
					PlayerPrefs.SetString("InfiniteEnergyStarted","ended");
					PlayerPrefs.SetString("InfiniteEnergyStartTime",string.Empty);
					PlayerPrefs.SetString("InfiniteEnergyEndTime",string.Empty);
					
					WebCallBack.instance.Set_StoreData("InfiniteEnergyStarted",PlayerPrefs.GetString("InfiniteEnergyStarted"));
					WebCallBack.instance.Set_StoreData("InfiniteEnergyStartTime",PlayerPrefs.GetString("InfiniteEnergyStartTime"));
					WebCallBack.instance.Set_StoreData("InfiniteEnergyEndTime",PlayerPrefs.GetString("InfiniteEnergyEndTime"));
					
				}
				
				if(InfiniteEnergyEndTime == -1)
				{
					return false;
				}
				if(currentLocalTimeStamp < InfiniteEnergyEndTime)
				{
					return true;
				}
				else{
					return false;
				}
			}
			else
			{
				PlayerPrefs.SetString("InfiniteEnergyStartTime",s_Energy.instance.GetCurrentTimeStamp().ToString());
				WebCallBack.instance.Set_StoreData("InfiniteEnergyStartTime",PlayerPrefs.GetString("InfiniteEnergyStartTime"));
				return true;
			}
			
		}
		else
		{
			return false;
		}
	}
	
	public int GetInfinteEnergyEndTime()
	{
		if(PlayerPrefs.GetString("InfiniteEnergyStarted","not_started") == "started" && PlayerPrefs.GetString("InfiniteEnergyStartTime",string.Empty) != string.Empty)
		{
			int currentLocalTimeStamp = s_Energy.instance.GetCurrentTimeStamp();
			int InfiniteEnergyEndTime = -1;
			int.TryParse(PlayerPrefs.GetString("InfiniteEnergyEndTime",string.Empty), out InfiniteEnergyEndTime);
			int remainingTime = InfiniteEnergyEndTime - currentLocalTimeStamp;
			
			if(remainingTime < 0)
			{
				PlayerPrefs.SetString("InfiniteEnergyStarted","ended");
				PlayerPrefs.SetString("InfiniteEnergyStartTime",string.Empty);
				PlayerPrefs.SetString("InfiniteEnergyEndTime",string.Empty);
			
				WebCallBack.instance.Set_StoreData("InfiniteEnergyStarted",PlayerPrefs.GetString("InfiniteEnergyStarted"));
				WebCallBack.instance.Set_StoreData("InfiniteEnergyStartTime",PlayerPrefs.GetString("InfiniteEnergyStartTime"));
				WebCallBack.instance.Set_StoreData("InfiniteEnergyEndTime",PlayerPrefs.GetString("InfiniteEnergyEndTime"));
			}
			return remainingTime;
		}
		
		return 0;
	}
	
	public void CheckForMegaBonus()
	{
		int currentTime = s_Energy.instance.GetCurrentTimeStamp();
		if(PeekWindow() == null)
		{
			int retentionTimeStamp1;
			if(!int.TryParse(PlayerPrefs.GetString("retentionLaunchTimeStamp1",string.Empty), out retentionTimeStamp1))
				retentionTimeStamp1 = -1;
			int retentionTimeStamp2;
			if(!int.TryParse(PlayerPrefs.GetString("retentionLaunchTimeStamp2",string.Empty), out retentionTimeStamp2))
				retentionTimeStamp2 = -1;
			int retentionTimeStamp3;
			if(!int.TryParse(PlayerPrefs.GetString("retentionLaunchTimeStamp3",string.Empty), out retentionTimeStamp3))
				retentionTimeStamp3 = -1;
			
			
			// if all three retentions are available
			if(retentionTimeStamp3 != -1 && currentTime > retentionTimeStamp3 && PlayerPrefs.GetInt("isDoneRetention3",0) == 0)
			{
				// if retention 1 is not done yet, set it to done
				if(PlayerPrefs.GetInt("isDoneStatus1",0) == 0)
				{
					PlayerPrefs.SetInt("isDoneStatus1", 2);
					WebCallBack.instance.Set_StoreData("isDoneStatus1",PlayerPrefs.GetInt("isDoneStatus1").ToString());
				}
				
				// if retention 2 is not done yet, set it to done
				if(PlayerPrefs.GetInt("isDoneStatus2",0) == 0)
				{
					PlayerPrefs.SetInt("isDoneStatus2", 2);
					WebCallBack.instance.Set_StoreData("isDoneStatus2",PlayerPrefs.GetInt("isDoneStatus2").ToString());
				}
				
				// make retention 1, retention 2 , retention 3 done
				PlayerPrefs.SetInt("isDoneRetention1", 1);
				PlayerPrefs.SetInt("isDoneRetention2", 1);
				PlayerPrefs.SetInt("isDoneRetention3", 1);
			
				WebCallBack.instance.Set_StoreData("isDoneRetention1",PlayerPrefs.GetInt("isDoneRetention1").ToString());
				WebCallBack.instance.Set_StoreData("isDoneRetention2",PlayerPrefs.GetInt("isDoneRetention2").ToString());
				WebCallBack.instance.Set_StoreData("isDoneRetention3",PlayerPrefs.GetInt("isDoneRetention3").ToString());
			
				// spawn retention popup
				GameObject RetentionPopup = SpawnPrefabFromResources("Prefabs/Popups/p_RetentionReward");
			
				// spawn retention flag 3
				RetentionPopup.GetComponent<s_RetentionReward>().retentionFlag = 3;
				PushWindow(RetentionPopup);
				
				LogFlurryEvent("Players_Come_Back_From_Notification","1_Players_Come_Back_From_Notification","Mega_Reward_Of_7_15_30_Day" );
				LogFlurryEvent("Players_Come_Back_From_Notification","2_Player_Coming_On_7_15_30_Day_From_Notification","30th_Day_Free_Life_For_2_Hours_And_Free_Power_From_Surprise_block" );
				
			}
			
			// if retention 2 and retention 1 is available
			else if(retentionTimeStamp2 != -1 && currentTime > retentionTimeStamp2 && PlayerPrefs.GetInt("isDoneRetention2",0) == 0)
			{
				// if retention 1 is not done yet, set retention done
				if(PlayerPrefs.GetInt("isDoneStatus1",0) == 0)
				{
					PlayerPrefs.SetInt("isDoneStatus1", 2);
					WebCallBack.instance.Set_StoreData("isDoneStatus1",PlayerPrefs.GetInt("isDoneStatus1").ToString());
				}
				
				// make retention 1 and retention 2 done
				PlayerPrefs.SetInt("isDoneRetention1", 1);
				WebCallBack.instance.Set_StoreData("isDoneRetention1",PlayerPrefs.GetInt("isDoneRetention1").ToString());
				
				PlayerPrefs.SetInt("isDoneRetention2", 1);
				WebCallBack.instance.Set_StoreData("isDoneRetention2",PlayerPrefs.GetInt("isDoneRetention2").ToString());
				
				// show retention popup
				GameObject RetentionPopup = SpawnPrefabFromResources("Prefabs/Popups/p_RetentionReward");
				
				// set the retention flag 2
				RetentionPopup.GetComponent<s_RetentionReward>().retentionFlag = 2;
				PushWindow(RetentionPopup);
				
				LogFlurryEvent("Players_Come_Back_From_Notification","1_Players_Come_Back_From_Notification","Mega_Reward_Of_7_15_30_Day" );
				LogFlurryEvent("Players_Come_Back_From_Notification","2_Player_Coming_On_7_15_30_Day_From_Notification","15th_Day_Free_Life_For_2_Hours" );
				
				
			}
			
			// if only retention 1 is available
			else if(retentionTimeStamp1 != -1 && currentTime > retentionTimeStamp1 && PlayerPrefs.GetInt("isDoneRetention1",0) == 0)
			{
				// make retention 1 as done.
				PlayerPrefs.SetInt("isDoneRetention1", 1);
				WebCallBack.instance.Set_StoreData("isDoneRetention1",PlayerPrefs.GetInt("isDoneRetention1").ToString());
				
				// show retention popup
				GameObject RetentionPopup = instance.SpawnPrefabFromResources("Prefabs/Popups/p_RetentionReward");
				
				// set the retention flag 1
				RetentionPopup.GetComponent<s_RetentionReward>().retentionFlag = 1;
				instance.PushWindow(RetentionPopup);
				
				LogFlurryEvent("Players_Come_Back_From_Notification","1_Players_Come_Back_From_Notification","Mega_Reward_Of_7_15_30_Day" );
				LogFlurryEvent("Players_Come_Back_From_Notification","2_Player_Coming_On_7_15_30_Day_From_Notification","7th_Day_15_Coins" )	;			
			}
		}
	}
	
	public void CheckForDailySpinForIndia()
	{
		Invoke("CallDailyRewrad",0.5f);
	}
	
	private void CallDailyRewrad(){
        if(instance.PeekWindow ()==null)
        {
            if(s_Energy.instance.ShowDailyBonus && (LastUnlockedLevel > 10))
            {
                s_Energy.instance.ShowDailyBonus = false;
                GameObject DailySpin= instance.SpawnPrefabFromResources("Prefabs/Popups/p_DailySpin");
                instance.PushWindow(DailySpin);
            }
        }
    }
	#endregion
	
	public void ActiveHelpObj(GameObject HelpObj)
	{
		StartCoroutine("ActiveHelpObject", HelpObj);
	}
	
	IEnumerator ActiveHelpObject(GameObject helpObj)
	{
		yield return new WaitForSeconds(0.2f);
		
		helpObj.gameObject.SetActive(true);
	}
}
