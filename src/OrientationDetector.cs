/*
 * Keeps one persistent detector that decides whether the screen is in portrait or landscape and
 * tells the rest of the UI when that changes. Awake reads the Android auto-rotation setting and
 * default orientation through a Java plugin, Start fixes the starting orientation and begins
 * polling, and each poll compares the wanted orientation with currentOrientation. On an unlocked
 * change it recalculates the UI resolution before raising OnOrientationChanged. The lock methods
 * and focus handling switch Unity's auto-rotation flags, but only while
 * DoAllowLandscapeOrientation is true.
 */
using UnityEngine;

public class OrientationDetector : MonoBehaviour
{
	[HideInInspector]
	public static OrientationDetector instance = null;
	
//Event to communicate orientation changes to all interested scripts.
	public static event System.Action<ScreenOrientation> OnOrientationChanged;
	
[HideInInspector]	public ScreenOrientation currentOrientation;	//Applies to current orientation.
	private ScreenOrientation orientation;			//Applies to future orientation.
	
	/// <summary>
	/// While true, polls still recompute the wanted orientation but never publish it; after
	/// unlocking, the next poll applies any difference.
	/// </summary>
	[HideInInspector]
	public bool isOrientationLocked;
	/// <summary>
	/// Set by a lock with doHardLock; it blocks UnlockOrientation until a call passes
	/// doForceUnlock.
	/// </summary>
	[HideInInspector]
	private bool isHardLocked;
	
	/// <summary>
	/// Static, so it is shared across scenes; Start resets it to false.
	/// </summary>
	public static bool DoAllowLandscapeOrientation = false;
	
	private AndroidJavaClass pluginAutoRotation;
	private AndroidJavaObject activityAutoRotation ;
	
	float frequency = 0.2f;  // How often we query the status of the device.
	[HideInInspector]
	public bool IsAutoRotationActivated = true;
	
	[HideInInspector]
	public string DeviceDefaultOrientation = "portrait";
	
	private void Awake()
	{
		// A second detector arriving with a later scene destroys its own object, keeping the first
		// instance and its event subscribers.
		if (instance != null && instance.gameObject != gameObject)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activityAutoRotation = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		pluginAutoRotation = new AndroidJavaClass("com.lannolin.androidunityplugin.PluginUtilityCollection");
		if (pluginAutoRotation != null) {
			// this is to check if the auto rotation has been enabled or disabled.
			IsAutoRotationActivated = pluginAutoRotation.CallStatic<bool>("getOrientationFlag",activityAutoRotation);
			// since sometimes in some device the resoltion initialization may happen after AWAKE of this class, we need the device default .
			DeviceDefaultOrientation = pluginAutoRotation.CallStatic<string>("getScreenOrientation",activityAutoRotation);
		}
	}
	
	void Start()
	{
		DoAllowLandscapeOrientation = false;
		if (DoAllowLandscapeOrientation) {
			//We are going to test right now what is happening, this forces the device at any time to be ack in its initial startup configuration
			if(!IsAutoRotationActivated)
			{
				if(DeviceDefaultOrientation == "portrait")
				{
					Screen.orientation = ScreenOrientation.Portrait;
					orientation = ScreenOrientation.Portrait;
				}
				else
				{
					Screen.orientation = ScreenOrientation.LandscapeLeft;
					orientation = ScreenOrientation.LandscapeLeft;
				}
				
				currentOrientation = orientation;			//Store the starting orientation.
			}
			else
			{
				orientation = (Screen.width > Screen.height) ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
				currentOrientation = orientation;			//Store the starting orientation.
			}
		}
		else
		{
			// The starting orientation is Portrait here, so the first poll, which also wants
			// Portrait, raises no event.
			currentOrientation = ScreenOrientation.Portrait;
		}
		LockOrientation(true);
		
		// With frequency 0.2, the first check runs at once and then five times a second.
		InvokeRepeating("CheckOrientation", 0, frequency); // Periodically check the state of teh device instead of using event. 
	}

	void CheckOrientation()
	{	// Check in each iteration we are not calling any event.
		if (DoAllowLandscapeOrientation) {
			if (IsAutoRotationActivated) {
				// Example: a 1920 by 1080 screen gives LandscapeLeft, while 1080 by 1920 or a
				// square screen gives Portrait; LandscapeRight is never produced.
				orientation = (Screen.width > Screen.height) ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
			} else {
				if(DeviceDefaultOrientation == "portrait")
					orientation = ScreenOrientation.Portrait;
				else
					orientation = ScreenOrientation.LandscapeLeft;
			}
		}
		else
		{
			DeviceDefaultOrientation = "portrait";
			orientation = ScreenOrientation.Portrait;
		}
		
		if (orientation != currentOrientation && !isOrientationLocked) {
			currentOrientation = orientation;
			// Resolution is recalculated before the event is raised, so every listener runs after
			// it.
			UIAspectManager.instance.RecalculateResolution();
			if (OnOrientationChanged != null)		//If there are any subscribers to the event...
				OnOrientationChanged(currentOrientation);		//Let everyone know what the new orientation is.
		}
	}
	
