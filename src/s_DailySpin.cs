/*
 * Runs a daily pick-a-balloon popup that fills a bar stored under the PlayerPrefs key dragonBar.
 * Start shuffles nine values onto balloons balloon_0 to balloon_8, shows the stored bar, and logs
 * a retention analytics event based on the days since first launch. A tap on a balloon's enable
 * collider starts OnBalloonPressed. It acts only on the first pick, flies an effect toward the
 * bar, subtracts a per-episode amount times the balloon's number from the bar scale and saves the
 * result. Afterwards the popup either offers a one-time Twitter share worth 5 coins or closes;
 * during the share a loading indicator times out after 10 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class s_DailySpin : MonoBehaviour {

    Transform thisTransform;
    public Sprite star1;
    public Sprite star2;
    public Sprite star3;
    public Transform BalloonContainer;
    /// <summary>
    /// Set by the first balloon handled, so later picks in the same popup do nothing.
    /// </summary>
    bool PressedBallon = false;
    public Transform Clickparticle;
    public Transform cross;   
    public AudioClip Wrong_ballon;
    public AudioClip ballon_tap;
    public AudioClip right_balloon;
    GameObject LoadingBar;
    public Transform dragonBar;
    public TextMesh dragonBarValue;

    /// <summary>
    /// Nine values, one per balloon; Start writes lstShuffle[i] to balloon_i, so the count must
    /// match the balloon children.
    /// </summary>
    List<int> lstShuffle=new List<int>(){ 5, 5, 5, 7, 7, 10, 10, 12, 15 };

    void Awake()
    {
        thisTransform = transform.FindChild ("PopupBox");
    }

    void OnEnable ()
    {
        Gesture.onTouchDownE += OnTouchDownEvent;
        Gesture.onMouse1DownE += OnTouchDownEvent;
        OrientationDetector.OnOrientationChanged += OnOnrientationChange;
    }

    void OnOnrientationChange(ScreenOrientation obj)
    {
    }

    void Orientation()
    {
    }

    /// <summary>
    /// Maps days since first launch to an analytics label: above 30, then five-day bands down to
    /// 11-15, then one label each for 1 to 10. Example: 13 falls in the 11-15 band; 0 or a negative
    /// value gives an empty string, which Start treats as no event.
    /// </summary>
    string DayCalculation(int days)
    {
        string NotificationText = string.Empty;
        if(days>30)
        {
            NotificationText = "User_Come_More_Than_30_Day_For_Daily_Reward";
        }
        else if(days<=30 && days>=26)
        {
            NotificationText = "User_Come_From_26_To_30_Day_For_Daily_Reward";
        }
        else if(days<=25 && days>=21)
        {
            NotificationText = "User_Come_From_21_To_25_Day_For_Daily_Reward";
        }
        else if(days<=20 && days>=16)
        {
            NotificationText = "User_Come_From_16_To_20_Day_For_Daily_Reward";
        }
        else if(days<=15 && days>=11)
        {
            NotificationText = "User_Come_From_11_To_15_Day_For_Daily_Reward";
        }
        else
        {
            switch (days)
            {
            case 1:
                NotificationText = "User_Come_1st_Day_For_Daily_Reward";
                break;
            case 2:
                NotificationText = "User_Come_2nd_Day_For_Daily_Reward";
                break;
            case 3:
                NotificationText = "User_Come_3rd_Day_For_Daily_Reward";
                break;
            case 4:
                NotificationText = "User_Come_4th_Day_For_Daily_Reward";
                break;
            case 5:
                NotificationText = "User_Come_5th_Day_For_Daily_Reward";
                break;
            case 6:
                NotificationText = "User_Come_6th_Day_For_Daily_Reward";
                break;
            case 7:
                NotificationText = "User_Come_7th_Day_For_Daily_Reward";
                break;
            case 8:
                NotificationText = "User_Come_8th_Day_For_Daily_Reward";
                break;
            case 9:
                NotificationText = "User_Come_9th_Day_For_Daily_Reward";
                break;
            case 10:
                NotificationText = "User_Come_10th_Day_For_Daily_Reward";
                break;
            }
        }
        return NotificationText;
    }

    void Start()
    {

        // The shuffled order decides which number each balloon hides.
        lstShuffle = FacebookHelper.instance.ShuffleGenericList<int>(lstShuffle);
        Transform obj1=null;
        for(int i=0;i<lstShuffle.Count;i++)
        {
            obj1 = BalloonContainer.FindChild("balloon_"+i);
            // Values 1, 2 and 3 swap in the star1, star2 or star3 sprite; a value of 0 blanks the
            // count, hides the ball and moves the shared cross marker onto that balloon.
            if(lstShuffle[i]==1)
            {
                obj1.FindChild("disable/img-dragonBall").GetComponent<SpriteRenderer>().sprite = star1;
            }
            else if(lstShuffle[i]==2)
            {
                obj1.FindChild("disable/img-dragonBall").GetComponent<SpriteRenderer>().sprite = star2;
            }
            else if(lstShuffle[i]==3)
            {
                obj1.FindChild("disable/img-dragonBall").GetComponent<SpriteRenderer>().sprite = star3;
            }

            obj1.FindChild("disable/txt-count").GetComponent<TextMesh>().text=lstShuffle[i]+string.Empty;
            if(lstShuffle[i]==0)
            {
                    obj1.FindChild("disable/txt-count").GetComponent<TextMesh>().text=string.Empty;
                    obj1.FindChild("disable/img-dragonBall").gameObject.SetActive(false);
                    cross.SetParent(obj1.FindChild("disable"));
                    cross.localPosition = obj1.FindChild("disable").localPosition;
                cross.gameObject.SetActive(true);
                cross.localScale = Vector3.one;
            }
        }

        // The bar scale runs from 1 down to 0 as the bar fills and defaults to 1; the label shows
        // the filled percent.
        float scaleVal=PlayerPrefs.GetFloat("dragonBar",1.0f);
        dragonBar.localScale = new Vector3(scaleVal,1,1);
        dragonBarValue.text =(getPercentOfVal(scaleVal)+"%").ToString();

        int CurrentTimeStamp = s_Energy.instance.GetCurrentTimeStamp ();
        int FirstLaunchTimeStamp = 0;
        // A missing or unparsable FirstLaunchTimeStamp leaves 0 and skips the event.
        int.TryParse (PlayerPrefs.GetString ("FirstLaunchTimeStamp", string.Empty), out FirstLaunchTimeStamp);
        if (FirstLaunchTimeStamp > 0) {
            // Elapsed days are rounded up: 90000 s is 1.04 days, giving 2; a difference of 0 s
            // gives 0 and no event.
            int DayDifference = Mathf.CeilToInt ((float.Parse(CurrentTimeStamp - FirstLaunchTimeStamp + string.Empty))/86400.0f);
            if(DayDifference != 0)
            {
                string TitleText = DayCalculation (DayDifference);
                if (TitleText != string.Empty) 
                {
                    GameController.instance.LogFlurryEvent ("Retention_Reward_By_Notification_After_Few_Days_Reward_Taken", "2_Daily_Spin", TitleText);
                }
            }
        }

        GameController.instance.GoogleAnalyticsLogScreens ("Daily Reward");
    }

    /// <summary>
    /// Converts a bar scale to the filled percent, rounded down: a scale of 0.25 gives 75.
    /// </summary>
    int getPercentOfVal(float scaleVal)
    {
        float value =  (100.0f-(scaleVal*100.0f)); 
        return Mathf.FloorToInt(value);
    }

    void OnDisable()
    {
        Gesture.onTouchDownE -= OnTouchDownEvent;
        Gesture.onMouse1DownE -= OnTouchDownEvent;
        OrientationDetector.OnOrientationChanged -= OnOnrientationChange;
    }

    private void OnTouchDownEvent(Vector2 pos)
    {
        Ray rayOrigin = GameController.instance.UICamera.ScreenPointToRay (pos);
        // A 2D ray from the UI camera, up to 10 units long, picks the target by collider name; any
        // collider whose name contains enable counts as a balloon, and its parent is the balloon
        // passed on.
        RaycastHit2D hit = Physics2D.Raycast(rayOrigin.origin,rayOrigin.direction, 10);
        if(hit.collider != null)
        {
            if(hit.collider.name == "btn-close-reward")
            {
                if(GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(hit.transform,true);
                    Invoke("OnCloseButtonPressed",GameController.instance.Invokedelay);
                }
            }
            else if(hit.collider.name == "btn-TWShare")
            {
                if(GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.7f);
                    GameController.instance.AddButtonTouchEffect(hit.transform,true);
                    Invoke("OnTWShare",0.5f);
                }
            }
            else if(hit.collider.name.Contains("enable"))
            {
                if(GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(hit.transform.parent,true);
                    StartCoroutine(OnBalloonPressed(hit.transform.parent));
                }
            }
        }
    }

    IEnumerator OnBalloonPressed(Transform Balloon)
    {
        // Waits 0.5 s before acting; the PressedBallon guard then lets only the first pick
        // through.
        yield return new WaitForSeconds(0.5f);
        if(!PressedBallon)
        {
            Transform Dragon=dragonBar.parent;
            // The collection effect is spawned at the balloon, 0.5 units toward negative z, and
            // SlerpTest2 moves it from half a unit above that point toward the bar's disabledBall.
            GameObject candySmall = GameController.instance.SpawnPrefabFromResources("Particles/Prefabs/demo particles/dragon icon effects/dragon-ball collection",true);
            candySmall.SetLayerRecursively(9);
            candySmall.transform.parent = transform;
            candySmall.transform.position = new Vector3(Balloon.position.x, Balloon.position.y, Balloon.position.z - 0.5f);
            Vector3 point = new Vector3(candySmall.transform.position.x, candySmall.transform.position.y + .5f, candySmall.transform.position.z);
            Vector3 target = Dragon.FindChild("disabledBall").transform.position;
            candySmall.AddComponent<SlerpTest2>();
            candySmall.GetComponent<SlerpTest2>().startAnimation(point, target);
            PressedBallon = true;
            int id=int.Parse(Balloon.name.Split('_')[1]);
            Clickparticle.localPosition=new Vector3(Balloon.transform.localPosition.x,Balloon.transform.localPosition.y,-0.05f);
            // Reveals the balloon: hides its enable cover and star particle, shows its disable
            // side with the count, and places the click particle at the balloon.
            Balloon.FindChild("enable").gameObject.SetActive(false);
            Balloon.FindChild("disable/particle-star_normal").gameObject.SetActive(false);
            Balloon.FindChild("disable").gameObject.SetActive(true);
            Clickparticle.gameObject.SetActive(true);

            // An empty count text marks a balloon with no prize: only the tint and the wrong sound
            // apply, and the bar is left unchanged.
            if(Balloon.FindChild("disable/txt-count").GetComponent<TextMesh>().text==string.Empty)
            {
                Balloon.FindChild("disable").GetComponent<SpriteRenderer>().color=new Color(fValue(28),fValue(188),fValue(224));
                if(GameController.instance.isSoundEnabled)
                GetComponent<AudioSource>().PlayOneShot(Wrong_ballon);
                
            }
            else
            {
                Balloon.FindChild("disable").GetComponent<SpriteRenderer>().color=new Color(fValue(28),fValue(188),fValue(224));
                int dragonCount=int.Parse(Balloon.FindChild("disable/txt-count").GetComponent<TextMesh>().text);
                
                // Episode = last unlocked level / 15 rounded up, e.g. level 16 gives episode 2,
                // which indexes Constants.onFireBarFillValue.
                int episodeNo = Mathf.CeilToInt((float.Parse(GameController.LastUnlockedLevel.ToString()))/15.0f);
                
                float barfillVal = Constants.onFireBarFillValue[episodeNo] * dragonCount;
                
                float scaleVal=PlayerPrefs.GetFloat("dragonBar",1);
                // The bar scale shrinks by fill value × count and a result below 0 is held at 0.
                // Example: scale 1, a fill value of 0.125 and a count of 2 give 0.75, shown as
                // 25%.
                scaleVal -= barfillVal;
                #region threshold check
                if (scaleVal <= 0.0f)
                {
                    scaleVal = 0;
                }
                #endregion

                if(GameController.instance.isSoundEnabled)
                {
                    GetComponent<AudioSource>().PlayOneShot(ballon_tap);
                    GetComponent<AudioSource>().PlayOneShot(right_balloon);
                }
                // Waits 1.1 s before removing the effect and applying the new scale. The scale is
                // then saved to PlayerPrefs, pushed through WebCallBack and flushed with
                // PlayerPrefs.Save.
                yield return new WaitForSeconds(1.1f);
                Destroy(candySmall);
                dragonBar.localScale = new Vector3(scaleVal,1,1);
                dragonBarValue.text =(getPercentOfVal(scaleVal)+"%").ToString();
                PlayerPrefs.SetFloat("dragonBar", scaleVal);
                WebCallBack.instance.Set_StoreData("dragonBar",PlayerPrefs.GetFloat("dragonBar").ToString());
                PlayerPrefs.Save();
            }
            yield return new WaitForSeconds(1.5f);
            // After another 1.5 s the share offer appears only when Twitter is available and
            // TWDailySpinShare is still 0; otherwise the popup closes.
            if (FacebookHelper.instance.isTwitterAvaiable && PlayerPrefs.GetInt("TWDailySpinShare", 0) == 0)
            {
                    thisTransform.FindChild("btn-TWShare").gameObject.SetActive(true);
                    thisTransform.FindChild("btn-close-reward").gameObject.SetActive(true);
            }
            else
            {
                GameController.instance.OnCloseButtonPressed (true);
            }
        }
    }

    /// <summary>
    /// Converts a 0-255 colour channel to Unity's 0-1 range.
    /// </summary>
    private float fValue(float f)
    {
        return f/255.0f;
    }

    void OnCloseButtonPressed()
    {
		    GameController.instance.OnCloseButtonPressed (true);
    }

    void OnTWShare()
    {
        // Without internet a note message is shown. With it, a logged-out user goes through login
        // first, and the post follows only if login succeeds.
        if (FacebookHelper.instance.isInternetAvailable())
        {
            if (!FacebookHelper.instance.twitterInstance.isUserLoggin ())
            {
                StartLoadingIndicator();
                FacebookHelper.instance.twitterInstance.Login (delegate(bool IsUserLogedIn) {
                    StopLoadingIndicator();
                    if (IsUserLogedIn) {
                        OnSuccessfullyTwittwePost();
                    }
                });
            } 
            else 
            {
                OnSuccessfullyTwittwePost();
            }
        } 
        else {
            GameController.instance.DisableTouchForDelay(0.6f);
            GameController.instance.ShowMessage ("txt_note", "common_msg_1", false);
        }
    }

    void OnSuccessfullyTwittwePost()
    {
        StartLoadingIndicator ();
        string Post_msg = LocaleManager.instance.GetLocaleString("txt_tweetpost_daily_reward") + " " + Constants.TWITTERLINK;
        // The share button's collider is off while the dialog is open and is turned back on if no
        // post is made, so a cancel allows another try.
        thisTransform.FindChild("btn-TWShare").GetComponent<Collider2D> ().enabled = false;
        FacebookHelper.instance.twitterInstance.PostDialog (Post_msg, delegate(bool isShare) {
            StopLoadingIndicator ();
            if (isShare) 
            {
                // A completed share adds 5 coins and adds 5 to the FreeCoinStatus count, synced
                // through WebCallBack. It also greys the button and sets TWDailySpinShare to 1 so
                // the offer is not shown again, then closes the popup.
                GameController.Coins += 5;
                GameController.instance.UpdateGameCurrencyFromConstans (0);
                int FreeCoinStatus = PlayerPrefs.GetInt ("FreeCoinStatus", 0);
                FreeCoinStatus += 5;
                PlayerPrefs.SetInt ("FreeCoinStatus", FreeCoinStatus);
                WebCallBack.instance.Set_StoreData ("FreeCoinStatus", PlayerPrefs.GetInt ("FreeCoinStatus").ToString ());
                thisTransform.FindChild("btn-TWShare/img-disable").gameObject.SetActive (true);
                PlayerPrefs.SetInt ("TWDailySpinShare", 1);
                OnCloseButtonPressed ();
            } 
            else 
            {
                thisTransform.FindChild("btn-TWShare").GetComponent<Collider2D> ().enabled = true;
            }
        });
    }

    void StartLoadingIndicator()
    {
        // Only one loading bar exists at a time; its 10 s timeout coroutine is started by name so
        // StopLoadingIndicator can cancel it.
        if (LoadingBar == null) {
            LoadingBar = GameController.instance.SpawnPrefabFromResources ("Prefabs/Popups/LoadingBar", true);
            LoadingBar.transform.parent = transform;
            LoadingBar.transform.position = new Vector3 (0, 0, -9.5f);
            StartCoroutine ("StartThresholdTimer");
        }
    }

    /// <summary>
    /// Timeout for the loading bar: after 10 s of real time, unaffected by timeScale, it re-enables
    /// touch and the share button and removes the bar.
    /// </summary>
    IEnumerator StartThresholdTimer()
    {
        // Store the time at which the login started, plus the interval
        float pauseTime = Time.realtimeSinceStartup + 10f;

        // Loop until that time is reached
        while( Time.realtimeSinceStartup < pauseTime) {
            yield return 0;
        }
		GameController.instance.EnableTouch();
        thisTransform.FindChild("btn-TWShare").GetComponent<Collider2D> ().enabled = true;
        StopLoadingIndicator();
    }

    void StopLoadingIndicator()
    {
        if (LoadingBar != null) {
            Destroy (LoadingBar);
            LoadingBar = null;
            StopCoroutine ("StartThresholdTimer");
        }
    }

    /// <summary>
    /// Visible world width of the orthographic main camera: twice the size times the aspect ratio,
    /// using height/width in Portrait and 15 for other orientations.
    /// </summary>
    float GetScreenWidth()
    {
        if(OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            return (Camera.main.orthographicSize * 2) * ((float)Screen.width/(float)Screen.height);
        }
        else if(OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
        {
            return (Camera.main.orthographicSize * 2) * ((float)Screen.height/(float)Screen.width);
        }
        return 15;
    }

    /// <summary>
    /// Visible world height of the orthographic main camera, twice its size.
    /// </summary>
    float GetScreenHeight()
    {
        return (Camera.main.orthographicSize * 2);
    }
}
