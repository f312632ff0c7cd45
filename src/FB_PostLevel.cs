/*
 * Runs the level-complete sharing popup. When it is enabled and Facebook is available, it writes
 * the reached level into the shared friend list and sends taps on the two share buttons to
 * handlers that run after a short delay. A Facebook share needs a login first, and HandleFBDisplay
 * resumes a pending share when FacebookHelper raises its display event. Both share paths show a
 * loading bar, which removes itself and restores touch after ten real-time seconds. A confirmed
 * Twitter post lowers a saved bar value and disables its button, and BragFriend shows a catch-up
 * popup at most once per level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FB_PostLevel : MonoBehaviour
{
    /// <summary>
    /// The level just completed, parsed in OnEnable from the special-mode or normal level string;
    /// it drives the friend list update, the post texts and the brag checks.
    /// </summary>
    int LevelNo;
	GameObject LoadingBar;

	/// <summary>
	/// isPressShare marks a Facebook share that is waiting on login, so HandleFBDisplay can resume
	/// it.
	/// </summary>
	bool isPressShare,isImageDownload;
	int FB_Level = 1;
	/// <summary>
	/// Star count that picks the post image; SetPostImage forces any value outside 1 to 3 to 3.
	/// </summary>
	public int ratings = 1;

	bool isNotificationSent;

	void OnEnable()
	{
		isNotificationSent = false;

		isImageDownload = false;

		if (s_episodeScreen.IsSpecialMode) {
			LevelNo = int.Parse (Constants.CurrentSpecialLevelNo);
		} else {
			LevelNo = int.Parse(Constants.LevelNo);
		}

		isPressShare = false;

        // The handlers are hooked only when Facebook is available, and OnDisable unhooks them
        // under the same check.
        if (Constants.ISFACEBOOKAVAILABLE)
        {
            Gesture.onTouchDownE += new Gesture.TouchDownHandler(OnTouchDownEvent);
            Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler(OnTouchDownEvent);
            FacebookHelper.OnFBDisplayScreen += HandleFBDisplay;
			Post_Level();
        }
	}

    void HandleFBDisplay()
    {
        // Runs when the login flow reports the Facebook screen. Only a share started from FBLogin
        // continues, and the flag is cleared either way so a later display event does not post
        // again.
        if (isPressShare)
        {
            btnFBShare();
        }
        isPressShare = false;
    }

    void OnDisable()
    {
        if (Constants.ISFACEBOOKAVAILABLE)
        {
            Gesture.onTouchDownE -= new Gesture.TouchDownHandler(OnTouchDownEvent);
            Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler(OnTouchDownEvent);
            FacebookHelper.OnFBDisplayScreen -= HandleFBDisplay;
        }
    }

    void OnTouchDownEvent(Vector2 pos)
    {
        // Casts a 2D ray from the UI camera and dispatches by collider name; the 0.5 s Invoke lets
        // the press effect play before the share runs.
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        RaycastHit2D rayhit = Physics2D.Raycast(ray.origin, ray.direction, 10);
        if (rayhit.collider != null)
        {
            if (rayhit.collider.name == "btn-FBShare")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    // Unlike the Twitter button, touch is disabled here with no delay; btnFBShare
                    // and its follow-ups set the next touch window.
                    GameController.instance.DisableTouch();
                    GameController.instance.AddButtonTouchEffect(rayhit.transform, true);
                    Invoke("btnFBShare", 0.5f);
                }
            }
            else if (rayhit.collider.name == "btn-TWShare")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.7f);
                    GameController.instance.AddButtonTouchEffect(rayhit.transform, true);
                    Invoke("OnTWShare", 0.5f);
                }
            }
        }
    }

	void Post_Level()
	{
		// Finds the player's own entry; if there is none, nothing is updated.
		int idx = FacebookHelper.instance.lstServerFriendData.FindIndex(f => f.id == FacebookHelper.instance.MeId);
		if (idx > -1) {

			bool isNewValue = false;
		
			FB_Level = FacebookHelper.instance.lstServerFriendData [idx].LastUnlockLevel;
			
			// FB_Level holds the next level to play, so completing LevelNo means it must be at
			// least LevelNo+1. Example: with a stored 5 and LevelNo 7, 7 > 4, so it becomes 8, and
			// a LastUnlockedLevel of 10 then raises it to 10. With a stored 9 and LevelNo 7, 7 > 8
			// fails, so it stays 9.
			if (LevelNo > FB_Level-1) {
				isNewValue = true;
				FB_Level = LevelNo+1;
			}

			if (GameController.LastUnlockedLevel > FB_Level ) {
				isNewValue = true;
				FB_Level = GameController.LastUnlockedLevel;
			} 

			// If any friend is past the completed level, the brag counter is reset so BragFriend
			// can show the all-ahead popup again once the player passes them.
			List<FacebookHelper.ServerFriendsData> data1 = FacebookHelper.instance.lstServerFriendData.FindAll (data => data.LastUnlockLevel > LevelNo && data.id != FacebookHelper.instance.MeId);
			if (data1.Count > 0) {
			
				//if it goes first time, it will show in next level
				PlayerPrefs.SetInt("NumberOfBrag",0);
			}

			// Writes the new value into the shared list, so later readers of the list, including
			// BragFriend, see it.
			FacebookHelper.instance.lstServerFriendData [idx].LastUnlockLevel = FB_Level;
		}
	}

	#region LOADING
	void StartLoadingIndicator ()
	{
		// Only one bar exists at a time; a second call while one is shown neither spawns another
		// bar nor restarts the timer.
		if (LoadingBar == null) {
			LoadingBar = GameController.instance.SpawnPrefabFromResources ("Prefabs/Popups/LoadingBar", true);
			LoadingBar.transform.parent = transform;
			LoadingBar.transform.position = new Vector3 (0, 0, -9.5f);

			StartCoroutine ("StartThresholdTimer");
		}
	}

	IEnumerator StartThresholdTimer ()
	{
		// Uses real time so the ten-second limit still runs when timeScale is zero.
		float pauseTime = Time.realtimeSinceStartup + 10f;
		while (Time.realtimeSinceStartup < pauseTime) {
			yield return 0;
		}

		// When the limit expires, the Twitter button and touch are re-enabled before the bar is
		// removed.
		transform.Find("PopUpBox/Buttons/btn-TWShare").GetComponent<Collider2D>().enabled = true;
        GameController.instance.EnableTouch();
		StopLoadingIndicator ();
	}

	void StopLoadingIndicator ()
	{
		if (LoadingBar != null) {
			Destroy (LoadingBar);
			LoadingBar = null;
			// Stopping the timer here keeps it from re-enabling touch after the bar has already
			// closed normally.
			StopCoroutine ("StartThresholdTimer");
		}
	}
	#endregion

    void FBLogin()
    {
        isPressShare = true;
        // On a failed login, the pending share is dropped; on success, the share resumes through
        // HandleFBDisplay.
        FacebookHelper.instance.Login (delegate(bool IsUserLogedIn) {
            if (!IsUserLogedIn) {
                StopLoadingIndicator ();
                isPressShare = false;
                GameController.instance.DisableTouchForDelay (0.6f);
            } else 
            {
                GameController.instance.LogFlurryEvent ("Social", "2_Facebook_Login_From", "Level_Complete");
            }
        });
    }

    void btnFBShare()
    {

        if (GameController.instance.isInternetAvailable())
        {
            if (FacebookHelper.instance.isUserLoggedIn())
            {
                StartLoadingIndicator();
                // While the image flag is false, the server is asked to prepare the star image and
                // the post waits 1.5 s; otherwise the post starts after 1 s.
                if (isImageDownload == false)
                {
                    GameController.instance.DisableTouchForDelay(2.5f);

                    ServerDataManager.instance.SetFBPostImage("star_" + ratings, "123");
                    Invoke("SetPostImage", 1.5f);
                }
                else
                {
                    GameController.instance.DisableTouchForDelay(1.5f);
                    Invoke("SetPostImage", 1f);
                }
            }
            else
            {
                FBLogin();
            }
        }
        else
        {
            GameController.instance.DisableTouchForDelay(0.6f);
            GameController.instance.ShowMessage(true);
        }

    }

    void SetPostImage()
    {

        string headline = "I've completed Level " + LevelNo + " in Balloon Paradise by LannoLin!";
        string capion = "Level " + LevelNo + " Completed";
        string banner_image_ath;

        if (ratings < 1 || ratings > 3) {
        
            ratings = 3;
        }

        // Example: ratings 2 and player id 42 give the path prefix followed by star_2_42.png,
        // which matches the star_ name sent to the server.
        banner_image_ath = FacebookHelper.instance.FBBanner_Image_Path + "star_" + ratings + "_" + FacebookHelper.instance.MeId+".png";

        FacebookHelper.instance.PostMessageDialog (Constants.FBSTORELINK, headline, banner_image_ath, capion, PostHandler1);
    }

    void PostHandler1(bool isresult)
    {
        StopLoadingIndicator();

        // Only a confirmed post sets the saved share flag; a cancel or failure just removes the
        // loader.
        if (isresult)
        {
            PlayerPrefs.SetInt("FBLevelCompletedShare", 1);

            GameController.instance.LogFlurryEvent("Social", "8_Facebook_Share", "Level_Complete");
        }
    }

    public void BragFriend()
    {
    
        int idx = FacebookHelper.instance.lstServerFriendData.FindIndex(f => f.id == FacebookHelper.instance.MeId);
		
		// Shows at most one brag popup per level: it needs the player's entry, internet access and
		// a level above the last bragged one stored in BragLevel.
		if (idx > -1 && GameController.instance.isInternetAvailable() &&  LevelNo > PlayerPrefs.GetInt ("BragLevel", 0)) {
        
            // This is the stored next level minus one, the highest completed level. Example: a
            // stored 8 gives 7, so completing level 7 passes the check.
            int last_level = FacebookHelper.instance.lstServerFriendData[idx].LastUnlockLevel - 1 ;
            if (FacebookHelper.instance.isUserLoggedIn() && LevelNo >= last_level && (PlayerPrefs.GetInt("AllowBrag", 0) == 0)) {
                
                // A list of one entry holds only the player, so there is nobody to compare against
                // and the counter is reset.
                if (FacebookHelper.instance.lstServerFriendData.Count > 1)
                {
                    List<FacebookHelper.ServerFriendsData> data1 = FacebookHelper.instance.lstServerFriendData.FindAll(data => data.LastUnlockLevel > LevelNo && data.id != FacebookHelper.instance.MeId);
                    if (data1.Count > 0)
                    {

                        //if it goes first time, it will show in next level
                        PlayerPrefs.SetInt("NumberOfBrag", 0);

                        // Friends whose next level equals LevelNo have just been caught up with;
                        // the popup is shown only for that case, even while other friends are
                        // further ahead.
                        List<FacebookHelper.ServerFriendsData> data = FacebookHelper.instance.lstServerFriendData.FindAll(friend => friend.LastUnlockLevel == LevelNo && friend.id != FacebookHelper.instance.MeId);

                        if (data.Count > 0){
                         
                            GameObject curWindow = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FB_Ahead", false);
                            curWindow.GetComponent<FB_AheadFriend>().AhedadFriend(LevelNo, false);
                            GameController.instance.PushWindow(curWindow);

                            PlayerPrefs.SetInt("BragLevel", LevelNo);
                        }

                    }
                    else
                    {
                        // No friend is ahead: the all-ahead popup shows only the first time, then
                        // NumberOfBrag set to 1 blocks it until a friend is ahead again.
                        if (PlayerPrefs.GetInt("NumberOfBrag", 0) == 0)
                        {
                            GameObject curWindow = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FB_AheadAll", false);
                            curWindow.GetComponent<FB_AheadFriend>().AhedadFriend(LevelNo, true);
                            GameController.instance.PushWindow(curWindow);

                            PlayerPrefs.SetInt("BragLevel", LevelNo);
                        }
                        PlayerPrefs.SetInt("NumberOfBrag", 1);
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("NumberOfBrag", 0);
                }
            }
        }
  
    }

    void OnTWShare()
    {
        if (FacebookHelper.instance.isInternetAvailable())
        {
            // Logs in first if needed, and posts only after a successful login.
            if (FacebookHelper.instance.twitterInstance.isUserLoggin() == false)
            {
                StartLoadingIndicator();
                FacebookHelper.instance.twitterInstance.Login(delegate(bool IsUserLogedIn)
                {
                    StopLoadingIndicator();
                    if (IsUserLogedIn)
                        OnSuccessfullyTwittwePost();
                });
            }
            else
            {
                OnSuccessfullyTwittwePost();
            }
        }
        else
        {
            GameController.instance.DisableTouchForDelay(0.6f);
            GameController.instance.ShowMessage("txt_note", "common_msg_1", false);
        }
    }

    void OnSuccessfullyTwittwePost()
    {
        {
            StartLoadingIndicator();
            string headline = LocaleManager.instance.GetLocaleString("txt_tweetpost_level_complete");
            headline = headline.Replace( "###", LevelNo.ToString());
            string shareLink = headline + " " + Constants.TWITTERLINK;
            // The button is disabled while the dialog is open to block a second post, and it is
            // re-enabled only if the post fails.
            transform.Find("PopUpBox/Buttons/btn-TWShare").GetComponent<Collider2D>().enabled = false;
            FacebookHelper.instance.twitterInstance.PostDialog(shareLink, delegate(bool isShare)
            {
                StopLoadingIndicator();
                if (isShare)
                {
                    // Picks the fill step by blocks of 15 unlocked levels: level 15 gives index 1
                    // and level 16 gives index 2. The step times ten is taken off the saved
                    // dragonBar value, floored at 0, saved locally and passed to
                    // WebCallBack.Set_StoreData.
                    int index = Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15f);
                    float fillVal = (Constants.onFireBarFillValue[index] )*10 ;
                    float currentVal = PlayerPrefs.GetFloat("dragonBar",1);
                    currentVal -= fillVal;
                    if (currentVal <= 0)
                        currentVal = 0;
                    PlayerPrefs.SetFloat("dragonBar",currentVal);
                    WebCallBack.instance.Set_StoreData("dragonBar", PlayerPrefs.GetFloat("dragonBar").ToString());
                    PlayerPrefs.Save();
                    transform.Find("PopUpBox/Buttons/btn-TWShare").GetComponent<Collider2D>().enabled = false;
                    transform.Find("PopUpBox/Buttons/btn-TWShare/img-disable").gameObject.SetActive(true);

                    PlayerPrefs.SetInt("TWLevelCompletedShare", 1);
                }
                else
                {
                    transform.Find("PopUpBox/Buttons/btn-TWShare").GetComponent<Collider2D>().enabled = true;
                }
            });
        }
    }
}
