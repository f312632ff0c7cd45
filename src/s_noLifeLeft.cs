/*
 * Runs the out-of-energy popup, which pauses the game and blocks gameplay input while active and
 * shows a countdown until energy returns. Taps are matched by collider name to close, ask Facebook
 * friends, refill with coins or go to the coin shop. Handlers set NoEnergyAction, doOpenShopScreen
 * and popupCloseCalled before closing. OnDisable reads them to either open a shop screen or log
 * how the popup was left. UpdateTimer closes the popup by itself once energy is no longer zero,
 * unless a close is already under way.
 */
using UnityEngine;
using System.Collections;

public class s_noLifeLeft : MonoBehaviour {

    Transform popup_container;

    public TextMesh Energy_Timer;

    float delay = 1.0f;
    /// <summary>
    /// Price of a full refill in coins.
    /// </summary>
    int coinsToRefill = 10;
    bool doOpenShopScreen = false;
    string NoEnergyAction = string.Empty;
    bool isLifeRefilled;
    Transform thisTransform;
    GameObject LoadingBar;
    /// <summary>
    /// Set by every path that starts closing the popup, so UpdateTimer does not call OnCloseClick a
    /// second time.
    /// </summary>
    bool popupCloseCalled = false;


    void Awake()
    {
        // Logs an analytics event with the last unlocked level as its value, once per popup
        // instance.
        GameController.instance.LogFlurryEvent("Energy", "3_Out_Of_Life", GameController.LastUnlockedLevel.ToString());
        thisTransform = transform.FindChild("PopupBox");
    }

    void OnEnable()
    {
        Gesture.onTouchDownE += new Gesture.TouchDownHandler(OnTouchDownEvent);
        Gesture.onMouse1DownE += new Gesture.Mouse1DownHandler(OnTouchDownEvent);

        // Paused here and unpaused in OnDisable, so the pause lasts as long as the popup is
        // enabled.
        GameController.instance.isGamePaused = true;
        if (GamePlay.instance != null) 
        {
            GamePlay.instance.DisableGameInput();
        }

        // The ask-friend button is hidden first and shown again only when both Facebook constants
        // are true.
        thisTransform.FindChild("Buttons/btn-fbaskfriend").gameObject.SetActive(false);

        
        if (Constants.ISFACEBOOKAVAILABLE && Constants.EnableFacebookFriendList)
        {
            thisTransform.FindChild("Buttons/btn-fbaskfriend").gameObject.SetActive(true);
        }
    }
    void Start()
    {
        // Opening with energy above zero closes the popup at once, passing false to
        // OnCloseButtonPressed where the buttons pass true.
        if (s_Energy.Energy == 0)
            StartCoroutine("UpdateTimer");
        else
        {
            popupCloseCalled = true;
            GameController.instance.OnCloseButtonPressed(false);
        }

        GameController.instance.GoogleAnalyticsLogScreens("More Lives");
    }

    void OnDisable()
    {
        Gesture.onTouchDownE -= new Gesture.TouchDownHandler(OnTouchDownEvent);
        Gesture.onMouse1DownE -= new Gesture.Mouse1DownHandler(OnTouchDownEvent);

        GameController.instance.isGamePaused = false;

        
        if (GamePlay.instance != null) 
        {
            GamePlay.instance.EnableGameInput();
        }

        // The shop is spawned from OnDisable, so it appears only once this popup has been closed.
        if (doOpenShopScreen)
        {
            GameObject CashPopup = null;
            // A positive Daysleft picks the sale popup, otherwise the regular shop. The caller is
            // recorded as noLifeLeft on whichever of the two scripts the spawned popup carries.
            if(GameDataManager.instance.Daysleft() > 0)
            {
                CashPopup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_Sale", false); 
            }
            else
            {
                CashPopup = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/ShopScreen", false);
            }
            if (CashPopup.GetComponent<s_ShopScreen>())
                CashPopup.GetComponent<s_ShopScreen>().LastOpenedScreen = "noLifeLeft";
            else if (CashPopup.GetComponent<s_ChristmasSalePopup>())
                CashPopup.GetComponent<s_ChristmasSalePopup>().LastOpenedScreen = "noLifeLeft";

            GameController.instance.PushWindow(CashPopup);
        }
        else
        {
            // A close without a recorded action is logged as Close.
            if (NoEnergyAction == string.Empty)
                NoEnergyAction = "Close";
            GameController.instance.LogFlurryEvent("Energy", "6_Out_Of_Life_Popup_Action", NoEnergyAction);
        }
    }

    void OnTouchDownEvent(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        RaycastHit2D h = Physics2D.Raycast(ray.origin, ray.direction, 10f);

        if (h.collider != null)
        {
            if (h.collider.name == "btn-video" && GameController.instance.isTouchAvailable())
            {
                OnButtonClick(h.collider.transform);
                Invoke("OnVideoClick", GameController.instance.Invokedelay);
            }
            else if (h.collider.name == "btn-close-noEnergy" && GameController.instance.isTouchAvailable())
            {
                OnButtonClick(h.collider.transform);
                Invoke("OnCloseClick", GameController.instance.Invokedelay);
            }
            else if (h.collider.name == "btn-fbaskfriend" && GameController.instance.isTouchAvailable())
            {
                GameController.instance.AddButtonTouchEffect(h.transform, true);
                // This button uses DisableTouch with no delay, and each path of OnFBAskFriendClick
                // then calls DisableTouchForDelay.
                GameController.instance.DisableTouch();
                Invoke("OnFBAskFriendClick", GameController.instance.Invokedelay);
            }
            else if (h.collider.name == "btn-reload" && GameController.instance.isTouchAvailable())
            {
                OnButtonClick(h.collider.transform);
                Invoke("OnReloadClick", GameController.instance.Invokedelay);
            }
            else if (h.collider.name == "btn-CoinsNoLifeLeft" && GameController.instance.isTouchAvailable())
            {
                OnButtonClick(h.collider.transform);
                Invoke("OnCoinClick", GameController.instance.Invokedelay);
            }
        }
    }

