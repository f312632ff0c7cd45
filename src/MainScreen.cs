/*
 * Runs the main menu. It picks the regular or birthday button container, keeps the locale, the
 * language label and the Facebook button in step, and turns 2D raycast hits on named buttons into
 * actions. Startup order matters: Awake caches the first child, OnEnable sets the active container
 * before ShowFacebookBtn reads it, and Start then runs callRegionPopup. In regional mode that
 * shows a loading bar and finishes in AfterLoading; otherwise it unlocks orientation and checks
 * the mega bonus at once. Play opens the episode screen, or goes straight into level 1 on a first
 * launch, and then despawns this menu.
 */
using System.Collections;
using UnityEngine;

public class MainScreen : MonoBehaviour
{
    private GameObject Server_Friend;
    private GameObject LoadingBar;
    public AudioClip PlayButtonSound;

    private Transform ThisTransform;

    public static int UnlockEpisod = 0;
    /// <summary>
    /// True until the first OnEnable finishes, so that first enable can skip the mega bonus check
    /// in regional mode, where AfterLoading schedules it instead.
    /// </summary>
    bool FirstLanchForMegabonus;
    private int CurrentPagingToDisaplay = 1;
    bool Firstlaunch = true;
    /// <summary>
    /// Holds the menu buttons; ShowFacebookBtn looks up btn-connect in it, so it must be set before
    /// that call.
    /// </summary>
    private Transform currentActiveContainer;

    private void Awake()
    {
        if (Firstlaunch)
        {
            Firstlaunch = false;
        }
        FirstLanchForMegabonus = true;
        // Every FindChild for menu buttons goes through this first child.
        ThisTransform = transform.GetChild(0);
    }

