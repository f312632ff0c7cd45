/*
 * Runs the in-game shop popup: it shows two one-time in-app products, a coin purchase that fills
 * the gameplay bar, a link to the full shop and a video-ad button. Taps arrive through the Gesture
 * events, are raycast against this popup, and the chosen handler runs through Invoke after
 * GameController.Invokedelay. A product purchase passes from PurchaseProductInvoke to
 * PurchaseProduct and IAPManager, while a 30-second coroutine waits in parallel; the callback goes
 * either to AddProductPurchaseReward, which records the purchase, sends analytics and disables the
 * bought button, or to OnPurchaseFail. Setting OpenShopscreen before the popup closes makes
 * OnDisable spawn the full shop screen.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using System;
using System.Xml.Linq;


public class s_ShopScreen_Gameplay : MonoBehaviour
{

	/// <summary>
	/// Country product list from InappLocalizeManager. Start reads its prices and SKUs to label the
	/// buttons, and AddProductPurchaseReward looks up the bought SKU in it.
	/// </summary>
	private XDocument PurchaseRewardXml;
	private float PurchaseProductPrice;
    /// <summary>
    /// SKU of the tapped buy button, copied from its txt-sku label. PurchaseProductInvoke skips the
    /// purchase while it is empty and clears it once the purchase starts.
    /// </summary>
    private string PurchaseProductId = string.Empty;
	private string RewardType = string.Empty;
    public string LastOpenedScreen = string.Empty;

	/// <summary>
	/// Coin cost of filling the bar. It is shown on btn-coinbuy, checked against the coin balance
	/// and added to the spent-coin total.
	/// </summary>
	public int CoinValueToFillbar=25;

    /// <summary>
    /// Purchase state string: "Initiated" while waiting, "GotResponse" after the IAP callback, and
    /// "failed" when the 30-second timer runs out first.
    /// </summary>
    public string PurchaseCalled=string.Empty;
    private bool isVideoViewed=false;

    private Transform CoinRootContainer;
	private Transform thisTransform;
	
	public int lastPowerPurchaseId;
	
	public GameObject loadingBar;

	private Transform CurrentTab;
	private int BottomRootContainer;
	/// <summary>
	/// When true, OnDisable opens the full ShopScreen after this popup closes. It is set by the
	/// plus-coin tap and by a coin buy the player can't afford.
	/// </summary>
	private bool OpenShopscreen = false;
	
	/// <summary>
	/// GamePlay component, found by object name in Awake. It stays null when no "GamePlay" object
	/// exists, and the bar-fill calls check for that.
	/// </summary>
	private GamePlay ccms;
    /// <summary>
    /// Allows one help-mode coin tap. It is set false on the first tap and is not reset anywhere in
    /// this class.
    /// </summary>
    bool isCoinTap = true;

    /// <summary>
    /// Help-mode switch. Start reads it to swap in btn-coinbuy_Help and the black background, so it
    /// must be set before Start runs.
    /// </summary>
    public bool isFromHelp = false;
	
	void Awake()
	{
		// Awake runs before OnEnable, so thisTransform and the XML are ready before OnEnable and
		// UpdateStatus use them.
		thisTransform = this.transform.FindChild("PopupBox");
		
		PurchaseRewardXml = InappLocalizeManager.instance.GetCountryXML();
		
		GameObject GamePlayObj = GameObject.Find("GamePlay");

		if(GamePlayObj){

			ccms=GamePlayObj.GetComponent<GamePlay>();
		}
		if(ccms!=null){
			
			// Stretches the banner mask horizontally by the gameplay scale factor and leaves the y
			// and z scale at 1.
			thisTransform.FindChild("bannerContainer/mask").localScale=new Vector3(ccms.scaleVal,1,1);
		}	
		InAppRewards.instance.initInAppRewardData();

		GameDataManager.instance.ReadPurchaseReward();
	}

	void OnEnable()
	{		
        // If the store product list hasn't arrived yet, price updates are turned off and the SKU
        // request is sent again. Otherwise price updates are allowed.
        if (!IAPManager.instance.ProductListRecieved)
        {
            s_ShopScreen.DoUpdateInappPrices = false;
            IAPManager.instance.initSkus(IAPManager.instance.Newskus);
        }
        else
        {
            s_ShopScreen.DoUpdateInappPrices = true;
        }

		// Subscribes to both touch-down and mouse-down. OnDisable removes both handlers, so a
		// screen that is enabled again doesn't get duplicate calls.
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
		if( thisTransform.FindChild ("common_elements"))
		{
			// The video button starts hidden. It is turned back on only outside gameplay and only
			// when a video ad is available.
			thisTransform.FindChild ("common_elements/btn-watchvideo").gameObject.SetActive (false);
            if (!GameController.instance.isGamePlay)
            {
                thisTransform.FindChild("common_elements").gameObject.SetActive(false);

                if (FrequencyManager.instance.IsVideoAvailable(false))
                {
                    thisTransform.FindChild("common_elements/btn-watchvideo").gameObject.SetActive(true);
                }
            }
		}
        thisTransform.FindChild("btn-coinbuy/txt-coinValue").GetComponent<TextMesh>().text=CoinValueToFillbar+string.Empty;
        // Gameplay stays paused while the popup is open. OnDisable clears this flag.
        GameController.instance.isGamePaused=true;
        UpdateStatus();

		GameController.instance.GoogleAnalyticsLogScreens("Party Shop");
		// Blocks touches for one second so the tap that opened the popup can't also press one of
		// its buttons.
		GameController.instance.DisableTouchForDelay(1f);

    }

    /// <summary>
    /// Greys out each one-time product that is already owned. It turns on the disabled background,
    /// turns off the button collider so the raycast in onTouchDownE no longer hits it, and removes
    /// the button from WindowTransition highlighting. Each game-data field must parse as an
    /// integer, and "1" means owned. It is called on enable, after a successful reward and after a
    /// failed purchase.
    /// </summary>
    public void UpdateStatus()
    {
        //handle double balloon
        if (int.Parse(GameDataManager.instance.GetGameDataField("DoubleBalloonsInApp")) == 1)
        {
            thisTransform.FindChild("DiscoModeRootContainer/Container_1/disabled_BG").gameObject.SetActive(true);
            thisTransform.FindChild("DiscoModeRootContainer/Container_1/btn-buy").GetComponent<Collider2D>().enabled = false;
            this.transform.GetComponent<WindowTransition>().RemoveBtnFromHighlightbuttons
                (thisTransform.FindChild("DiscoModeRootContainer/Container_1/btn-buy").gameObject);
        }
        //Extra time
        if (int.Parse(GameDataManager.instance.GetGameDataField("ExtraTimeInApp")) == 1)
        {
            thisTransform.FindChild("DiscoModeRootContainer/Container_2/disabled_BG").gameObject.SetActive(true);
            thisTransform.FindChild("DiscoModeRootContainer/Container_2/btn-buy").GetComponent<Collider2D>().enabled = false;

            this.transform.GetComponent<WindowTransition>().RemoveBtnFromHighlightbuttons
                (thisTransform.FindChild("DiscoModeRootContainer/Container_2/btn-buy").gameObject);
        }
    }

	void Start ()
	{
		// Fills the price and SKU labels from every non-Coin product. A "balloons" product fills
		// Container_1 and a "time" product fills Container_2; any other type is ignored.
		foreach( XElement node in ((XContainer)(PurchaseRewardXml)).Descendants("product").Where(products=>products.Attribute("inapptype").Value != "Coin" ) ) 
		{
			if(node.Attribute("inapptype").Value == "balloons")
			{
				Transform InAppPlan=thisTransform.FindChild("DiscoModeRootContainer/Container_1/btn-buy");

			    if(GameController.instance.CountryCode == "CN")
				{
					 // For country code CN the price text gets a "CN¥ " prefix, so a price
					 // attribute of "6" shows as "CN¥ 6".
					 InAppPlan.FindChild("txt-price").GetComponent<TextMesh>().text = "CN¥ "+node.Attribute("price").Value;
				}
				else
				{
					InAppPlan.FindChild("txt-price").GetComponent<TextMesh>().text = node.Attribute("price").Value;
				}
				
				// The SKU is stored in a text label, and onTouchDownE later reads it back as the
				// product id to buy, so this label must match the store SKU exactly.
				InAppPlan.FindChild("txt-sku").GetComponent<TextMesh>().text = (node.Attribute("sku").Value);
            }
			else if(node.Attribute("inapptype").Value == "time")
			{
				Transform InAppPlan=((Transform)(thisTransform.FindChild("DiscoModeRootContainer/Container_2/btn-buy")));
				
				if(GameController.instance.CountryCode == "CN")
				{
					 InAppPlan.FindChild("txt-price").GetComponent<TextMesh>().text = "CN¥ "+node.Attribute("price").Value;
				}
				else
				{
					InAppPlan.FindChild("txt-price").GetComponent<TextMesh>().text = node.Attribute("price").Value;
				}
				
				InAppPlan.FindChild("txt-sku").GetComponent<TextMesh>().text = (node.Attribute("sku").Value);
			}

		}
        if (isFromHelp)
        {
            // Help mode shows the black background, swaps in the help coin button and blocks
            // general touch. The help button is handled without the isTouchAvailable check.
            this.transform.FindChild("BlackBg").gameObject.SetActive(true);
            thisTransform.FindChild("btn-coinbuy").gameObject.SetActive(false);
            thisTransform.FindChild("btn-coinbuy_Help").gameObject.SetActive(true);
            GameController.instance.DisableTouch();
        }
    }
			
	void OnDisable()
	{
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
		// Unloads assets no longer referenced now that the popup is going away.
		Resources.UnloadUnusedAssets();
		if(OpenShopscreen)
		{
			GameObject shopScreen=null;

			// Opens the full shop and records this popup's name as the screen that opened it,
			// which gives the shop a screen to return to.
			shopScreen = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/ShopScreen",true);
			
			GameController.instance.PushWindow(shopScreen);
            shopScreen.GetComponent<s_ShopScreen>().LastOpenedScreen=this.transform.name;
		}
        GameController.instance.isGamePaused=false;


    }
	
	void onAdViewedEvent( double watchTime, double videoTime )
	{
        

    }
    public float GetCurrentTimeStamp()
    {
        // Seconds since the Unix epoch in UTC, returned as a float.
        System.TimeSpan diff = System.DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1));
        float count = (float)diff.TotalSeconds;
        return count;
    }
    public int GetCurrentDay()
    {
        // Returns whole days, rounded up, since the stored FirstDayTimeStamp, or -1 when that key
        // is missing or empty. For example, 100000 seconds elapsed gives 100000/86400 ≈ 1.16,
        // which rounds up to 2.
        if (PlayerPrefs.GetString("FirstDayTimeStamp", string.Empty) != string.Empty &&
              PlayerPrefs.GetString("FirstDayTimeStamp", string.Empty) != string.Empty)
        {
            
            float previousDuration = GetCurrentTimeStamp() - float.Parse(PlayerPrefs.GetString("FirstDayTimeStamp", string.Empty));
            return Mathf.CeilToInt(previousDuration / (24 * 3600));
        }

        return -1;
    }

    void OnAdStartedEvent()
    {
    }

	/// <summary>
	/// The loading bar is shown while a purchase is pending. The IAP callback or the 30-second
	/// timer hides it again.
	/// </summary>
	void StartLoadingBar()
	{
		loadingBar.SetActive(true);
	}
	void StoploadingBar()
	{
		loadingBar.SetActive(false);
	}
	void onTouchDownE(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		// Raycasts from the UI camera for up to 10 units. Layer mask 512 is 1<<9, so only
		// colliders on layer 9 count.
		RaycastHit2D hitInfo = Physics2D.Raycast(ray.origin, ray.direction, 10, 512);
		
		// Only hits under a root whose name contains "ShopScreen_gameplay" are handled, so taps on
		// other windows are ignored.
		if(hitInfo.collider && hitInfo.transform.root.name.Contains("ShopScreen_gameplay"))
		{
			if(hitInfo.transform.name == "btn-buy")
			{
				if(GameController.instance.isTouchAvailable())
				{
					// Each button follows the same pattern: check touch availability, block touch
					// for a short time, play the press effect, and run the handler after
					// Invokedelay. The block keeps a fast double tap from firing twice.
					GameController.instance.DisableTouchForDelay(1.5f);
					GameController.instance.AddButtonTouchEffect(hitInfo.transform,true);
					// Takes the SKU from the label that Start filled for this button.
					PurchaseProductId = hitInfo.transform.FindChild("txt-sku").GetComponent<TextMesh>().text;
                    Invoke("PurchaseProductInvoke", GameController.instance.Invokedelay);

                }
			}
			else if(hitInfo.transform.name == "btn-close-shopGameplay")
			{
				if(GameController.instance.isTouchAvailable())
				{
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(hitInfo.transform,true);
                    Invoke("OnCloseClick", GameController.instance.Invokedelay);
                }
			}
            else if (hitInfo.transform.name == "btn-coinbuy_Help")
            {
                if (isFromHelp)
                {
                    // In help mode the coin button works only once, guarded by isCoinTap instead
                    // of isTouchAvailable.
                    if (isCoinTap)
                    {
                        isCoinTap = false;
                        GameController.instance.AddButtonTouchEffect(hitInfo.transform, true);
                        GameController.instance.DisableTouchForDelay(0.6f);
                        Invoke("OnCoinBuyClick", GameController.instance.Invokedelay);
                    }
                }
            }
            else if (hitInfo.transform.name == "btn-coinbuy")
			{
				if(GameController.instance.isTouchAvailable())
				{
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(hitInfo.transform,true);
                    Invoke("OnCoinBuyClick", GameController.instance.Invokedelay);
				}
            }
            else if (hitInfo.transform.name == "CoinsRoot")
			{
				if(GameController.instance.isTouchAvailable())
				{
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(hitInfo.transform,true);
                    Invoke("OnPlusCoinClick", GameController.instance.Invokedelay);
				}
			}

			else if(hitInfo.transform.name == "btn-watchvideo")
			{
				if(GameController.instance.isTouchAvailable())
				{
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(hitInfo.transform,true);
                    Invoke("OnBtnVideoClick", GameController.instance.Invokedelay);
				}
			}

		}
	}
	/// <summary>
	/// Sets OpenShopscreen and then closes, so OnDisable can open the full shop when this popup is
	/// disabled.
	/// </summary>
	void OnPlusCoinClick()
	{
		OpenShopscreen = true;
		GameController.instance.DisableTouchForDelay(1.5f);
        GameController.instance.OnCloseButtonPressed(true);
	}
	
	/// <summary>
	/// Has three outcomes. In help mode the instant on-fire power is granted for free. With enough
	/// coins it is paid for with coins. With too few coins the popup closes and OnDisable opens the
	/// full shop.
	/// </summary>
	void OnCoinBuyClick()
	{
        if (isFromHelp)
        {
            ccms.instantOnFireUsedInLevel = true;
            GameController.instance.LogFlurryEvent("Onfire_Status", "5_Instant_Onfire_Used", Constants.LevelNo);
            GameController.instance.LogFlurryEvent("Level_Status_After_Power_Used", "7_Power_and_Onfire_Using_In_Level", "Instant_Onfire");
            // Help mode refreshes HelpPowerOnFire and then fills the bar with barFillCall(true).
            // The paid path passes false instead.
            GameObject.Find("GamePlay").transform.GetComponent<HelpPowerOnFire>().newOne();
            GameController.instance.DisableTouchForDelay(1f);
            GameController.instance.OnCloseButtonPressed(true);

            if (ccms != null)
            {
                ccms.barFillCall(true);
            }
        }
        else if (GameController.Coins>=CoinValueToFillbar)
		{
            ccms.instantOnFireUsedInLevel = true;
            GameController.instance.LogFlurryEvent("Onfire_Status", "5_Instant_Onfire_Used", Constants.LevelNo);
            GameController.instance.LogFlurryEvent("Level_Status_After_Power_Used", "7_Power_and_Onfire_Using_In_Level", "Instant_Onfire");
            // Deducts the cost and refreshes the shown currency. For example, 40 coins minus a
            // cost of 25 leaves 15.
            GameController.Coins-=CoinValueToFillbar;
            GameController.instance.UpdateGameCurrencyFromConstans(0);

			// tracking the coin balance
            int SpentCoins = PlayerPrefs.GetInt("SpentCoinStatus", 0);
            SpentCoins += CoinValueToFillbar;
            
            PlayerPrefs.SetInt("SpentCoinStatus", SpentCoins);

            WebCallBack.instance.Set_StoreData("SpentCoinStatus", PlayerPrefs.GetInt("SpentCoinStatus").ToString());
			GameController.instance.DisableTouchForDelay(1f);
            GameController.instance.OnCloseButtonPressed(true);

            if (ccms!=null){

				ccms.barFillCall(false);
			}

        }
        else
        {
			// Too few coins: closing with this flag set sends the player on to the full shop.
			OpenShopscreen = true;
			GameController.instance.DisableTouchForDelay(1.5f);
            GameController.instance.OnCloseButtonPressed(true);
        }
	}

	void OnBtnVideoClick()
	{
        FrequencyManager.instance.ShowVideoAd(0f);
    }
	void OnCloseClick()
	{	
		GameController.instance.OnCloseButtonPressed(true);
	}

    /// <summary>
    /// Acts as a purchase timeout. It waits 30 seconds of real time, which still advances while
    /// Time.timeScale is 0. If no IAP response has arrived by then, it marks the purchase failed,
    /// hides the loading bar and briefly blocks touch. It is started by name so the callback can
    /// stop it by name.
    /// </summary>
    IEnumerator StartThresholdTimer()
    {

        float pauseTime = Time.realtimeSinceStartup + 30;

        while (Time.realtimeSinceStartup < pauseTime) { yield return 0; }

        if (PurchaseCalled == "Initiated")
        {
            PurchaseCalled = "failed";
            StoploadingBar();
			GameController.instance.DisableTouchForDelay(0.6f);
        }
    }
    /// <summary>
    /// With no internet it shows a message and leaves PurchaseProductId set. Otherwise it marks the
    /// purchase as initiated, starts the timeout, and then clears the pending id and price so a
    /// second delayed call does nothing.
    /// </summary>
    void PurchaseProductInvoke()
    {
        if (GameController.instance.isInternetAvailable())
        {
            if (PurchaseProductId != string.Empty)
            {
                PurchaseCalled = "Initiated";
                StartCoroutine("StartThresholdTimer");

                PurchaseProduct(PurchaseProductId, PurchaseProductPrice);
                PurchaseProductId = string.Empty;
                PurchaseProductPrice = 0.0f;
            }
        }
        else
        {
            GameController.instance.ShowMessage("txt_note", "common_msg_1", false);
        }
    }
    /// <summary>
    /// Shows the loading bar and asks IAPManager to buy the SKU. The isDebug argument is false for
    /// the double-balloon and extra-time SKUs and true for any other SKU.
    /// </summary>
    void PurchaseProduct(string sku,float ProductPrice)
	{
        StartLoadingBar();

        bool isDebug = true;
        if (sku.Contains("com.lannolin.balloon.doubleballoon") || sku.Contains("com.lannolin.balloon.extratime"))
        {
            isDebug = false;
        }

        IAPManager.instance.purchaseProduct(sku, isDebug, (bool didSucceded, string productID) =>{
            if (didSucceded)
            {
                // Either response stops the timeout and hides the bar before the result is
                // handled, so the timer can't later overwrite the state with "failed".
                PurchaseCalled = "GotResponse";
                StoploadingBar();
                StopCoroutine("StartThresholdTimer");
                OnPurchaseSuccessful(sku);
            }
            else
            {
                PurchaseCalled = "GotResponse";
                StoploadingBar();
                StopCoroutine("StartThresholdTimer");

                OnPurchaseFail(sku);
                

            }
        });

    }
    /// <summary>
    /// Grants the reward, then sets the AnyInAppDone flag the first time a purchase succeeds.
    /// </summary>
    void OnPurchaseSuccessful(string inAppID)
    {
        AddProductPurchaseReward(inAppID);
		
		if(GameDataManager.instance.GetGameDataField("AnyInAppDone") == "0")
        {
            GameDataManager.instance.setGameDataField("AnyInAppDone", "1");
        }
		
    }

    void OnPurchaseFail(string error)
    {
        // Refreshes the owned states so each button shows whether its product is owned.
        UpdateStatus();
    }
    /// <summary>
    /// Counts the PurchasedProduct records under Resources and logs an analytics event for purchase
    /// 1, 2 or 3. No event is logged for zero or more than three records. Each record is found by
    /// its id attribute (1, 2 or 3). Each label has the form price_reason_LN-level_Retry-count; for
    /// example, price "$1.99", reason "R", level 12 and retry 3 give "1.99_R_LN-12_Retry-3".
    /// </summary>
    void FlurryForPurchasedValue()
    {
        int noOfInApps = ((XContainer)GameDataManager.xdoc_PurchaseDetails.Element("Resources")).Elements("PurchasedProduct")
                        .Select(e => e).Count();
        XElement PurchaseRootElement = GameDataManager.xdoc_PurchaseDetails.Element("Resources");

        if (noOfInApps == 1)
        {
            XElement PurchaseXmlElement = ((XElement)((XContainer)(PurchaseRootElement)).Descendants("PurchasedProduct").
                   Where(x => int.Parse(x.Attribute("id").Value) == 1).FirstOrDefault());
            int retryCount = 0;

            // The retry count comes from the record's own levelRetry attribute when present.
            // Otherwise it is read from the level node's retry attribute, and stays 0 if that node
            // is null.
            if (PurchaseXmlElement.Attribute("levelRetry") == null)
            {
                XElement levelNode = GameDataManager.instance.getlevelNode(int.Parse(PurchaseXmlElement.Attribute("levelNumber").Value));
                if (levelNode != null)
                    retryCount = int.Parse(levelNode.Attribute("retry").Value);
            }
            else
            {
                retryCount = int.Parse(PurchaseXmlElement.Attribute("levelRetry").Value);
            }

            string FlurryEventForFirstInApp = string.Empty;

            // Keeps only the text after the first '$': "US$0.99" splits into ["US","0.99"] and
            // gives "0.99". A price with no '$' is used as it stands.
            if (PurchaseXmlElement.Attribute("price").Value.Split('$') .Length> 1)
            {
                FlurryEventForFirstInApp = PurchaseXmlElement.Attribute("price").Value.Split('$')[1];
            }
            else
            {
                FlurryEventForFirstInApp = PurchaseXmlElement.Attribute("price").Value;
            }

            FlurryEventForFirstInApp = FlurryEventForFirstInApp + "_" + PurchaseXmlElement.Attribute("reason").Value + "_LN-"
              + PurchaseXmlElement.Attribute("levelNumber").Value + "_Retry-" + retryCount;

            GameController.instance.LogFlurryEvent("First_Time_In_App_Purchase_History", "1_First_Inapp_Purchase_History", FlurryEventForFirstInApp);


            // The day-count event is sent only when a first-day timestamp exists, because
            // GetCurrentDay returns -1 otherwise.
            if (GetCurrentDay() >= 0)
            {
                GameController.instance.LogFlurryEvent("Marketing_User_Retention", "1_Marketing_Days_Till_First_Purchased", GetCurrentDay() + "_Days");
            }
            GameController.instance.LogFlurryEvent("Marketing_User_Retention", "2_Marketing_Level_First_Purchased", GameController.LastUnlockedLevel.ToString());

        }
        else if (noOfInApps == 2)
        {
            string FlurryEventForSecondInApp = string.Empty;
            // Holds the result of comparing the later purchase price with the earlier one: 1 if
            // higher, -1 if lower, and 0 if equal or both unparsed.
            int order = 0;// -1=> less,0=> equal,1 => more

            float firstPurchaseValue = 0;
            #region loop for secondInapp
            for (int i = 1; i <= noOfInApps; i++)
            {
                XElement PurchaseXmlElement = ((XElement)((XContainer)(PurchaseRootElement)).Descendants("PurchasedProduct").
                    Where(x => int.Parse(x.Attribute("id").Value) == i ).FirstOrDefault());
                if (i == 1)
                {
                    int retryCount = 0;

                    if (PurchaseXmlElement.Attribute("levelRetry") == null)
                    {
                        XElement levelNode = GameDataManager.instance.getlevelNode(int.Parse(PurchaseXmlElement.Attribute("levelNumber").Value));
                        if (levelNode != null)
                            retryCount = int.Parse(levelNode.Attribute("retry").Value);
                    }
                    else
                    {
                        retryCount = int.Parse(PurchaseXmlElement.Attribute("levelRetry").Value);
                    }

                    string check = string.Empty;

                    if (PurchaseXmlElement.Attribute("price").Value.Split('$').Length > 1)
                    {
                        check = PurchaseXmlElement.Attribute("price").Value.Split('$')[1];
                    }
                    else
                    {
                        check = PurchaseXmlElement.Attribute("price").Value;
                    }

                        FlurryEventForSecondInApp = check + "_" + PurchaseXmlElement.Attribute("reason").Value
                        + "_LN-" + PurchaseXmlElement.Attribute("levelNumber").Value + "_Retry-" + retryCount;

                    // The earlier value is parsed only when the price contains '$', so a price
                    // without '$' leaves it at 0. If TryParse fails, the value is also 0.
                    firstPurchaseValue = 0;
                    

                    if (PurchaseXmlElement.Attribute("price").Value.Split('$').Length > 1)
                    {
                        float.TryParse(PurchaseXmlElement.Attribute("price").Value.Split('$')[1], out firstPurchaseValue);
                    }
                }
                else if (i == 2)
                {

                    int retryCount = 0;

                    if (PurchaseXmlElement.Attribute("levelRetry") == null)
                    {
                        XElement levelNode = GameDataManager.instance.getlevelNode(int.Parse(PurchaseXmlElement.Attribute("levelNumber").Value));
                        if (levelNode != null)
                            retryCount = int.Parse(levelNode.Attribute("retry").Value);
                    }
                    else
                    {
                        retryCount = int.Parse(PurchaseXmlElement.Attribute("levelRetry").Value);
                    }

                    string check = string.Empty;

                    if (PurchaseXmlElement.Attribute("price").Value.Split('$').Length > 1)
                    {
                        check = PurchaseXmlElement.Attribute("price").Value.Split('$')[1];
                    }
                    else
                    {
                        check = PurchaseXmlElement.Attribute("price").Value;
                    }
                        FlurryEventForSecondInApp = FlurryEventForSecondInApp + "_" + check + "_" + PurchaseXmlElement.Attribute("reason").Value
                        + "_LN-" + PurchaseXmlElement.Attribute("levelNumber").Value + "_Retry-" + retryCount;

                    float SecondPurchaseValue = 0;
                    // Compares against the earlier value. For example, a first price of "$0.99"
                    // and a second of "$1.99" give 1.99 > 0.99, so order is 1 and the event is
                    // "More_Value".
                    float.TryParse(check, out SecondPurchaseValue);

                    if (SecondPurchaseValue > firstPurchaseValue)
                    {
                        order = 1;
                    }
                    else if (SecondPurchaseValue < firstPurchaseValue)
                    {
                        order = -1;
                    }
                }

            }
            #endregion

            string FlurryEvent = string.Empty;

            if (order == 0)
            {
                FlurryEvent = "3_Second_In_App_Purchase_Same_Value";
            }
            else if (order == -1)
            {
                FlurryEvent = "2_Second_In_App_Purchase_Less_Value";
            }
            else if (order == 1)
            {
                FlurryEvent = "1_Second_In_App_Purchase_More_Value";
            }

            GameController.instance.LogFlurryEvent("Second_Time_In_App_Purchase_History", FlurryEvent, FlurryEventForSecondInApp);

            GameController.instance.LogFlurryEvent("Marketing_User_Retention",
                "3_Marketing_Level_Second_Purchased", GameController.LastUnlockedLevel.ToString());
        }
        else if (noOfInApps == 3)
        {
            string FlurryEventForSecondInApp = string.Empty;
            int order = 0;// -1=> less,0=> equal,1 => more
            float firstPurchaseValue = 0;

            #region loop for secondInapp
            for (int i = 1; i <= noOfInApps; i++)
            {
                XElement PurchaseXmlElement = ((XElement)((XContainer)(PurchaseRootElement)).Descendants("PurchasedProduct").
                        Where(x => int.Parse(x.Attribute("id").Value) == i).FirstOrDefault());
                if (i == 1)
                {
                    int retryCount = 0;

                    if (PurchaseXmlElement.Attribute("levelRetry") == null)
                    {
                        XElement levelNode = GameDataManager.instance.getlevelNode(int.Parse(PurchaseXmlElement.Attribute("levelNumber").Value));
                        if (levelNode != null)
                            retryCount = int.Parse(levelNode.Attribute("retry").Value);
                    }
                    else
                    {
                        retryCount = int.Parse(PurchaseXmlElement.Attribute("levelRetry").Value);
                    }

                    string check = string.Empty;

                    if (PurchaseXmlElement.Attribute("price").Value.Split('$').Length > 1)
                    {
                        check = PurchaseXmlElement.Attribute("price").Value.Split('$')[1];
                    }
                    else
                    {
                        check = PurchaseXmlElement.Attribute("price").Value;
                    }
                        // Starts the combined label with record 1. Records 2 and 3 are appended
                        // with '_' between them.
                        FlurryEventForSecondInApp = check + "_" + PurchaseXmlElement.Attribute("reason").Value
                        + "_LN-" + PurchaseXmlElement.Attribute("levelNumber").Value + "_Retry-" + retryCount;


                }
                else if (i == 2)
                {
                    int retryCount = 0;

                    if (PurchaseXmlElement.Attribute("levelRetry") == null)
                    {
                        XElement levelNode = GameDataManager.instance.getlevelNode(int.Parse(PurchaseXmlElement.Attribute("levelNumber").Value));
                        if (levelNode != null)
                            retryCount = int.Parse(levelNode.Attribute("retry").Value);
                    }
                    else
                    {
                        retryCount = int.Parse(PurchaseXmlElement.Attribute("levelRetry").Value);
                    }

                    string check = string.Empty;

                    if (PurchaseXmlElement.Attribute("price").Value.Split('$').Length > 1)
                    {
                        check = PurchaseXmlElement.Attribute("price").Value.Split('$')[1];
                    }
                    else
                    {
                        check = PurchaseXmlElement.Attribute("price").Value;
                    }
                        FlurryEventForSecondInApp = FlurryEventForSecondInApp + "_" + check + "_" + PurchaseXmlElement.Attribute("reason").Value
                        + "_LN-" + PurchaseXmlElement.Attribute("levelNumber").Value + "_Retry-" + retryCount;


                    // In the three-purchase case the comparison base comes from record 2, so
                    // record 3's price is compared with record 2's.
                    firstPurchaseValue = 0;
                    

                    if (PurchaseXmlElement.Attribute("price").Value.Split('$').Length > 1)
                    {
                        float.TryParse(PurchaseXmlElement.Attribute("price").Value.Split('$')[1], out firstPurchaseValue);
                    }
                }
                else if (i == 3)
                {
                    int retryCount = 0;

                    if (PurchaseXmlElement.Attribute("levelRetry") == null)
                    {
                        XElement levelNode = GameDataManager.instance.getlevelNode(int.Parse(PurchaseXmlElement.Attribute("levelNumber").Value));
                        if (levelNode != null)
                            retryCount = int.Parse(levelNode.Attribute("retry").Value);
                    }
                    else
                    {
                        retryCount = int.Parse(PurchaseXmlElement.Attribute("levelRetry").Value);
                    }

                    string check = string.Empty;

                    if (PurchaseXmlElement.Attribute("price").Value.Split('$').Length > 1)
                    {
                        check = PurchaseXmlElement.Attribute("price").Value.Split('$')[1];
                    }
                    else
                    {
                        check = PurchaseXmlElement.Attribute("price").Value;
                    }
		
                       FlurryEventForSecondInApp = FlurryEventForSecondInApp + "_" + check + "_" + PurchaseXmlElement.Attribute("reason").Value
                       + "_LN-" + PurchaseXmlElement.Attribute("levelNumber").Value + "_Retry-" + retryCount;

                    float ThirdPurchaseValue = 0;
                    float.TryParse( check, out ThirdPurchaseValue);

                    // Sets order from record 3 against record 2. Equal or unparsed values leave it
                    // at 0, which logs "Same_Value".
                    if (ThirdPurchaseValue > firstPurchaseValue)
                    {
                        order = 1;
                    }
                    else if (ThirdPurchaseValue < firstPurchaseValue)
                    {
                        order = -1;
                    }
                }
            }
            #endregion

            string FlurryEvent = string.Empty;

            if (order == 0)
            {
                FlurryEvent = "3_Third_In_App_Purchase_Same_Value";
            }
            else if (order == -1)
            {
                FlurryEvent = "2_Third_In_App_Purchase_Less_Value";
            }
            else if (order == 1)
            {
                FlurryEvent = "1_Third_In_App_Purchase_More_Value";
            }

            GameController.instance.LogFlurryEvent("Third_Time_In_App_Purchase_History", FlurryEvent, FlurryEventForSecondInApp);
        }
    }


	/// <summary>
	/// Returns whole days, rounded up, since the LevelPlayTime timestamp, measured with s_Energy's
	/// clock, or -1 if the key is unset. For example, 200000 seconds elapsed gives about 2.31,
	/// which rounds up to 3.
	/// </summary>
	public int GetCurrentDayForInappTracking()
	{
		if (PlayerPrefs.GetString("LevelPlayTime", string.Empty) != string.Empty && 
			    PlayerPrefs.GetString("LevelPlayTime", string.Empty) != string.Empty)
		{
			
			float previousDuration = s_Energy.instance.GetCurrentTimeStamp() - 
								float.Parse(PlayerPrefs.GetString("LevelPlayTime",string.Empty));
			return Mathf.CeilToInt(previousDuration/(24 * 3600)); 
		}
		return -1;
	}
	

    /// <summary>
    /// Looks up the bought SKU in the country XML and records the purchase with its type. It marks
    /// the product as owned, shows the purchase message, then sends purchase-history and
    /// level-tracking analytics and tells the Android plugin. First throws if no product has this
    /// SKU.
    /// </summary>
    private void AddProductPurchaseReward(string product)
    {
        string skuattributename="sku";
        XElement node = (XElement)(((XContainer)PurchaseRewardXml).Descendants("product")
            .Where(rewards => (string)rewards.Attribute(skuattributename) == product)).First();
        
        if (node.Attribute("inapptype").Value == "balloons")
        {
            // A "balloons" product is recorded with type code 9 and sets DoubleBalloonsInApp. Any
            // other product type goes to the else branch, which uses code 8 and sets
            // ExtraTimeInApp.
            GameDataManager.instance.CreatePurchaseDetailsNode(product, node.Attribute("price").Value, GameController.Coins, 9);
            GameDataManager.instance.setGameDataField("DoubleBalloonsInApp", "1");

            GameController.instance.LogFlurryEvent("Inapp_Purchase", "5_Ouick_Bar_Refill_Successfully", "1");
            GameController.instance.ShowInappMessage("balloon", 0, false);
        }
        else
        {
            GameDataManager.instance.CreatePurchaseDetailsNode(product, node.Attribute("price").Value, GameController.Coins, 8);
            GameController.instance.LogFlurryEvent("Inapp_Purchase", "4_Onfire_Power_Timer_Increase_Successfully", "1");

            GameDataManager.instance.setGameDataField("ExtraTimeInApp", "1");

            GameController.instance.ShowInappMessage("time", 0, false);
        }

        // Runs after CreatePurchaseDetailsNode, so the record count it reads is taken after this
        // purchase is written. UpdateStatus then greys out the button that was just bought.
        FlurryForPurchasedValue();
        this.UpdateStatus();
        GameController.instance.FacebookLogEvents("Inapp_Purchase", 9.99f, "Purchased_Item", product.ToString());

        // The retry count comes from the last unlocked level's node and stays 0 if that node is
        // null.
        XElement node2 = GameDataManager.instance.getlevelNode(GameController.LastUnlockedLevel);
        int retryCount = 0;
        if (node2 != null)
        {
            retryCount = int.Parse(node2.Attribute("retry").Value);
        }

        int noPlayDays = GetCurrentDayForInappTracking();

        // for tracking  the level in which the inapp purchase happened
        GameController.instance.LogFlurryEvent("Level_InApp_Tracking", "Level_No", GameController.LastUnlockedLevel + string.Empty);
        GameController.instance.LogFlurryEvent("Level_InApp_Tracking", "Level_Retry_Count", retryCount + string.Empty);
        GameController.instance.LogFlurryEvent("Level_InApp_Tracking", "Playing_Days", noPlayDays + string.Empty);
        GameController.instance.LogFlurryEvent("Level_InApp_Tracking", 
            "LeveNo_Retry_PlayingDays", GameController.LastUnlockedLevel + "__" + retryCount + "__" + noPlayDays);


        // Creates the Java class handles on each call and passes the product id to the plugin's
        // static UpdateInAppDetails method. These calls need the Android player.
        plugin = new AndroidJavaClass("com.lannolin.parsepushnotification.ParsePushNotification");
        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        plugin.CallStatic("UpdateInAppDetails", product); 


    }
    /// <summary>
    /// Static Android Java handles. They are reassigned each time AddProductPurchaseReward runs.
    /// </summary>
    static AndroidJavaClass plugin;
    static AndroidJavaClass unityPlayer ;
    static AndroidJavaObject activity;
    	

}
