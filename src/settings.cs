/*
 * Drives the settings popup. Enabling it subscribes to touch and login events and refreshes the
 * toggles and sign-in labels; disabling it unsubscribes. A touch release is raycast from the UI
 * camera and matched to a button by object name. The button gets a press effect, and its action
 * runs 0.5 s later through Invoke by method name. Audio, brag and restore state live in
 * GameController and PlayerPrefs and are read back into the button visuals. Restore and Facebook
 * login run asynchronously, guarded by a loading overlay with a 10 s real-time timeout and by the
 * RestoreCalled flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

public class settings : MonoBehaviour {	
	private Transform gpui;
	public Transform btnMusic;			//button for toggle music 
	public Transform btnSound;			//button for toggle sound
	private Transform gp;
	private GameObject LoadingScreen;
	private Transform thisTransform;	
	
	/// <summary>
	/// True while a restore request is in flight. It blocks a second request and tells the fallback
	/// coroutine whether the callback has already arrived.
	/// </summary>
	private bool RestoreCalled;
	/// <summary>
	/// Counts title taps inside the 1.5 s window that OnTitleClick keeps restarting.
	/// </summary>
	private int TitleTapCount=0;
	void Awake()
	{
		// Every child lookup in this class is relative to the PopupBox child, not to this object's
		// own transform, so renaming or moving that child breaks each FindChild path below.
		thisTransform = this.transform.FindChild("PopupBox");
	}
	
	void OnEnable(){
		
		// Touch release and mouse-button release feed the same handler. OnDisable removes these
		// exact subscriptions, so reopening the popup does not stack duplicate handlers.
		Gesture.onTouchUpE += OnTouchUpEvent;
		Gesture.onMouse1UpE += OnTouchUpEvent;
		
		GameServices.instance.isOtherScreenOpen=false;
		GameServices.OnLoginResponse+=HandleOnLoginResponse;
		// The Facebook handler is added and removed under the same constant, which keeps
		// subscription and unsubscription paired.
		if(Constants.ISFACEBOOKAVAILABLE)
		{
		    FacebookHelper.OnFBLoginResponse += HandleOnFBLoginResponse;			
		}
		UpdateAudioStatus();
		
		ShowGooglePlusBtn();
		// Called with false so the label follows the current login state rather than the forced
		// connect text used after logout.
		ShowFacebookButton(false);
		
		// When the user is already logged in, the explanatory text is hidden and the button is
		// centred at x = 0, keeping its y and z.
		if(FacebookHelper.instance.isUserLoggedIn()){
			thisTransform.FindChild("FBtextContainer").gameObject.SetActive(false);
			thisTransform.FindChild("btn-facebooksettings").localPosition = new Vector3(0f, thisTransform.FindChild("btn-facebooksettings").localPosition.y , thisTransform.FindChild("btn-facebooksettings").localPosition.z);
		}
		// A stored value of 1 means bragging is allowed, which is shown by hiding the button's
		// first child.
		if (PlayerPrefs.GetInt("AllowBrag",0)==1) {
            thisTransform.FindChild("Container-bragtofriends/btn-bragFriends").GetChild (0).gameObject.SetActive (false);
		}
        Transform restoreButton = thisTransform.FindChild("Container-restoreInapp/btn-restoreinapp");
        // The restore button shows its background when restored_items is 0 and the unchecked image
        // otherwise. OnRestoreResponse repeats this same mapping.
        if (PlayerPrefs.GetInt("restored_items", 0) == 0)
        {
            restoreButton.FindChild("img-uncheck").gameObject.SetActive(false);
            restoreButton.FindChild("img-btnBG").gameObject.SetActive(true);
        }
        else
        {
            restoreButton.FindChild("img-uncheck").gameObject.SetActive(true);
            restoreButton.FindChild("img-btnBG").gameObject.SetActive(false);
        }
		GameController.instance.GoogleAnalyticsLogScreens("Settings");
		
	}
			
	void OnDisable(){	
		Gesture.onTouchUpE -= OnTouchUpEvent;
		Gesture.onMouse1UpE -= OnTouchUpEvent;
		
		GameServices.instance.isOtherScreenOpen=true;
		GameServices.OnLoginResponse -= HandleOnLoginResponse;
		if(Constants.ISFACEBOOKAVAILABLE)
		{
		    FacebookHelper.OnFBLoginResponse -= HandleOnFBLoginResponse;			
		 }
	}	
	
	void OnTouchUpEvent(Vector2 pos)
	{
		if(GameController.instance.isTouchAvailable())
		{
			Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
			// Casts up to 10 units along the UI camera ray with layer mask 512, which is 1 << 9,
			// so only colliders on layer 9 are hit.
			RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10, 512);
			if(hit.collider!=null)
			{
				// Buttons are identified by exact GameObject name, so renaming a button in the
				// scene disconnects it. Each branch plays the press effect first and defers the
				// action by 0.5 s with Invoke, which finds the method by its name string.
				if(hit.transform.name.Equals ("btn-music"))
				{  
				    OnButttonClick(hit.transform);
					Invoke("OnMusicClick",0.5f);	
                  				
				}				
				else if(hit.transform.name.Equals ("btn-sound"))
				{
				     OnButttonClick(hit.transform);				
				     Invoke("OnSoundClick",0.5f);
				}
                else if (hit.transform.name.Equals("btn-restoreinapp"))
                {
                    OnButttonClick(hit.transform);
                    Invoke("OnRestoreClick", 0.5f);
                  
                }
				else if(hit.transform.name.Equals ("btn-bragFriends"))
				{  
				    OnButttonClick(hit.transform);
					Invoke("OnBragFriendsClick",0.5f);	
                  				
				}			
				else if(hit.transform.name.Equals ("btn-facebooksettings"))
				{						
                    OnButttonClick(hit.transform);
					Invoke("OnFacebookClick",0.5f);
				}
                else if (hit.transform.name.Equals("btn-googleSignIn"))
                {
                    OnButttonClick(hit.transform);
                    Invoke("OnGoogleClick", 0.5f);
                }
				else if(hit.transform.name.Equals ("btn-close-settings"))
				{							
                    OnButttonClick(hit.transform);
					Invoke("OnCloseClick",0.5f);
				}
                else if (hit.transform.name.Equals("btn-achievements"))
                {
                    OnButttonClick(hit.transform);
                    Invoke("OnAchievementsClick", 0.5f);
                }
                else if (hit.transform.name.Equals("btn-analytics"))
                {   
                    // This button only gets the press effect; no action follows.
                    OnButttonClick(hit.transform);
                }
				else if(hit.transform.name.Equals("txt-quetrra-msg")){
					OnButttonClick(hit.transform);					
					Invoke("OpenQuettraLink",0.5f);					
				}
				else if(hit.transform.name.Contains("img-TitleBox")){
					OnTitleClick();
				}
			}
		}	    	
	}
	
	/// <summary>
	/// Opens the coin status popup after three taps, each within 1.5 s of the one before. Taps at
	/// 0, 1.0 and 2.0 s reach a count of 3, while taps at 0 and 2.0 s give 1, because the reset ran
	/// at 1.5 s. The count is not cleared on opening, so a fourth quick tap opens another popup.
	/// </summary>
	void OnTitleClick(){
		TitleTapCount++;
		if(TitleTapCount>=3){
			GameObject popup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_CoinStatus",false);
			GameController.instance.PushWindow(popup);
			GameController.instance.DisableTouchForDelay(0.6f);
		}
		// Cancelling before re-invoking restarts the window from this tap instead of from the
		// first one.
		CancelInvoke("ResetTitleTap");
		Invoke("ResetTitleTap",1.5f);
	}
	
	void ResetTitleTap(){
		TitleTapCount=0;
	}
	
	void OpenQuettraLink(){
		Application.OpenURL("http://www.quettra.com/privacy");
	}
	
	/// <summary>
	/// Touch is disabled for 0.6 s, which outlasts the 0.5 s Invoke delay each caller uses, before
	/// the tapped button gets its press effect.
	/// </summary>
	void OnButttonClick(Transform tapped_obj)
	{
		GameController.instance.DisableTouchForDelay(0.6f);
		GameController.instance.AddButtonTouchEffect(tapped_obj, true);
	}
	/// <summary>
	/// Toggles sound in GameController, logs the resulting state as On or Off, then redraws both
	/// audio buttons. OnMusicClick follows the same steps for music.
	/// </summary>
	void OnSoundClick()
	{	
		GameController.instance.SwitchSoundStatus();
        if (GameController.instance.isSoundEnabled)
        {
            GameController.instance.LogFlurryEvent("Setting_Screen", "1_Sound", "On");
        }
        else
        {
            GameController.instance.LogFlurryEvent("Setting_Screen", "1_Sound", "Off");
        }
		
		UpdateAudioStatus();
	}
	void OnMusicClick()
	{	
		GameController.instance.SwitchMusicStatus();
        
        if (GameController.instance.isMusicEnabled)
        {
            GameController.instance.LogFlurryEvent("Setting_Screen", "2_Music", "On");
        }
        else
        {
            GameController.instance.LogFlurryEvent("Setting_Screen", "2_Music", "Off");
        }
		UpdateAudioStatus();
	}
	
	/// <summary>
	/// Each button's second child is active exactly when that audio channel is off, so the prefab's
	/// child order must keep that indicator at index 1.
	/// </summary>
	void UpdateAudioStatus()
	{		
		btnSound.transform.GetChild(1).gameObject.SetActive(!GameController.instance.isSoundEnabled);
		btnMusic.transform.GetChild(1).gameObject.SetActive(!GameController.instance.isMusicEnabled);
	}

    

    /// <summary>
    /// With internet, a signed-in user is signed out and the label is refreshed at once. Otherwise
    /// a sign-in request is made, and the label is updated later by HandleOnLoginResponse.
    /// </summary>
    void OnGoogleClick()
    {
        if (GameController.instance.isInternetAvailable())
        {
            if (PlayGameServices.isSignedIn())
            {
                PlayGameServices.signOut();
                ShowGooglePlusBtn();
            }
            else
            {
                GameServices.instance.RequestManager("settingscreen");
            }
        }
        else
        {
            GameController.instance.ShowMessage("txt_note", "common_msg_1", true);
        }
    }

    void OnAchievementsClick()
    {    
      if (GameController.instance.isInternetAvailable())
      {
        GameServices.instance.OnAchievementClick();
      }
      else
      {
        GameController.instance.ShowMessage("txt_note", "common_msg_1", true);
      }
    }

    /// <summary>
    /// arg1 is the success flag. On success the label follows the current sign-in state; on failure
    /// it reverts to the login text.
    /// </summary>
    void HandleOnLoginResponse(bool arg1, string arg2)
    {
        if (arg1)
        {
            ShowGooglePlusBtn();
        }
        else
        {
            thisTransform.FindChild("btn-googleSignIn/status").GetComponent<LocaleText>().SetLocaleTextID("txt_login", 1.2f);
        }
    }

    /// <summary>
    /// Hides the sign-in and achievements buttons and rearranges what remains. Music and sound move
    /// to x = -0.8 and 0.8, the Facebook button to y = -2.1 and its text to y = -1.1, each keeping
    /// its other coordinates.
    /// </summary>
    public void RemoveGooglePlusBtn() { 
        thisTransform.FindChild("btn-googleSignIn").gameObject.SetActive(false);
        thisTransform.FindChild("CommonButtons/btn-achievements").gameObject.SetActive(false);

        Vector3 v3 = thisTransform.FindChild("CommonButtons/btn-music").transform.localPosition;
        thisTransform.FindChild("CommonButtons/btn-music").transform.localPosition = new Vector3 (-0.8f, v3.y , v3.z);

        v3 = thisTransform.FindChild("CommonButtons/btn-sound").transform.localPosition;
        thisTransform.FindChild("CommonButtons/btn-sound").transform.localPosition = new Vector3 (0.8f, v3.y , v3.z);
        
        v3 = thisTransform.FindChild("btn-facebooksettings").transform.localPosition;
        thisTransform.FindChild("btn-facebooksettings").transform.localPosition = new Vector3 (v3.x, -2.1f , v3.z);

        v3 = thisTransform.FindChild("FBtextContainer").transform.localPosition;
        thisTransform.FindChild("FBtextContainer").transform.localPosition = new Vector3 (v3.x, -1.1f , v3.z);
		
    }

    public void ShowGooglePlusBtn()
    {
        if (PlayGameServices.isSignedIn())
        {
            thisTransform.FindChild("btn-googleSignIn/status").GetComponent<LocaleText>().SetLocaleTextID("txt_logout", 1.2f);
        }
        else
        {
            thisTransform.FindChild("btn-googleSignIn/status").GetComponent<LocaleText>().SetLocaleTextID("txt_login", 1.2f);
        }
    }

    //Methods for Facebook Integration   
    void HandleOnFBLoginResponse()
    {
        ShowFacebookButton();
    }
	
	/// <summary>
	/// When Facebook is unavailable, the button is hidden, the sign-in button takes its place at
	/// (0, -2.4, -0.01), and nothing else runs. Otherwise isLogout forces the connect label.
	/// Without it, the label follows the login state, and once FBFirstLogin is 1 the text container
	/// is hidden and the button is centred at x = 0.
	/// </summary>
	void ShowFacebookButton(bool isLogout = false){
		Transform fbButton = thisTransform.FindChild("btn-facebooksettings");
        if (!Constants.ISFACEBOOKAVAILABLE)
        {
			fbButton.gameObject.SetActive(false);			
			thisTransform.FindChild ("btn-googleSignIn").localPosition = new Vector3 (0, -2.4f, -0.01f);
			return;
        }     		
		    if(!isLogout){
		      if(FacebookHelper.instance.isUserLoggedIn())
		    	{
					fbButton.FindChild("status").GetComponent<LocaleText>().SetLocaleTextID("txt_logout", 1f);
		    	}else{
					fbButton.FindChild("status").GetComponent<LocaleText>().SetLocaleTextID("btn_txt_connect", 1f);
		    	}
		    	if(PlayerPrefs.GetInt("FBFirstLogin",0)==1){
					thisTransform.FindChild("FBtextContainer").gameObject.SetActive(false);
					fbButton.localPosition = new Vector3(0f, fbButton.localPosition.y , fbButton.localPosition.z);
			}			
		    }
			else{
				fbButton.FindChild("status").GetComponent<LocaleText>().SetLocaleTextID("btn_txt_connect", 1f);
		    }
	}
	
	/// <summary>
	/// Spawns the overlay only when none exists, so repeated calls do not stack overlays or timers.
	/// The overlay is parented to this popup at z = -9.5. By default it also gets a timeout
	/// coroutine, started by name so StopCoroutine can find it.
	/// </summary>
	void StartLoadingIndicator(bool callThreshold=true){
		if(LoadingScreen==null){		
			LoadingScreen = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar",true);    
			LoadingScreen.transform.position = new Vector3(0,0,-9.5f);
			LoadingScreen.transform.parent=transform;
			if(callThreshold){
				StartCoroutine("StartThresholdTimer");
			}			
		}
	}
	
	/// <summary>
	/// Waits 10 s of real time, which Time.timeScale does not affect, then re-enables touch and
	/// removes the overlay.
	/// </summary>
	IEnumerator StartThresholdTimer(){
		float pauseTime = Time.realtimeSinceStartup + 10.0f;
            while(Time.realtimeSinceStartup < pauseTime){
            yield return 0;
        }
		GameController.instance.EnableTouch();
		StopLoadingIndicator();
	}
	
	/// <summary>
	/// Stops the timeout only when an overlay exists. The field is cleared so the next
	/// StartLoadingIndicator call can spawn again.
	/// </summary>
	void StopLoadingIndicator(){
		if(LoadingScreen!=null){
			StopCoroutine("StartThresholdTimer");
			Destroy(LoadingScreen);
			LoadingScreen=null;			
		}
	}
	
	/// <summary>
	/// If logged in, it logs out, hides the text, centres the button and passes true so the label
	/// shows the connect text. If not, it starts login; the callback removes any loading overlay
	/// and logs two events on success, and the label refresh is left to HandleOnFBLoginResponse.
	/// </summary>
	void OnFacebookClick()
	{
		if(GameController.instance.isInternetAvailable())
		{
			if (FacebookHelper.instance.isUserLoggedIn())
			{
				FacebookHelper.instance.Logout();
				thisTransform.FindChild("FBtextContainer").gameObject.SetActive(false);
				thisTransform.FindChild("btn-facebooksettings").localPosition = new Vector3(0f, thisTransform.FindChild("btn-facebooksettings").localPosition.y , thisTransform.FindChild("btn-facebooksettings").localPosition.z);
				ShowFacebookButton(true);
			}
			else
			{
                FacebookHelper.instance.Login(delegate(bool IsUserLogedIn) {
                    StopLoadingIndicator();
                    if (IsUserLogedIn)
                    {
                        GameController.instance.LogFlurryEvent("Social", "2_Facebook_Login_From", "Setting_Screen");
                        GameController.instance.LogFlurryEvent("Setting_Screen", "5_Facebook_Login", "1");
                    }                  
				});
        }
		}
		else{
			GameController.instance.ShowMessage(true);
		}	
	}

    /// <summary>
    /// A restore starts only with internet, while restore_status is still 0 and no request is in
    /// flight. It locks touch, shows the overlay with its own 10 s timer, starts a separate 10 s
    /// fallback, and asks the purchase manager for owned items with RestoreResult as the callback.
    /// </summary>
    void OnRestoreClick()
    {
        if (GameController.instance.isInternetAvailable())
        {
            if (PlayerPrefs.GetInt("restore_status", 0) == 0 && !RestoreCalled)
            {
                RestoreCalled = true;
                GameController.instance.DisableTouch();
                StartLoadingIndicator(true);
                StartCoroutine("startThresholdForRestore");
                IAPManager.instance.RetrivePurchasedItems(IAPManager.instance.Newskus, false, RestoreResult);
            }
            else
            {
                GameController.instance.ShowMessage("txt_note", "txt_alreadyRestored", false);
            }
        }
        else
        {
            GameController.instance.ShowMessage("txt_note", "common_msg_1", false);
        }
    }
	
	

    /// <summary>
    /// Uses scaled time, unlike the overlay timer. If RestoreResult has not cleared RestoreCalled
    /// after 10 s, the flag is cleared and the popup UI is restored as though a response had come.
    /// </summary>
    IEnumerator startThresholdForRestore()
    {
        yield return new WaitForSeconds(10f);
        if (RestoreCalled)
        {
            RestoreCalled = false;
            OnRestoreResponse();
        }
    }

    /// <summary>
    /// A null list reports an error, isRestore false reports nothing to restore, and otherwise each
    /// id is checked against the two known product SKUs. Every path ends in OnRestoreResponse,
    /// which removes the overlay and re-enables touch.
    /// </summary>
    void RestoreResult(bool isRestore, List<string> InappRestore_ids)
    {
        // Cancels the fallback so it cannot also run OnRestoreResponse for this request.
        StopCoroutine("startThresholdForRestore");
        RestoreCalled = false;
        if (InappRestore_ids != null)
        {
            // Acts as a found flag, not a count: it is 1 after any matching id, however many ids
            // match.
            int inAppPurchaseCount = 0;
            if (isRestore)
            {
                foreach (string x in InappRestore_ids)
                {
                    // Matched with Contains, so an id that merely includes the SKU also counts.
                    if (x.Contains("com.lannolin.balloon.doubleballoon"))  // double balloon inapp id
                    {

                        inAppPurchaseCount = 1;

                        PlayerPrefs.SetInt("AnyInAppDone", 1);

                        GameDataManager.instance.setGameDataField("DoubleBalloonsInApp", "1");
                        // Looks up the product's reward entry by sku to get its price. The
                        // purchase record is created only when that entry exists.
                        XElement rewardNode = InAppRewards.instance.PurchaseRewardXml.Descendants("product").Where((rewards) => (string)rewards.Attribute("sku") == ("com.lannolin.balloon.doubleballoon")).FirstOrDefault(); 
            
                        if (null != rewardNode)
                        {
                            // FindIndex returns -1 when no PurchasedProduct already has this sku,
                            // so repeated restores do not add duplicate records.
                            int index = GameDataManager.xdoc_PurchaseDetails.Element("Resources").Elements("PurchasedProduct").ToList().FindIndex(o => o.Attribute("sku").Value == "com.lannolin.balloon.doubleballoon");

                            if (index == -1)
                            {
                                GameDataManager.instance.CreatePurchaseDetailsNode("com.lannolin.balloon.doubleballoon", rewardNode.Attribute("price").Value, GameController.Coins, -1);
                            }
                        }
                    }
                    else if (x.Contains("com.lannolin.balloon.extratime")) //extra time inapp id
                    {
                        inAppPurchaseCount = 1;

                        PlayerPrefs.SetInt("AnyInAppDone", 1);

                        GameDataManager.instance.setGameDataField("ExtraTimeInApp", "1");
                        XElement rewardNode = InAppRewards.instance.PurchaseRewardXml.Descendants("product").Where((rewards) => (string)rewards.Attribute("sku") == ("com.lannolin.balloon.extratime")).FirstOrDefault();

                        if (null != rewardNode)
                        {
                            int index = GameDataManager.xdoc_PurchaseDetails.Element("Resources").Elements("PurchasedProduct").ToList().FindIndex(o => o.Attribute("sku").Value == "com.lannolin.balloon.extratime");

                            if (index == -1)
                            {
                                GameDataManager.instance.CreatePurchaseDetailsNode("com.lannolin.balloon.extratime", rewardNode.Attribute("price").Value, GameController.Coins, -1);
                            }
                        }
                    }
                }

                if (inAppPurchaseCount == 1)
                {
                    // Once this is set, OnRestoreClick refuses any later restore.
                    PlayerPrefs.SetInt("restore_status", 1);

                    // The success message is skipped when a common popup is already the top
                    // window, so two messages are not stacked. It shows when no such object exists
                    // or when the top window is something else.
                    if (GameObject.Find("p_CommonPopup") == null || GameController.instance.PeekWindow().name != "p_CommonPopup(Clone)")
                    {
                        GameController.instance.ShowMessage("txt_congratulations", "txt_restoreSucess", false);
                        GameController.instance.LogFlurryEvent("Setting_Screen", "4_Restore_Inapp_Purchase", "1");
                    }
                }
                else
                {
                    GameController.instance.ShowMessage("txt_note", "txt_noInappToRestore", false);
                }
            }
            else
            {
                GameController.instance.ShowMessage("txt_note", "txt_noInappToRestore", false);
            }
        }
        else
        {
            GameController.instance.ShowMessage("txt_note", "txt_restoreError", false);
        }

        OnRestoreResponse();
    }

    /// <summary>
    /// Redraws the restore button from restored_items, then removes the overlay and re-enables
    /// touch. Both the result callback and the fallback coroutine call it.
    /// </summary>
    public void OnRestoreResponse()
    {
        Transform restoreButton = thisTransform.FindChild("Container-restoreInapp/btn-restoreinapp");
        if (PlayerPrefs.GetInt("restored_items", 0) == 0)
        {
            restoreButton.FindChild("img-uncheck").gameObject.SetActive(false);
            restoreButton.FindChild("img-btnBG").gameObject.SetActive(true);
        }
        else
        {
            restoreButton.FindChild("img-uncheck").gameObject.SetActive(true);
            restoreButton.FindChild("img-btnBG").gameObject.SetActive(false);
        }

        StopLoadingIndicator();
        GameController.instance.EnableTouch();
    }

	
	void OnBragFriendsClick()
	{
		// Flips AllowBrag between 0 and 1; a missing key reads as 0, so the first tap sets 1. The
		// new state is then logged, and the button's first child is hidden when bragging is
		// allowed.
		PlayerPrefs.SetInt("AllowBrag", PlayerPrefs.GetInt("AllowBrag") == 0 ? 1 : 0);
		if(PlayerPrefs.GetInt("AllowBrag",0)==1){
			GameController.instance.LogFlurryEvent("Setting_Screen","3_Brag_Friends","On");
			thisTransform.FindChild("Container-bragtofriends/btn-bragFriends").GetChild(0).gameObject.SetActive(false);
		}else{         
			GameController.instance.LogFlurryEvent("Setting_Screen","3_Brag_Friends","Off");		
			thisTransform.FindChild("Container-bragtofriends/btn-bragFriends").GetChild(0).gameObject.SetActive(true);
		}
	}

    void OnCloseClick()
    {        
        GameController.instance.OnCloseButtonPressed(true);
    }
	
}