    void StartLoadingIndicator()
    {

        if (LoadingBar == null)
        {
            LoadingBar = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingBar", false);
            // Placed at world z -9.5 before parenting, and assigning the parent keeps that world
            // position.
            LoadingBar.transform.position = new Vector3(0f, 0f, -9.5f);
            LoadingBar.transform.parent = this.transform;
            StartCoroutine("StartThresholdTimer");
        }        
    }

    IEnumerator StartThresholdTimer()
    {
        // Real time keeps the ten-second timeout running while the game is paused.
        float pauseTime = Time.realtimeSinceStartup + 10.0f;
        while (Time.realtimeSinceStartup < pauseTime)
        {
            yield return 0;
        }
        GameController.instance.EnableTouch();
        StopLoadingIndicator();
    }

    void StopLoadingIndicator()
    {
        if (LoadingBar != null)
        {
            // Stopping the timeout first cancels its forced EnableTouch when the bar is removed in
            // time.
            StopCoroutine("StartThresholdTimer");
            Destroy(LoadingBar);
            LoadingBar = null;
        }
    }

    void FBLogin()
    {
        FacebookHelper.instance.Login((bool IsUserLogedIn) => {
            // Touch is blocked for one second after any login result. A successful login is
            // logged, but the ask-friend popup needs another tap.
            StopLoadingIndicator();
            if(IsUserLogedIn)
                GameController.instance.LogFlurryEvent("Social", "2_Facebook_Login_From", "Ask_For_Life");
            GameController.instance.DisableTouchForDelay(1f);
        });
    }
    
    void OnFBAskFriendClick()
    {
        NoEnergyAction = "Ask_Friend";
         
        if (GameController.instance.isInternetAvailable()) 
        {
            if (FacebookHelper.instance.isUserLoggedIn())
            {
                // Marked before closing so UpdateTimer does not close again, then the ask-life
                // popup is pushed in its place.
                popupCloseCalled = true;
                GameController.instance.OnCloseButtonPressed(true);
                GameController.instance.DisableTouchForDelay(0.6f);
                GameObject pop_FBAskLife = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBAskLife", false);

                GameController.instance.PushWindow(pop_FBAskLife);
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

    void OnCloseClick()
    {
        popupCloseCalled = true;
        GameController.instance.OnCloseButtonPressed(true);
    }

    void OnReloadClick()
    {
        // With 25 coins the refill leaves 15 and raises SpentCoinStatus by 10, for example from 40
        // to 50. With fewer than 10 coins the popup closes into the shop instead.
        if (GameController.Coins >= coinsToRefill)
        {
            NoEnergyAction = "Coins";
            GameController.instance.LogFlurryEvent("Energy", "4_Life_Refill_With_Coins", "1");
            GameController.Coins -= coinsToRefill;
            // Refreshes the displayed currency after the deduction.
            GameController.instance.UpdateGameCurrencyFromConstans(0);

            int TValue = PlayerPrefs.GetInt("SpentCoinStatus", 0);
            TValue = TValue + coinsToRefill;
            PlayerPrefs.SetInt("SpentCoinStatus", TValue);
            // The spent total is written locally, then sent through WebCallBack under the same
            // key.
            WebCallBack.instance.Set_StoreData("SpentCoinStatus", PlayerPrefs.GetInt("SpentCoinStatus").ToString());


            s_Energy.Energy = s_Energy.Full_Energy;
            popupCloseCalled = true;
            // Keeps the backdrop in place when this popup is destroyed, since another popup is
            // started right after.
            GetComponent<WindowTransition>().doRemoveBackLayOnDestroy = false;
            GameController.instance.OnCloseButtonPressed(true);
            
            // The follow-up coroutine runs on GameController so it keeps going after this popup is
            // gone.
            GameController.instance.StartCoroutine("callEnergyRefilledPopUp");
        }
        else
        {
            // Not enough coins: the flag makes OnDisable open the shop after the close.
            doOpenShopScreen = true;
            popupCloseCalled = true;
            GameController.instance.OnCloseButtonPressed(true);
        }
    }

    void OnCoinClick()
    {
        doOpenShopScreen = true;
        popupCloseCalled = true;
        GameController.instance.OnCloseButtonPressed(true);
    }

    void OnVideoClick()
    {
    }

    /// <summary>
    /// Shared by every button except ask-friend: a 0.6 second touch block plus the touch effect.
    /// </summary>
    void OnButtonClick(Transform tapped_object)
    {
        GameController.instance.DisableTouchForDelay(0.6f);
        GameController.instance.AddButtonTouchEffect(tapped_object ,true);
    }

    IEnumerator UpdateTimer()
    {
        while (true)
        {
            // While energy is zero, the label copies s_Energy.txtDisplayTime every half second.
            if (s_Energy.Energy == 0)
            {
                Energy_Timer.text = s_Energy.txtDisplayTime;
            }
            else
            {
                // Once energy returns the popup closes itself. If touch is blocked at that moment,
                // the check repeats on the next pass.
                if (!popupCloseCalled && GameController.instance.isTouchAvailable())
                {
                    OnCloseClick();
                    break;
                }
            }

            yield return new WaitForSeconds(0.5f);
        }
        StopCoroutine("UpdateTimer");
        yield break;
    }
}
