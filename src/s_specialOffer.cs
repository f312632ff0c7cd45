/*
 * Shows a discounted coin offer whose product, labels and price depend on the offer
 * InAppoffersManager reports and on the player's paying or non-paying type. Start fills in the
 * texts, picks inappkey, may replace the button text with the store's localized price, and closes
 * the popup at once if an offer was already bought. Taps go through onShortTap to the buy or close
 * handler, and buying uses a loading bar, a 30-second timeout and a store callback tracked by the
 * PurchaseCalled string. When the popup was opened from Rescue, closing it reopens Rescue unless a
 * successful purchase has handed that step to InAppoffersManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using UnityEngine;

public class s_specialOffer : MonoBehaviour
{
    XDocument PurchaseRewardXml;
    public GameObject loadingBar;
    public string LastOpenedScreen;
    public TextMesh coinText;
    public TextMesh buttonText;
    public TextMesh offText;
    /// <summary>
    /// Set in Start when the popup was opened from Rescue and cleared on a successful purchase.
    /// OnDisable reopens the Rescue popup only while this is true.
    /// </summary>
    bool doOpenRescue;
    public string PurchaseCalled = string.Empty;
    /// <summary>
    /// Store product id to buy. It stays empty if neither the active offer nor the user type
    /// selects one.
    /// </summary>
    private string inappkey = string.Empty;
    /// <summary>
    /// Holds "paying" or "nonpaying" depending on the active offer. OnPurchaseSuccessful turns it
    /// into an offerFinishedFor value of 2 or 1.
    /// </summary>
    public string doInappForUserType = string.Empty;

    void OnEnable()
    {
        Gesture.onTouchDownE += onShortTap;
        Gesture.onMouse1DownE += onShortTap;
    }

    IEnumerator Start()
    {
        PurchaseRewardXml = XDocument.Parse(((TextAsset)Resources.Load("Xmls/InApp/purchaserewardsGoogle")).ToString());

        inappkey = string.Empty;
        // The offer number is read before the 0.2 s wait. Offer 1 selects the non-paying product
        // and texts, offer 2 the paying ones, and any other value leaves the prefab's texts
        // unchanged and doInappForUserType empty.
        int Currentoffer = InAppoffersManager.instance.IsOfferActive();
        yield return new WaitForSeconds(0.2f);
        if (Currentoffer == 1)
        {
            doInappForUserType = "nonpaying";
            coinText.text = "80";
            offText.text = "80%";
            inappkey = "com.lannolin.balloon.specialoffer2";
            buttonText.text = "$0.99";
        }
        else if (Currentoffer == 2)
        {
            doInappForUserType = "paying";
            coinText.text = "80";
            offText.text = "40%";
            inappkey = "com.lannolin.balloon.specialoffer1";
            buttonText.text = "$2.99";
        }
        // A set user type overrides the product chosen from the offer number, while the texts keep
        // the values of the offer.
        if (InAppoffersManager.instance.UserType == "paying")
        {
            inappkey = "com.lannolin.balloon.specialoffer1";
        }
        else if (InAppoffersManager.instance.UserType == "nonpaying")
        {
            inappkey = "com.lannolin.balloon.specialoffer2";
        }


        // The hard-coded label is replaced by the store price only when price updates are on, the
        // country code is neither IN nor CN, and the price table has a non-null entry for
        // inappkey.
        if (s_ShopScreen.DoUpdateInappPrices && GameController.instance.CountryCode != "IN" && GameController.instance.CountryCode != "CN"
           && inappkey != string.Empty && IAPManager.instance.InappPrices != null && IAPManager.instance.InappPrices.Count > 0
           && IAPManager.instance.InappPrices.ContainsKey(inappkey) && IAPManager.instance.InappPrices[inappkey] != null)
        {

            string inapp_price = IAPManager.instance.InappPrices[inappkey];
            buttonText.text = inapp_price;
        }
        // A stored offerFinishedFor above 0 means an offer was already bought, so the popup closes
        // itself right away.
        if (PlayerPrefs.GetInt("offerFinishedFor", 0) > 0)
        {
            GameController.instance.OnCloseButtonPressed(true);
        }

        // Set only after the 0.2 s wait, so a popup disabled before then does not reopen Rescue.
        if (LastOpenedScreen != null && LastOpenedScreen == "Rescue")
        {
            doOpenRescue = true;
        }
    }



    void OnDisable()
    {
        Gesture.onTouchDownE -= onShortTap;
        Gesture.onMouse1DownE -= onShortTap;
        // Closing a popup opened from Rescue spawns the Rescue popup again and pushes it as a
        // window. A successful purchase clears doOpenRescue to skip this.
        if (LastOpenedScreen != null && LastOpenedScreen == "Rescue" && doOpenRescue)
        {
            GameObject Card = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/" + LastOpenedScreen, false);
            GameController.instance.PushWindow(Card);
        }
    }

    void onShortTap(Vector2 pos)
    {
        Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        // Hits are filtered by layer mask and a 10-unit range, then matched by object name.
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f, 512);

        if (hit.collider != null)
        {
            if (hit.transform.name == "btn-offerBuy" && GameController.instance.isTouchAvailable())
            {
                OnButtonClick(hit.transform);
                // The handler is invoked by name after Invokedelay, so the string must match the
                // method name.
                Invoke("OnOKChristmasClick", GameController.instance.Invokedelay);

            }
            else if (hit.transform.name == "btn-close_sale" && GameController.instance.isTouchAvailable())
            {
                OnButtonClick(hit.transform);
                Invoke("OnCloseClick", GameController.instance.Invokedelay);
            }
        }

    }

    IEnumerator StartThresholdTimer()
    {

        // Real time keeps the 30 s limit running even when Time.timeScale is zero.
        float pauseTime = Time.realtimeSinceStartup + 30f;//wait for 30 second seconds

        while (Time.realtimeSinceStartup < pauseTime)
        {
            yield return 0;
        }

        // A state still at "Initiated" after 30 s means no callback came, so the state becomes
        // "failed" and the bar is hidden. A later callback still runs and overwrites the state.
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

            // Logs where the purchase button was pressed: Rescue when opened from there, otherwise
            // Episode.
            if (LastOpenedScreen == "Rescue")
            {
                GameController.instance.LogFlurryEvent("SpecialOffer_PurchaseClick", "Place", "Rescue");
            }
            else
            {

                GameController.instance.LogFlurryEvent("SpecialOffer_PurchaseClick", "Place", "Episode");
            }
            // The state is set before the timer is started by name. This way the timer sees
            // "Initiated", and StopCoroutine with the same string can cancel it.
            PurchaseCalled = "Initiated";
            StartCoroutine("StartThresholdTimer");
            StartLoadingBar();

            string inappId = string.Empty;

            // Buys whichever product Start selected; the callback captures inappId.
            inappId = inappkey;
            IAPManager.instance.purchaseProduct(inappId, showProgressBar, (didSucceded, productID) =>
            {
                // Success grants and records the purchase before the state changes. Both outcomes
                // hide the bar and cancel the timeout.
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
        // Unity's bool check also skips a destroyed loading bar, so a late callback after the
        // popup is gone does nothing here.
        if (loadingBar)
        {
            loadingBar.SetActive(false);
        }
    }
    /// <summary>
    /// Returns days since the stored LevelPlayTime, rounded up. A difference of 172800 s gives
    /// exactly 2 and 172801 s gives 3. Returns -1 when nothing is stored.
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
        // First throws if no reward product has this sku, so every product id Start can choose
        // needs an entry in the reward XML.
        XElement productNode = PurchaseRewardXml.Descendants("product").Where(rewards => (string)rewards.Attribute("sku") == product).First();
        GameDataManager.instance.CreatePurchaseDetailsNode(product, productNode.Attribute("price").Value, GameController.Coins);
        XElement currentLavel = GameDataManager.instance.getlevelNode(GameController.LastUnlockedLevel);
        int RetryCount = 0;
        if (currentLavel != null)
        {
            RetryCount = int.Parse((string)currentLavel.Attribute("retry"));
        }
        int playedDays = GetCurrentDayForInappTracking();
        GameController.instance.LogFlurryEvent("Level_InApp_Tracking", "Level_No", GameController.LastUnlockedLevel + "");
        GameController.instance.LogFlurryEvent("Level_InApp_Tracking", "Level_Retry_Count", RetryCount + "");
        GameController.instance.LogFlurryEvent("Level_InApp_Tracking", "Playing_Days", playedDays + "");
        GameController.instance.LogFlurryEvent("Level_InApp_Tracking", "LeveNo_Retry_PlayingDays", GameController.LastUnlockedLevel + "__" + RetryCount + "__" + playedDays);

        // Purchase analytics use the same Rescue or Episode place as the click event.
        if (LastOpenedScreen == "Rescue")
        {
            GameController.instance.LogFlurryEvent("SpecialOffer_Purchase", "Place", "Rescue");
        }
        else
        {

            GameController.instance.LogFlurryEvent("SpecialOffer_Purchase", "Place", "Episode");
        }
        if (GameDataManager.instance.GetGameDataField("AnyInAppDone") == "0")
        {
            GameDataManager.instance.setGameDataField("AnyInAppDone", "1");
        }


        // Records which offer was bought: 2 for the paying offer and 1 otherwise, including when
        // no offer type was set. Start closes any later popup while this value is above 0.
        if (doInappForUserType == "paying")
        {
            PlayerPrefs.SetInt("offerFinishedFor", 2);

        }
        else
        {
            PlayerPrefs.SetInt("offerFinishedFor", 1);

        }
        // Cleared so OnDisable does not reopen Rescue. When the popup came from Rescue, that step
        // passes to InAppoffersManager through doOpenRescueScreen.
        doOpenRescue = false;
        if (LastOpenedScreen == "Rescue")
        {
            InAppoffersManager.instance.doOpenRescueScreen = true;
        }
        GameController.instance.OnBackButtonPressed(true);
        GameController.instance.ShowMessage("txt_congratulations", "txt_inappsuccess");
    }

    void OnCloseClick()
    {
        GameController.instance.OnCloseButtonPressed(true);
    }

    void OnButtonClick(Transform tapped_object)
    {
        GameController.instance.DisableTouch();
        GameController.instance.AddButtonTouchEffect(tapped_object, true);
    }

}
