/*
 * Shows a holiday sale popup that reacts to taps on its own buttons: yes starts a purchase of one
 * fixed product, shop swaps the popup for the shop screen, and close dismisses it. Taps reach
 * onShortTap through gesture events that are subscribed only while the popup is enabled, and each
 * matched button plays a touch effect before its handler runs after Invokedelay. A purchase sets
 * PurchaseCalled to "Initiated", shows the loading bar and starts a 30-second timer, and whichever
 * of the store callback or the timer settles the state hides the bar. On success, the reward XML
 * loaded in Start supplies the price for the purchase record, analytics events are logged and a
 * sale counter in PlayerPrefs is raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

public class s_ChristmasSalePopup : MonoBehaviour
{
    /// <summary>
    /// Parsed in Start from the Resources reward file. OnPurchaseSuccessful looks up the product
    /// price by sku here, so the file must be loaded before any purchase completes.
    /// </summary>
    XDocument PurchaseRewardXml;
    public GameObject loadingBar;
    public string LastOpenedScreen;
    /// <summary>
    /// Purchase state shared by the store callback and StartThresholdTimer: empty, "Initiated",
    /// "GotResponse" or "failed". The timer acts only while the state is "Initiated".
    /// </summary>
    public string PurchaseCalled = string.Empty;

    void OnEnable()
    {
        // Paired with the removals in OnDisable, so a disabled popup stops receiving taps.
        Gesture.onTouchDownE += onShortTap;
        Gesture.onMouse1DownE += onShortTap;
    }

    void Start()
    {
        PurchaseRewardXml = XDocument.Parse(((TextAsset)Resources.Load("Xmls/InApp/purchaserewardsGoogle")).ToString());
    }

    void OnDisable()
    {
        Gesture.onTouchDownE -= onShortTap;
        Gesture.onMouse1DownE -=onShortTap;
    }

    void onShortTap(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        // Casts a 2D ray up to 10 units with the given layer mask. The button is then identified
        // by the name of the hit object, so renaming a button in the prefab makes it unresponsive
        // here.
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f, 512);
      
        if (hit.collider != null)
        {
            if (hit.transform.name == "btn-yes-christmas" && GameController.instance.isTouchAvailable())
            {
                // OnButtonClick blocks touch and shows the press effect. The handler runs
                // Invokedelay seconds later through Invoke by name, so the string must match the
                // method name exactly.
                OnButtonClick(hit.transform);
                Invoke("OnOKChristmasClick",GameController.instance.Invokedelay);

            }
                
            else if(hit.transform.name == "btn-ShopChristmas" && GameController.instance.isTouchAvailable())
            {
                OnButtonClick(hit.transform);
                Invoke("OnshopmasClick",GameController.instance.Invokedelay);
            }
                else if(hit.transform.name == "btn-close_sale" && GameController.instance.isTouchAvailable())
            {
                OnButtonClick(hit.transform);
                 Invoke("OnCloseClick",GameController.instance.Invokedelay);
            }
        }

    }

    void OnshopmasClick()
    {
        GameController.instance.DisableTouchForDelay(0.6f);
        // Closes this popup before the shop screen is spawned and pushed as a window.
        GameController.instance.OnCloseButtonPressed(true);
        GameObject Card = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/ShopScreen", false);
        GameController.instance.PushWindow(Card);			
        // Carries the noLifeLeft origin over to the new shop screen.
        if (LastOpenedScreen == "noLifeLeft"){					
            Card.GetComponent<s_ShopScreen>().LastOpenedScreen = "noLifeLeft";
        }
    }



    IEnumerator StartThresholdTimer()
    {

        // Real time is used, so the 30-second limit still elapses when Time.timeScale is zero.
        float pauseTime = Time.realtimeSinceStartup + 30f;//wait for 30 second seconds

        while (Time.realtimeSinceStartup < pauseTime)
        {
            yield return 0;
        }

        // A state still at "Initiated" after 30 s means no store callback has arrived, so the
        // purchase is marked failed and the bar is hidden. A callback that arrives later still
        // runs and overwrites the state.
        if (PurchaseCalled == "Initiated")
        {
            PurchaseCalled = "failed";
            StoploadingBar();
            GameController.instance.DisableTouchForDelay(0.6f);
        }
    }

    void OnOKChristmasClick()
    {
        if (GameController.instance.isInternetAvailable())
        {
            GameController.instance.DisableTouchForDelay(3f);
            bool showProgressBar = true;

            // The state is set before the timer starts, so the timer sees "Initiated". The timer
            // is started by name so that StopCoroutine with the same string can cancel it.
            PurchaseCalled = "Initiated";
            StartCoroutine("StartThresholdTimer");
            StartLoadingBar();

            string inappId = string.Empty;
            inappId = "com.lannolin.balloon.special";
            IAPManager.instance.purchaseProduct(inappId, showProgressBar, (didSucceded, productID) =>
            {
                // Success grants and records the purchase before the state changes. Both outcomes
                // mark the response, hide the bar and cancel the timeout.
                if (didSucceded)
                {
                    OnPurchaseSuccessful(inappId);
                    PurchaseCalled = "GotResponse";
                    StoploadingBar();
                    StopCoroutine("StartThresholdTimer");
                }
                else
                {
                    PurchaseCalled = "GotResponse";
                    StoploadingBar();
                    StopCoroutine("StartThresholdTimer");
                }
            });
        }
        else
        {
            // Without a connection no purchase is attempted; touch pauses for 1 s and a note
            // message is shown instead.
            GameController.instance.DisableTouchForDelay(1f);
            GameController.instance.ShowMessage("txt_note", "common_msg_1", false);
        }
    }

    void StartLoadingBar()
    {
        loadingBar.SetActive(true);

    }

    void StoploadingBar()
    {
        // Unity's bool check on loadingBar is also false once the object is destroyed, so a late
        // store callback after the popup is gone does nothing here.
        if (loadingBar)
        {
            loadingBar.SetActive(false);
        }
    }

    /// <summary>
    /// Returns whole days since the stored LevelPlayTime, rounded up. A difference of 90000 s gives
    /// 90000/86400 = 1.04, which rounds up to 2, and a difference of 0 gives 0. Returns -1 when no
    /// time is stored, and a non-numeric stored value makes float.Parse throw.
    /// </summary>
    public int GetCurrentDayForInappTracking()
    {
        if (PlayerPrefs.GetString("LevelPlayTime", string.Empty) != string.Empty && PlayerPrefs.GetString("LevelPlayTime", string.Empty) != string.Empty)
        {
            float timeDiff = s_Energy.instance.GetCurrentTimeStamp() - float.Parse(PlayerPrefs.GetString("LevelPlayTime", string.Empty));
            int currentday = Mathf.CeilToInt((timeDiff) / 86400);
            return currentday;
        }
        else
        {
            return -1;
        }
    }

    void OnPurchaseSuccessful(string product)
    {
        // First throws if the reward XML has no product with this sku, which stops the rest of the
        // reward flow.
        XElement productNode = PurchaseRewardXml.Descendants("product").Where(rewards => (string)rewards.Attribute("sku") == product).First();
        GameDataManager.instance.CreatePurchaseDetailsNode(product, productNode.Attribute("price").Value, GameController.Coins);
        XElement currentLavel = GameDataManager.instance.getlevelNode(GameController.LastUnlockedLevel);
        // Retry count of the last unlocked level, or 0 when GameDataManager has no node for that
        // level. The retry attribute must parse as an integer.
        int RetryCount = 0;
        if (currentLavel != null)
        {
            RetryCount = int.Parse((string)currentLavel.Attribute("retry"));
        }
        int playedDays = GetCurrentDayForInappTracking();
        GameController.instance.LogFlurryEvent("Level_InApp_Tracking", "Level_No", GameController.LastUnlockedLevel + "");
        GameController.instance.LogFlurryEvent("Level_InApp_Tracking", "Level_Retry_Count", RetryCount + "");
        GameController.instance.LogFlurryEvent("Level_InApp_Tracking", "Playing_Days", playedDays + "");
        // The combined event joins level, retries and days with double underscores, for example
        // "12__3__2".
        GameController.instance.LogFlurryEvent("Level_InApp_Tracking", "LeveNo_Retry_PlayingDays", GameController.LastUnlockedLevel + "__" + RetryCount + "__" + playedDays);

        // Counts sale purchases per default special-mode category. After the increment the count
        // is at least 1, so the sale button on an open EpisodeScreen is hidden below.
        int _special = PlayerPrefs.GetInt("ChristmasCookieSale_" + GameDataManager.instance.DefaultSpecialModecategory, 0);
        _special = _special + 1;
        PlayerPrefs.SetInt("ChristmasCookieSale_" + GameDataManager.instance.DefaultSpecialModecategory, _special);
        if (GameDataManager.instance.GetGameDataField("AnyInAppDone") == "0")
        {
            GameDataManager.instance.setGameDataField("AnyInAppDone", "1");
        }

        if (PlayerPrefs.GetInt("ChristmasCookieSale_" + GameDataManager.instance.DefaultSpecialModecategory, 0) >= 1)
        {
            if (GameObject.Find("EpisodeScreen") != null)
            {
                GameObject.Find("EpisodeScreen").transform.Find("EpisodeContainer/common_elements/rightColumn/btn-Sale").gameObject.SetActive(false);
            }
        }

        GameController.instance.OnBackButtonPressed(true);
        GameController.instance.ShowInappMessage("ThemeSpecial", 0, false);
    }

    void OnCloseClick()
    {
        GameController.instance.OnCloseButtonPressed(true);
    }

    /// <summary>
    /// Blocks touch so a second tap cannot queue another handler before the first one runs.
    /// </summary>
    void OnButtonClick(Transform tapped_object)
    {
        GameController.instance.DisableTouch();
        GameController.instance.AddButtonTouchEffect(tapped_object, true);
    }

}