    private void callRegionPopup()
    {
        // The background variant follows the same test as the container choice below.
        if (Constants.instance.isRegionalLanugageEnabled || (InappLocalizeManager.instance != null && InappLocalizeManager.instance.DoSupportInappLocalize()))
        {
            GameController.instance.changeBG(true);
        }
        else
        {
            GameController.instance.changeBG(false);
        }
        if (Constants.instance.isRegionalLanugageEnabled)
        {
            ThisTransform.FindChild("container_regular").gameObject.SetActive(true);
            ThisTransform.FindChild("container_birthday").gameObject.SetActive(false);
            currentActiveContainer = ThisTransform.FindChild("container_regular");
            // On the first regional launch the locale is forced to EN before AfterLoading shows
            // the picker; later launches keep the saved locale only if it is one of the five
            // listed.
            if (PlayerPrefs.GetInt("firstLaunch_Regional", 0) == 0)
            {
                if (LocaleManager.instance.currentLocale != LocaleManager.Locales.EN)
                {
                    LocaleManager.instance.ChangeLocale(LocaleManager.Locales.EN);
                }
            }
            else
            {
                if (LocaleManager.instance.currentLocale != LocaleManager.Locales.EN
                    && LocaleManager.instance.currentLocale != LocaleManager.Locales.GUJ
                    && LocaleManager.instance.currentLocale != LocaleManager.Locales.HIN
                    && LocaleManager.instance.currentLocale != LocaleManager.Locales.MTH
                    && LocaleManager.instance.currentLocale != LocaleManager.Locales.PAN)
                {
                    LocaleManager.instance.ChangeLocale(LocaleManager.Locales.EN);
                }
            }
            ThisTransform.FindChild("btn-language").gameObject.SetActive(true);
            // Touch stays off for 4 s, covering the 3 s until AfterLoading runs.
            GameController.instance.DisableTouchForDelay(4);
            GameController.instance.PushWindow(GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar_ind"));
            Invoke("AfterLoading", 3);
        }
        else
        {
            if (InappLocalizeManager.instance != null && InappLocalizeManager.instance.DoSupportInappLocalize())
            {
                ThisTransform.FindChild("container_regular").gameObject.SetActive(true);
                ThisTransform.FindChild("container_birthday").gameObject.SetActive(false);
                currentActiveContainer = ThisTransform.FindChild("container_regular");
            }
            else
            {
                ThisTransform.FindChild("container_regular").gameObject.SetActive(false);
                ThisTransform.FindChild("container_birthday").gameObject.SetActive(true);
                currentActiveContainer = ThisTransform.FindChild("container_birthday");
            }
            // Without regional languages, GUJ, MTH and PAN fall back to EN, while HIN is kept.
            if (LocaleManager.instance.currentLocale == LocaleManager.Locales.GUJ
                || LocaleManager.instance.currentLocale == LocaleManager.Locales.MTH
                || LocaleManager.instance.currentLocale == LocaleManager.Locales.PAN)
            {
                LocaleManager.instance.ChangeLocale(LocaleManager.Locales.EN);
            }
            ThisTransform.FindChild("btn-language").gameObject.SetActive(false);
            OrientationDetector.DoAllowLandscapeOrientation = true;
            OrientationDetector.instance.UnlockOrientation(true);
            // Marking the regional first launch as done here means a later switch to regional mode
            // skips the forced language picker.
            PlayerPrefs.SetInt("firstLaunch_Regional", 1);
            CancelInvoke("CallCheckForMegaBonus");
            Invoke("CallCheckForMegaBonus", 0.1f);
        }
    }

    private void Start()
    {
        // Start runs after OnEnable, so the container choice in callRegionPopup repeats the one
        // OnEnable already made.
        Application.targetFrameRate = 60;
        GameController.instance.UpdateGameCurrencyFromConstans();
        callRegionPopup();
        if (PlayerPrefs.GetInt("ShowChristmasBanner", 0) == -1)
        {
            ThisTransform.FindChild("btn-spotad").gameObject.SetActive(false);
        }
        // newUser is written only once: 1 if the player is still on level 1 at that point,
        // otherwise 0.
        if (PlayerPrefs.GetInt("newUser", -1) == -1)
        {
            if (GameController.LastUnlockedLevel == 1)
            {
                PlayerPrefs.SetInt("newUser", 1);
            }
            else
            {
                PlayerPrefs.SetInt("newUser", 0);
            }
        }
        if (GameEditor.withCreator)
        {
            GameObject go = new GameObject("CopyLevels");
            go.transform.parent = transform;
            go.AddComponent<CopyLevels>();
        }
        GameController.instance.GoogleAnalyticsLogScreens("Main Menu");
        // The guard keeps a missing EpisodeScreen from throwing; when present, its canvas is bound
        // to the main camera.
        if (transform.parent.FindChild("EpisodeScreen") != null)
            transform.parent.FindChild("EpisodeScreen").GetComponent<Canvas>().worldCamera = Camera.main;
    }

    private void CallCheckForMegaBonus()
    {
        GameController.instance.CheckForMegaBonus();
    }

    private void OnGUI()
    {
        if (Input.GetKeyUp(KeyCode.A))
        {
            // Saves a screenshot at twice the screen resolution when A is released.
            Application.CaptureScreenshot("temp.png", 2);
        }
    }

    void OnEnable()
    {
        // These are static events, so OnDisable must remove each handler added here or a disabled
        // menu would keep receiving calls.
        Gesture.onTouchDownE += OnTouchDownEvent;
        Gesture.onMouse1DownE += OnTouchDownEvent;
        Gesture.onTouchUpE += OnTouchUpEvent;
        Gesture.onMouse1UpE += OnTouchUpEvent;
        spotAdmanager.OnSpotadStatusChange += spotadStatusChange;

        // Applies the current spot-ad status right away, so the button is correct without waiting
        // for the event.
        spotadStatusChange(spotAdmanager.SpotAdStatus);
        // OnEnable runs before Start, and ShowFacebookBtn below needs currentActiveContainer, so
        // the container is chosen here too.
        if (Constants.instance.isRegionalLanugageEnabled || (InappLocalizeManager.instance != null && InappLocalizeManager.instance.DoSupportInappLocalize()))
        {
            ThisTransform.FindChild("container_regular").gameObject.SetActive(true);
            ThisTransform.FindChild("container_birthday").gameObject.SetActive(false);
            currentActiveContainer = ThisTransform.FindChild("container_regular");
        }
        else
        {
            ThisTransform.FindChild("container_regular").gameObject.SetActive(false);
            ThisTransform.FindChild("container_birthday").gameObject.SetActive(true);
            currentActiveContainer = ThisTransform.FindChild("container_birthday");
        }
        LocaleManager.OnLocaleChangedEvent += OnLanguageChanged;
        GameServices.OnLoginResponse += HandleOnLoginResponse;
        if (Constants.ISFACEBOOKAVAILABLE)
        {
            FacebookHelper.OnFBLoginResponse += HandleOnFBLoginResponse;
        }
        ShowFacebookBtn();

        // The Facebook friends button stays hidden until FirstApplaunchBtn is set, and then also
        // needs Facebook and the friend list enabled.
        if (PlayerPrefs.GetInt("FirstApplaunchBtn", 0) == 0)
        {
            ThisTransform.FindChild("BottomButtons/btn-fbfriends").gameObject.SetActive(false);
        }
        else
        {
            if (Constants.ISFACEBOOKAVAILABLE && Constants.EnableFacebookFriendList)
            {
                ThisTransform.FindChild("BottomButtons/btn-fbfriends").gameObject.SetActive(true);
            }
        }

        // Each schedule cancels the previous one, so at most one CallCheckForMegaBonus is pending;
        // on the first regional enable the check waits for AfterLoading.
        if (FirstLanchForMegabonus)
        {
            if (!Constants.instance.isRegionalLanugageEnabled)
            {
                CancelInvoke("CallCheckForMegaBonus");
                Invoke("CallCheckForMegaBonus", 0.1f);
            }
        }
        else
        {
            CancelInvoke("CallCheckForMegaBonus");//Check For MEga Bonus Display
            Invoke("CallCheckForMegaBonus", 0.10f);
        }
        FirstLanchForMegabonus = false;
        //For Christmas
        if (PlayerPrefs.GetInt("ShowChristmasBanner", 0) == -1)
        {
            if (ThisTransform.FindChild("btn-spotad"))
                ThisTransform.FindChild("btn-spotad").gameObject.SetActive(false);
        }
    }

    private void spotadStatusChange(int obj)
    {
        // Shows btn-spotad only while ShowChristmasBanner is 0; OnEnable and Start also hide it
        // when the preference is -1.
        if (PlayerPrefs.GetInt("ShowChristmasBanner", 0) == 0)  // 0 for show 1 for no 
            transform.FindChild("thisTransform/btn-spotad").gameObject.SetActive(true);
        else
            transform.FindChild("thisTransform/btn-spotad").gameObject.SetActive(false);
    }

    private void OnLanguageChanged(LocaleManager.Locales obj)
    {
        tk2dSprite ddlbl = ThisTransform.FindChild("btn-language").GetChild(0).GetComponent<tk2dSprite>();
        // Sprite names match the locale enum names, except EN, which uses ENG; Locales.HIN selects
        // sprite HIN.
        if (obj == LocaleManager.Locales.EN)
        {
            ddlbl.SetSprite("ENG");
        }
        else
        {
            ddlbl.SetSprite("" + obj);
        }
    }

    /// <summary>
    /// Runs 3 s after callRegionPopup pushed the loading bar, and first closes the top window.
    /// </summary>
    private void AfterLoading()
    {
        GameController.instance.OnCloseButtonPressed(true);
        // First regional launch: the locale is reset to EN, the new language picker opens, and the
        // flag is set so this happens once.
        if (PlayerPrefs.GetInt("firstLaunch_Regional", 0) == 0)
        {
            if (LocaleManager.instance.currentLocale != LocaleManager.Locales.EN)
            {
                LocaleManager.instance.ChangeLocale(LocaleManager.Locales.EN);
            }
            GameController.instance.PushWindow(GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_selectlanguage_ind_new"));
            PlayerPrefs.SetInt("firstLaunch_Regional", 1);
        }
        else
        {
            // Later launches restore touch, allow landscape, refresh the language label, then
            // check the mega bonus at 0.1 s and the daily reward at 0.5 s.
            GameController.instance.EnableTouch();
            OrientationDetector.DoAllowLandscapeOrientation = true;
            OrientationDetector.instance.UnlockOrientation(true);
            OnLanguageChanged(LocaleManager.instance.currentLocale);
            CancelInvoke("CallCheckForMegaBonus");
            Invoke("CallCheckForMegaBonus", 0.1f);
            Invoke("CallDailyRewrad", 0.5f);
        }
    }

    private void CallDailyRewrad()
    {
        // The daily spin opens only with no window on the stack, the bonus flag set and the last
        // unlocked level above 10; clearing the flag prevents a second popup.
        if (GameController.instance.PeekWindow() == null && s_Energy.instance.ShowDailyBonus && GameController.LastUnlockedLevel > 10)
        {
            s_Energy.instance.ShowDailyBonus = false;
            GameObject go = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_DailySpin");
            GameController.instance.PushWindow(go);
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // Regaining focus re-checks the mega bonus, cancelling any check still pending.
            CancelInvoke("CallCheckForMegaBonus");
            Invoke("CallCheckForMegaBonus", 0.1f);

        }
    }

    void OnDisable()
    {
        // Mirrors OnEnable subscription for subscription; keep the two lists in step.
        Gesture.onTouchDownE -= OnTouchDownEvent;
        Gesture.onMouse1DownE -= OnTouchDownEvent;
        Gesture.onTouchUpE -= OnTouchUpEvent;
        Gesture.onMouse1UpE -= OnTouchUpEvent;
        LocaleManager.OnLocaleChangedEvent -= OnLanguageChanged;
        spotAdmanager.OnSpotadStatusChange -= spotadStatusChange;
        GameServices.OnLoginResponse -= HandleOnLoginResponse;
        if (Constants.ISFACEBOOKAVAILABLE)
        {
            FacebookHelper.OnFBLoginResponse -= HandleOnFBLoginResponse;
        }
    }

    private void OnTouchUpEvent(Vector2 pos)
    {
    }

    private void OnTouchDownEvent(Vector2 pos)
    {
        // Casts from the UI camera through the touch point, up to 10 units, and dispatches on the
        // name of the collider hit.
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        RaycastHit2D hit2d = Physics2D.Raycast(ray.origin, ray.direction, 10);
        if (hit2d.collider != null)
        {
            if (hit2d.collider.name == "btn-Play")
            {
                // Each button checks touch availability and then disables touch for 0.6 s, so a
                // burst of taps acts once; the action runs after a delay while the touch effect
                // plays.
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    // Stops a running iTween and resets the scale, so the button is not left
                    // part-way through a scale tween.
                    if (hit2d.transform.GetComponent<iTween>())
                    {
                        iTween.Stop(hit2d.transform.gameObject);
                        hit2d.transform.localScale = Vector3.one;
                    }
                    GameController.instance.AddButtonTouchEffect(hit2d.transform, PlayButtonSound, true);
                    StartCoroutine("OnPlayButtonPressed");
                }
            }
            else if (hit2d.collider.name == "btn-connect")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(hit2d.transform, true);
                    Invoke("OnFBLogin", 0.3f);
                }
            }
            else if (hit2d.collider.name == "btn-spotad")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(hit2d.transform, true);
                    Invoke("OnspotAdClick", 0.3f);
                }
            }
            else if (hit2d.collider.name == "btn-language")
            {
                if (GameController.instance.isTouchAvailable())
                {
                    GameController.instance.DisableTouchForDelay(0.6f);
                    GameController.instance.AddButtonTouchEffect(hit2d.transform, true);
                    Invoke("OnLanguagePressed", 0.5f);
                }

            }
        }
    }

    private void OnLanguagePressed()
    {
        GameObject go;
        if (Constants.instance.isRegionalLanugageEnabled)
        {
            go = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_selectlanguage_ind");
        }
        else
        {
            go = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_selectlanguage");
        }
        GameController.instance.PushWindow(go);
        GameController.instance.DisableTouchForDelay(0.6f);
    }
    private void OnspotAdClick()
    {
        GameObject spotbanner = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_Spotbanner");
        GameController.instance.PushWindow(spotbanner);
        // Status 1 shows the ICP banner for CA or CAD country codes and Christmas elsewhere;
        // status 2 always shows ICP; any other status leaves banner unset.
        if (spotAdmanager.SpotAdStatus == 1)
        {

            if (GameController.instance.CountryCode == "CA" || GameController.instance.CountryCode == "CAD")
            {
                spotbanner.GetComponent<s_SpotBanner>().banner = "ICP";
            }
            else
            {
                spotbanner.GetComponent<s_SpotBanner>().banner = "Christmas";
            }
        }
        else if (spotAdmanager.SpotAdStatus == 2)
        {
            spotbanner.GetComponent<s_SpotBanner>().banner = "ICP";
        }
    }
    private void Display_Server_Friend(int Current_Episodeno)
    {
        if (Constants.EnableFacebookFriendList && FacebookHelper.instance.isUserLoggedIn())
        {
            Transform tempTransform = ThisTransform.FindChild("MainGlobe/btn-Play");
            // Episode n spans levels (n-1)*15+1 to n*15, so episode 3 covers 31 to 45.
            int StartLevel = ((Current_Episodeno - 1) * 15) + 1;
            int EndLevel = (Current_Episodeno * 15);

            if (Server_Friend != null)
            {
                Destroy(Server_Friend);
                Server_Friend = null;
            }
            System.Collections.Generic.List<FacebookHelper.ServerFriendsData> temp =
               FacebookHelper.instance.lstServerFriendData.FindAll(f => (f.LastUnlockLevel >= StartLevel && f.LastUnlockLevel <= EndLevel));
            // A badge is only shown when a stored server user id differs from the default.
            if (temp.Count > 0 && PlayerPrefs.GetString("ServerUserId", "1111111") != "1111111")
            {
                int rand = 0;
                // Several matches use the multi-friend prefab and show one chosen at random;
                // Random.Range(0, Count) stays within the list.
                if (temp.Count > 1)
                {
                    rand = Random.Range(0, temp.Count);
                    Server_Friend = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBMultiFriend", true);
                }
                else
                {
                    Server_Friend = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBSingleFriend", true);
                }
                if (Server_Friend != null)
                {
                    Server_Friend.name = "FB_CurrentEpisode_" + Current_Episodeno;
                    if (Server_Friend.GetComponent<BoxCollider2D>())
                    {
                        // Touches are matched by collider name, so a collider on the badge could
                        // be hit in place of btn-Play.
                        Destroy(Server_Friend.GetComponent<BoxCollider2D>());
                    }
                    Server_Friend.transform.parent = tempTransform;
                    Server_Friend.transform.localPosition = new Vector3(0, 1f, -0.1f);

                    // Uses the cached photo if it is loaded; otherwise s_FBImageUpdate is given
                    // the friend id.
                    if (temp[rand].isImageLoaded)
                    {
                        Server_Friend.transform.FindChild("FBLevelFRImg").GetComponent<Renderer>().material.mainTexture = temp[rand].photoTexture;
                    }
                    else
                    {
                        Server_Friend.transform.FindChild("FBLevelFRImg").gameObject.AddComponent<s_FBImageUpdate>().id = temp[rand].id;
                    }
                }
            }
            else
            {  //Not Get Data For Server_Friend
                Invoke("Check_Display_Server_Friend", 2);
            }
        }
    }

    private void Check_Display_Server_Friend()
    {
    }

    private void OnLeaderBoardPressed()
    {
    }

    private void HandleOnLoginResponse(bool arg1, string arg2)
    {
        if (arg1)
            arg1 = false;
        else
            arg1 = true;
    }

    private IEnumerator OnPlayButtonPressed()
    {
        // Waits 0.5 s so the button effect plays before screens change.
        yield return new WaitForSeconds(0.5f);
        bool LoadFirstLevel = false;
        // GameLaunchedFirstTime is set on the first press whatever the level, so only that press
        // can go straight to level 1.
        if (PlayerPrefs.GetInt("GameLaunchedFirstTime", 0) == 0)
        {
            PlayerPrefs.SetInt("GameLaunchedFirstTime", 1);
            if (GameController.LastUnlockedLevel == 1)
            {
                LoadFirstLevel = true;
            }
        }
        // load first level automatically if  GameController.LastUnlockedLevel = 1 
        if (LoadFirstLevel)
        {
            Constants.LevelNo = "1";
            // Energy is deducted only when at least one deduction slot's worth is available.
            if (int.Parse(Constants.LevelNo) >= 1 && s_Energy.Energy >= s_Energy.EnergyDecuctionSlot)
            {
                GameController.instance.DeductEnergy();
            }
            GameController.instance.PushScreen("EpisodeScreen");
            transform.parent.FindChild("EpisodeScreen/EpisodeContainer/common_elements").gameObject.SetActive(true);
            transform.parent.FindChild("EpisodeScreen/EpisodeContainer/BottomButtons").gameObject.SetActive(true);
            // GamePlay is spawned only if no object by that name exists; it is pushed over the
            // episode screen, and the menu is despawned 0.3 s later.
            if (GameObject.Find("GamePlay") == null)
            {
                GameController.instance.SpawnUIScreen("GamePlay", false);
            }
            GameController.instance.PushScreen("GamePlay");
            yield return new WaitForSeconds(0.3f);
            GameController.instance.DespawnUIScreen(transform);
        }
        else
        {
            transform.parent.FindChild("EpisodeScreen").GetComponent<Canvas>().worldCamera = Camera.main;
            GameObject go = GameController.instance.SpawnUIScreen("EpisodeScreen");

            s_episodeScreen.IsSpecialMode = false;
            // Opens the episode of the last unlocked level, ceil(level/15): level 46 opens episode
            // 4. IsSpecialMode is cleared first.
            go.GetComponent<s_episodeScreen>().Current_Episodno = Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15);
            go.GetComponent<FB_LevelSelect>().Current_Episodeno = Mathf.CeilToInt(float.Parse(GameController.LastUnlockedLevel.ToString()) / 15);
            GameController.instance.PushScreen("EpisodeScreen");
            yield return new WaitForSeconds(0.2f);
            // Common elements and bottom buttons are enabled 0.2 s after the push, then the menu
            // is despawned.
            go.transform.FindChild("EpisodeContainer/common_elements").gameObject.SetActive(true);
            go.transform.FindChild("EpisodeContainer/BottomButtons").gameObject.SetActive(true);
            GameController.instance.DespawnUIScreen(transform);
        }
    }

    public void ShowFacebookBtn()
    {
        GameObject fbbtn = currentActiveContainer.FindChild("Buttons/btn-connect").gameObject;
        // Hides the connect button when logged in, or when online and the saved isUserLoggedin
        // flag is 1, and shows it otherwise; it is always hidden when Facebook is unavailable.
        if (Constants.ISFACEBOOKAVAILABLE)
        {
            if (FacebookHelper.instance.isUserLoggedIn())
            {
                fbbtn.SetActive(false);
            }
            else if (GameController.instance.isInternetAvailable() && PlayerPrefs.GetInt("isUserLoggedin", 0) == 1)
            {
                fbbtn.SetActive(false);
            }
            else
            {
                fbbtn.SetActive(true);
            }
        }
        else
        {
            fbbtn.SetActive(false);
        }
    }

    private void HandleOnFBLoginResponse()
    {
        ShowFacebookBtn();
    }

    private void StartLoadingIndicator()
    {
        if (LoadingBar == null)
        {
            LoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar");
            LoadingBar.transform.position = new Vector3(0, 0, -9.5f);
            LoadingBar.transform.parent = transform;
            StartCoroutine("StartThresholdTimer");
        }
    }

    private IEnumerator StartThresholdTimer()
    {

        // Uses real time, so the 10 s timeout ignores Time.timeScale; when it runs out, touch is
        // re-enabled and the bar removed.
        float pauseTime = Time.realtimeSinceStartup + 10.0f;
        while (Time.realtimeSinceStartup < pauseTime)
            yield return 0;
        GameController.instance.EnableTouch();
        StopLoadingIndicator();
    }

    private void StopLoadingIndicator()
    {
        if (LoadingBar != null)
        {
            // Stopping the timer along with the bar keeps it from re-enabling touch later.
            StopCoroutine("StartThresholdTimer");
            Destroy(LoadingBar);
            LoadingBar = null;
        }
    }

    private void OnFBLogin()
    {
        if (GameController.instance.isInternetAvailable())
        {
            // The login callback always removes the loading bar, and logs an analytics event only
            // on success.
            FacebookHelper.instance.Login(
                delegate (bool IsUserLogedIn)
                {
                    StopLoadingIndicator();
                    if (IsUserLogedIn)
                        GameController.instance.LogFlurryEvent(
                                "Social",
                                "2_Facebook_Login_From",
                                "Main_Screen"
                               );
                }
                );
        }
        else
        {
            GameController.instance.ShowMessage(true);
        }
    }

    private void OnFbInviteFriends()
    {
        // Touch pauses for 0.6 s even when nothing opens; the invite popup needs both a connection
        // and a logged-in user.
        GameController.instance.DisableTouchForDelay(0.6f);
        if (GameController.instance.isInternetAvailable() && FacebookHelper.instance.isUserLoggedIn())
        {
            GameObject InviteFb = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBInviteFriends");
            InviteFb.GetComponent<s_FBInviteFriends>().LoadInviteFriendsData(false);
            GameController.instance.PushWindow(InviteFb);
        }
    }

    private void OnFbFriends()
    {
        // Offline, a note is shown; online, the send-life popup opens if the user is logged in,
        // otherwise Facebook login starts.
        if (GameController.instance.isInternetAvailable())
        {
            if (FacebookHelper.instance.isUserLoggedIn())
            {
                GameObject SendFbGameObject = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBSendLife");
                GameController.instance.PushWindow(SendFbGameObject);
            }
            else
            {
                OnFBLogin();
            }
        }
        else
        {
            GameController.instance.ShowMessage("txt_note", "common_msg_1");
        }
    }
}