	//This function is used to prevent the screen from changing orientation.
	//Often used when we're doing something more complex that should be prevented from changing orientation midstream.
	public void LockOrientation(bool doHardLock = false)
	{
		if (DoAllowLandscapeOrientation) {
			if (doHardLock)
				isHardLocked = true;
			
			//By flipping these 4 flags back and forth, we can flip the device to different orientations when we like.
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			
			//Set the screen to our current orientation.  As long as at least one flag remains false (flag currently false),
			//the screen will never switch to that orientation.
			ScreenOrientation tempOrientation = Screen.orientation;
			// Reassigning the present orientation with every auto-rotate flag off keeps the screen
			// where it is.
			Screen.orientation = tempOrientation;
			
			isOrientationLocked = true;
		}
	}

	public void LockToPortrait(bool doHardLock = false)
	{
		if (DoAllowLandscapeOrientation) {
			if (doHardLock)
				isHardLocked = true;
			
			//By flipping these 4 flags back and forth, we can flip the device to different orientations when we like.
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			
			//Set the screen to our current orientation.  As long as at least one flag remains false (flag currently false),
			//the screen will never switch to that orientation.
			Screen.orientation = ScreenOrientation.Portrait;
			
			isOrientationLocked = true;
		}
	}
	
	//This function is used to allow the screen to change orientations.
	//Note that unless the screen physically moves, it will not change.
	//The startup state is Portrait, so the screen will not change unless it is in landscape.
	public void UnlockOrientation(bool doForceUnlock = false)
	{
		if (DoAllowLandscapeOrientation) {
			if (doForceUnlock)
				isHardLocked = false;
			
			//If we have enabled auto rotation and we don't have a hard lock...
			if (IsAutoRotationActivated && !isHardLocked) {
				//By flipping these 4 flags back and forth, we can flip the device to different orientations when we like.
				Screen.autorotateToPortrait = true;
				Screen.autorotateToPortraitUpsideDown = true;
				Screen.autorotateToLandscapeLeft = true;
				Screen.autorotateToLandscapeRight = true;
				
				// AutoRotation hands control back to the device, limited by the four flags set
				// just above.
				Screen.orientation = ScreenOrientation.AutoRotation;
				
				isOrientationLocked = false;
			}
		}
	}
	
	void OnApplicationFocus(bool focus)
	{
		if(focus)
		{
			// Settings are read again each time focus returns, because auto-rotation may have been
			// changed while the app was in the background.
			if(pluginAutoRotation != null)
			{
				IsAutoRotationActivated = pluginAutoRotation.CallStatic<bool>("getOrientationFlag",activityAutoRotation);
				DeviceDefaultOrientation = pluginAutoRotation.CallStatic<string>("getScreenOrientation",activityAutoRotation);
			}
			if (DoAllowLandscapeOrientation) {
				if (!IsAutoRotationActivated) {
					// During gameplay on level number "10" with help on screen, the screen is not
					// turned, but it is still hard-locked below.
					if (GameController.instance != null && GameController.instance.isGamePlay && Constants.LevelNo == "10" && GameController.instance.isHelpOnScreen) {
					} else {
						if (DeviceDefaultOrientation == "portrait") {
							Screen.orientation = ScreenOrientation.Portrait;
							currentOrientation = ScreenOrientation.Portrait;
						} else {
							Screen.orientation = ScreenOrientation.LandscapeLeft;
							currentOrientation = ScreenOrientation.LandscapeLeft;
						}
					}

					LockOrientation(true);
					// 0.3 s later the device default is reapplied, and 0.2 s after that the change
					// event is raised.
					Invoke("CheckOrientationAfterLevel10",0.3f);
					
				}
				else
				{
					// With auto-rotation on, the screen stays locked while fire is on, the game is
					// paused or the topmost window is named Rescue; otherwise a forced unlock
					// clears any hard lock.
					if (GameController.instance != null && GameController.instance.isGamePlay && (GamePlay.instance.onFireOn || GameController.instance.isGamePaused ||
						(GameController.instance.PeekWindow() != null && GameController.instance.PeekWindow().name == "Rescue"))) {
						
					} else {
						UnlockOrientation(true);
					}
				}
			}
		}
	}

	public void CheckOrientationAfterLevel10()
	{
		if(!IsAutoRotationActivated)
		{
			if(DeviceDefaultOrientation == "portrait")
			{
				Screen.orientation = ScreenOrientation.Portrait;
				currentOrientation = ScreenOrientation.Portrait;
			}
			else
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
				currentOrientation = ScreenOrientation.LandscapeLeft;
			}
			// A false argument does not clear an existing hard lock; it only avoids setting one.
			LockOrientation(false);
			Invoke("ChangeOrientation",0.2f);
		}
	}

	public void ChangeOrientation()
	{
		// Raises the event even when the orientation did not change, so listeners reapply their
		// layout anyway.
		UIAspectManager.instance.RecalculateResolution();
		if (OnOrientationChanged != null)//If there are any subscribers to the event...
			OnOrientationChanged(currentOrientation);//Let everyone know what the new orientation is.
	}
	
	private void OnGUI()
	{
	}
}
