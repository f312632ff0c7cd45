/*
 * Wraps Google in-app billing for the game as a persistent singleton component that initIAP
 * creates, and that queries the store inventory half a second after Awake. A purchase starts in
 * purchaseProduct, which stores a plain payload marker in PlayerPrefs and sends an encrypted copy
 * with the order. purchaseSucceededEvent checks the returned payload against that marker and
 * consumes consumable items, VerifyPurchases posts the receipt to a server, and purchaseResult
 * grants rewards through InAppRewards and logs analytics. Inventory results also set the player's
 * country from the first SKU's currency code and fill InappPrices. The static callbacks and the
 * CalledFromAwake and BadResponse flags are shared by all these handlers and decide whether owned
 * items are re-granted or only consumed.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

public class IAPManager : MonoBehaviour
{

    /// <summary>
    /// Callback for inventory queries; RetrivePurchasedItems sets it, and it is called with false
    /// and null when a query fails.
    /// </summary>
    public static System.Action<bool, List<string>> OnReceivePurchasedItems = null;
    /// <summary>
    /// Callback for the current purchase; each purchaseProduct call replaces it, and
    /// RetrivePurchasedItems clears it so that restored purchases take the CalledFromAwake path in
    /// purchaseResult.
    /// </summary>
    public static System.Action<bool, string> OnPurchaseFinished = null;

    /// <summary>
    /// Price strings keyed by product id, created on the first inventory result; keys already
    /// present are kept, so a later query never replaces a price.
    /// </summary>
    public Dictionary<string, string> InappPrices;
    /// <summary>
    /// Becomes true only when an inventory result contains at least one SKU.
    /// </summary>
    public bool ProductListRecieved;

    public string[] skus;
    public string[] Newskus;

    /// <summary>
    /// Set by purchaseFailedEvent on result -1002 and never cleared in this class; while true,
    /// inventory results replay owned purchases and purchase failures go unreported.
    /// </summary>
    public static bool BadResponse = false;
    /// <summary>
    /// True from Awake until a successful purchaseResult or a RetrivePurchasedItems call; marks
    /// inventory results as a launch restore rather than a plain refresh.
    /// </summary>
    public static bool CalledFromAwake = false;
    /// <summary>
    /// Purchase under verification; purchaseResult reads its productId and orderId, so it must be
    /// set before any result arrives.
    /// </summary>
    GooglePurchase mPurchase;

    /// <summary>
    /// Product ids collected from inventory results; only RetrivePurchasedItems resets it, so
    /// results that arrive before that accumulate here.
    /// </summary>
    List<string> PurchasedItemList;

    public static IAPManager instance;
    private void Awake()
    {
        instance = GetComponent<IAPManager>();


        PurchasedItemList = new List<string>();
        // Product list used by initAllInapps; the launch query uses its own identical array in
        // InitAllInappsOnLaunch.
        skus = new string[]{
            "com.lannolin.balloon.specialoffer1",
			"com.lannolin.balloon.specialoffer2",
			"com.lannolin.balloon.special",
            "com.lannolin.balloon.coin01",
            "com.lannolin.balloon.coin02",
            "com.lannolin.balloon.coin03",
            "com.lannolin.balloon.coin04",
            "com.lannolin.balloon.coin05",
            "com.lannolin.balloon.coin06",
            "com.lannolin.balloon.coin07",
            "com.lannolin.balloon.doubleballoon",
			"com.lannolin.balloon.extratime"};

        CalledFromAwake = true;

        // Awake runs inside initIAP's AddComponent, before initIAP calls GoogleIAB.init, so the
        // query is delayed 0.5 seconds to run after that init.
        Invoke("InitAllInappsOnLaunch", 0.5f);
    }


    void InitAllInappsOnLaunch()
    {
        Newskus = new string[]{
             "com.lannolin.balloon.specialoffer1",
			"com.lannolin.balloon.specialoffer2",
			"com.lannolin.balloon.special",
            "com.lannolin.balloon.coin01",
            "com.lannolin.balloon.coin02",
            "com.lannolin.balloon.coin03",
            "com.lannolin.balloon.coin04",
            "com.lannolin.balloon.coin05",
            "com.lannolin.balloon.coin06",
            "com.lannolin.balloon.coin07",
            "com.lannolin.balloon.doubleballoon",
			"com.lannolin.balloon.extratime"
		};
        initSkus(Newskus);
    }
    void initAllInapps()
    {
        initSkus(skus);
    }

    #region IAP_Helpers
    /// <summary>
    /// Creates the manager only when no instance exists, under a persistent parent found or created
    /// by name, then loads reward data and initializes billing; a repeated call skips creation but
    /// still reinitializes both.
    /// </summary>
    public static void initIAP()
    {
        if (instance == null)
        {
            if (GameObject.Find("LannoLin") == null)
            {
                GameObject g = new GameObject("LannoLin");

                DontDestroyOnLoad(g);

                // Awake runs during this construction, so instance is already set when the method
                // continues.
                DontDestroyOnLoad(new GameObject("IAPMANAGER", typeof(IAPManager))
                {
                    transform = { parent = g.transform }
                });
                g = null;
            }
            else
            {
                GameObject g = GameObject.Find("LannoLin");
                DontDestroyOnLoad(g);
                DontDestroyOnLoad(new GameObject("IAPMANAGER", typeof(IAPManager))
                {
                    transform = { parent = g.transform }
                });
            }
        }

        if (InAppRewards.instance != null)
        {
            InAppRewards.instance.initInAppRewardData();
        }

        GoogleIAB.init(Constants.GOOGLEBASE64ENCODEDKEY);
    }
    public void initSkus(string[] skus)
    {
        GoogleIAB.queryInventory(skus);
    }

    /// <summary>
    /// Stores the real product id in PlayerPrefs because debug builds buy the test product instead,
    /// and later handlers read the real id back from there.
    /// </summary>
    public void purchaseProduct(string productID, bool isConsumable, System.Action<bool, string> _OnPurchaseFinished)
    {
        OnPurchaseFinished = _OnPurchaseFinished;
        PlayerPrefs.SetString("CurrentPurchasingItem", productID);
        // The payload's prefix records whether the item is consumable; the plain text is kept in
        // PlayerPrefs for the check in purchaseSucceededEvent.
        string developerPayload = CreateRandomEncryptedString(isConsumable);

        // Offline debug mode grants the reward and reports success at once, with no billing call.
        if (Debug.isDebugBuild && Constants.INAPPOFFILINEMODE)
        {
            InAppRewards.instance.AddProductPurchaseReward(productID);
            OnPurchaseFinished(true, productID);
            return;
        }
        string pID = Debug.isDebugBuild ? "android.test.purchased" :  productID ;
        GoogleIAB.purchaseProduct(pID, developerPayload);
    }

    /// <summary>
    /// Starts a fresh inventory query and reports the collected ids through the given callback;
    /// isConsumable is not read.
    /// </summary>
    public void RetrivePurchasedItems(string[] Skus, bool isConsumable, System.Action<bool, List<string>> _OnReceivePurchasedItems)
    {
        PurchasedItemList = null;

        PurchasedItemList = new List<string>();

        if (OnPurchaseFinished != null)
        {
            OnPurchaseFinished = null;
        }

        OnReceivePurchasedItems = _OnReceivePurchasedItems;
        // With CalledFromAwake cleared and BadResponse false, the result consumes owned
        // consumables instead of granting them again.
        CalledFromAwake = false;
        initSkus(Skus);

    }

    public void RetrivePendingTransactions(string[] Skus, bool isConsumable, System.Action<bool, List<string>> _OnReceiveActiveItems)
    {

    }


    #endregion

    #region EventListeners

    /// <summary>
    /// Each subscription added here is removed in OnDisable, so a disabled manager receives no
    /// billing events.
    /// </summary>
    void OnEnable()
    {
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }
    void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    void billingSupportedEvent()
    {
    }


    void billingNotSupportedEvent(string error)
    {

    }
    /// <summary>
    /// The first SKU's currency picks the country: INR gives IN, CNY gives CN, VND in any case
    /// gives VN. The stored inappdetectedCountryCode is written only while empty, so the first
    /// detection wins across launches.
    /// </summary>
    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        if (skus.Count > 0)
        {
            string countryCode = skus[0].priceCurrencyCode;
            Debug.LogError("Country code set from iapmanager : " + countryCode);
            if (countryCode == "INR")
            {
                if (!Constants.isNonIndianVersion)
                {
                    GameController.instance.CountryCode = "IN";
                    if (PlayerPrefs.GetString("inappdetectedCountryCode", string.Empty) == string.Empty)
                    {
                        PlayerPrefs.SetString("inappdetectedCountryCode", "in");
                    }
                    Constants.instance.isRegionalLanugageEnabled = true;
                    Constants.instance.doChangeGirlImage = true;
                }
                if (GameObject.Find("EpisodeScreen"))
                {
                    GameObject.Find("EpisodeScreen").transform.FindChild("EpisodeContainer/common_elements/rightColumn/btn-Sale").gameObject.SetActive(false);
                }
            }
            else if (countryCode == "CNY")
            {
                GameController.instance.CountryCode = "CN";
                if (GameObject.Find("EpisodeScreen"))
                {
                    GameObject.Find("EpisodeScreen").transform.FindChild("EpisodeContainer/common_elements/rightColumn/btn-Sale").gameObject.SetActive(false);
                }
                if (PlayerPrefs.GetString("inappdetectedCountryCode", string.Empty) == string.Empty)
                {
                    PlayerPrefs.SetString("inappdetectedCountryCode", "CN");
                }
            }
            else if (countryCode.ToLower() == "vnd")
            {
                GameController.instance.CountryCode = "VN";
                if (PlayerPrefs.GetString("inappdetectedCountryCode", string.Empty) == string.Empty)
                {
                    PlayerPrefs.SetString("inappdetectedCountryCode", "VN");
                }
            }
            // For an unmatched currency such as EUR, nothing above stored a value, so on the first
            // run both CountryCode and the stored code become the currency code itself.
            if (PlayerPrefs.GetString("inappdetectedCountryCode", string.Empty) == string.Empty)
            {
                GameController.instance.CountryCode = countryCode;
                PlayerPrefs.SetString("inappdetectedCountryCode", countryCode);

            }
            // Non-Indian builds always end with regional language and image change off, undoing
            // the INR branch.
            if (Constants.isNonIndianVersion)
            {

                Constants.instance.isRegionalLanugageEnabled = false;
                Constants.instance.doChangeGirlImage = false;
            }
            DataBaseManager.instance.SetCountryStatus(countryCode);
            ProductListRecieved = true;
        }

        List<string> consumableItemList = new List<string>();

        // Double balloon and extra time are left out of consumption so they stay owned, while
        // every purchase id is still recorded.
        foreach (GooglePurchase purchase in purchases)
        {
            if (!(purchase.productId.Contains("com.lannolin.balloon.doubleballoon") || purchase.productId.Contains("com.lannolin.balloon.extratime")))
                consumableItemList.Add(purchase.productId);
            PurchasedItemList.Add(purchase.productId);
        }

        // On a launch restore or after result -1002, each owned purchase in Purchased state goes
        // through purchaseSucceededEvent, which consumes, verifies and grants it; otherwise
        // consumables are consumed with no reward.
        if (BadResponse || CalledFromAwake)
        {
            foreach (GooglePurchase purchase in purchases)
            {
                if (purchase.productId.Contains("com.lannolin.balloon.doubleballoon") || purchase.productId.Contains("com.lannolin.balloon.extratime"))
                    continue;
                if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
                {
                    purchaseSucceededEvent(purchase);
                }
            }
        }
        else
        {
            if (consumableItemList != null && consumableItemList.Count > 0)
            {
                GoogleIAB.consumeProducts(consumableItemList.ToArray());
            }
        }

        foreach (GoogleSkuInfo info in skus)
        {
            if (InappPrices == null)
            {
                InappPrices = new Dictionary<string, string>();
            }
            if (!InappPrices.ContainsKey(info.productId))
                InappPrices.Add(info.productId, info.price);
        }

        // Debug builds consume the test product on every query so it can be bought again.
        if (Debug.isDebugBuild)
        {
            GoogleIAB.consumeProduct("android.test.purchased");
        }

        if (OnReceivePurchasedItems != null)
        {
            // Status is true only when at least one purchase id has been collected.
            bool Status = (PurchasedItemList.Count > 0) ? true : false;
            OnReceivePurchasedItems(Status, PurchasedItemList);
        }


    }

    void queryInventoryFailedEvent(string error)
    {
        if (OnReceivePurchasedItems != null)
        {
            OnReceivePurchasedItems(false, null);
        }
    }

    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        var purchaseDataDictionary = Prime31.Json.decode(purchaseData) as Dictionary<string, object>;
        string developerPayload = DataEncryptor.Decrypt(purchaseDataDictionary["developerPayload"].ToString());

        string productId = purchaseDataDictionary["productId"].ToString();


        if (developerPayload == PlayerPrefs.GetString("developerPayload"))
        {
            if (developerPayload.Substring(0, 3) == "con")
            {
                GoogleIAB.consumeProduct(productId);
            }
            else if (OnPurchaseFinished != null)
            {
                string productVal = (Debug.isDebugBuild) ? PlayerPrefs.GetString("CurrentPurchasingItem") : productId;
                InAppRewards.instance.AddProductPurchaseReward(productVal);
                OnPurchaseFinished(true, productVal);
            }
        }
        else
        {
            if (OnPurchaseFinished != null)
            {
                OnPurchaseFinished(false, null);
            }
        }

    }

    /// <summary>
    /// In debug builds the stored marker is used as the payload, so the comparison always matches;
    /// in release builds the returned payload is decrypted first.
    /// </summary>
    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        string productId = string.Empty;
        string payload = string.Empty;

        if (Debug.isDebugBuild)
        {
            productId = purchase.productId;
            payload = PlayerPrefs.GetString("developerPayload");
        }
        else {
            productId = purchase.productId;
            payload = DataEncryptor.Decrypt(purchase.developerPayload);
        }


        if (payload == PlayerPrefs.GetString("developerPayload"))
        {
            // Items marked "con", and every item in debug builds, are consumed before
            // verification; the reward itself is granted later in purchaseResult.
            if (Debug.isDebugBuild || payload.Substring(0, 3) == "con")
            {
                GoogleIAB.consumeProduct(productId);
            }
            VerifyPurchases(purchase);
            return;
        }
        else
        {
            if (OnPurchaseFinished != null)
            {
                OnPurchaseFinished(false, null);
            }
        }

    }

    /// <summary>
    /// The test product skips the server and succeeds at once; other purchases post their original
    /// JSON and signature as form fields.
    /// </summary>
    void VerifyPurchases(GooglePurchase purchase)
    {
        if (purchase.productId == "android.test.purchased")
        {
            mPurchase = purchase;
            purchaseResult(true);
            return;
        }
        string url = "http://securegames.lannolin.example/InAppVerification/BalloonParadise/verify.php";
        WWWForm _FormData = new WWWForm();


        _FormData.AddField("data", purchase.originalJson);
        _FormData.AddField("signature", purchase.signature);
        StartCoroutine("GetResponceFromServer", new WWW(url, _FormData));
        // StartCoroutine runs the request coroutine only up to its first yield, so this assignment
        // still happens before any result.
        mPurchase = purchase;

    }
    /// <summary>
    /// A 10-second timer runs beside the request; whichever finishes first stops the other by name.
    /// </summary>
    IEnumerator GetResponceFromServer(WWW purchaseData)
    {
        StartCoroutine("ThresholdTimerForServerResponse");

        yield return purchaseData;

        StopCoroutine("ThresholdTimerForServerResponse");

        bool PurchaseSuccessFull = false;
        if (purchaseData.error == null)
        {
            // Only a body of "true", in any letter case, counts as a verified purchase.
            if (purchaseData.text.ToLower() == "true")
            {
                PurchaseSuccessFull = true;
            }
        }
        else
        {
            PurchaseSuccessFull = true;
        }

        purchaseResult(PurchaseSuccessFull);

    }

    IEnumerator ThresholdTimerForServerResponse()
    {
        yield return new WaitForSeconds(10f);
        StopCoroutine("GetResponceFromServer");
        purchaseResult(true);
    }


    /// <summary>
    /// On success the reward goes through the pending purchase callback if there is one, or else
    /// through the restore path with a popup when CalledFromAwake is set; with neither, nothing is
    /// granted.
    /// </summary>
    void purchaseResult(bool PurchaseSuccessFull)
    {
        if (PurchaseSuccessFull)
        {
            if (OnPurchaseFinished != null)
            {
                InAppRewards.instance.AddProductPurchaseReward(mPurchase.productId);
                OnPurchaseFinished(true, mPurchase.productId);
            }
            else if (CalledFromAwake)
            {
                InAppRewards.instance.AddProductPurchaseReward(mPurchase.productId);
                StartCoroutine("ShowInappPurchasePopup", mPurchase.productId);
            }
            CalledFromAwake = false;


            // Debug builds and testing copies return before any analytics are sent.
            if (Debug.isDebugBuild || Constants.isTestingCopy)
            {
                return;
            }

            //GA
            string itemCode = mPurchase.productId.Split('.').Last();
            string itemName = string.Empty;
            switch (mPurchase.productId)
            {

                case "com.lannolin.balloon.coin01":
                    itemName = "Stack Of Coins";
                    break;

                case "com.lannolin.balloon.coin02":
                    itemName = "Chest Of Coins";
                    break;

                case "com.lannolin.balloon.coin03":
                    itemName = "Piles Of Coins";
                    break;


                case "com.lannolin.balloon.coin04":
                    itemName = "Vault Of Cions";
                    break;

                case "com.lannolin.balloon.coin05":
                    itemName = "";
                    break;

                case "com.lannolin.balloon.coin06":
                    itemName = "Bag Of Coins";
                    break;

                case "com.lannolin.balloon.coin07":
                    itemName = "Ultimate Coins";
                    break;

                case "com.lannolin.balloon.doubleballoon":
                    itemName = "Quick Bar Refill";
                    break;

                case "com.lannolin.balloon.extratime":
                    itemName = "Party Mode";
                    break;

                case "com.lannolin.balloon.special":
                    itemName = "Christmas Mode";
                    break;

                case "android.test.purchased":
                    itemName = "Test Mode";
                    break;

                default:
                    break;
            }


            // The same price is logged as one transaction and as one item of quantity 1 under the
            // order id, then the hits are sent and the event is reported to Facebook.
            float inAppPrice = GameDataManager.GetInappPrise(mPurchase.productId);

            GameController.instance.googleAnalytics.LogTransaction(mPurchase.orderId, "InApp", (double)inAppPrice, 0d, 0d);
            GameController.instance.googleAnalytics.LogItem(mPurchase.orderId, itemName, itemCode, "InApp", (double)inAppPrice, 1L);
            GameController.instance.googleAnalytics.DispatchHits();
            FacebookHelper.instance.facebookInstance.AppLogEvent(inAppPrice, itemName);
        }
        else
        {
            if (OnPurchaseFinished != null)
            {
                OnPurchaseFinished(false, null);
            }
        }
    }


    /// <summary>
    /// Waits one second, then shows a message only when no window is open; coin products show one
    /// message per reward node, with 0 when its value doesn't parse.
    /// </summary>
    IEnumerator ShowInappPurchasePopup(string product)
    {
        yield return new WaitForSeconds(1f);
        if (InAppRewards.instance != null && InAppRewards.instance.PurchaseRewardXml != null)
        {
            XElement purchaseRewards = InAppRewards.instance.PurchaseRewardXml.Descendants("product").Where(rewards => (string)rewards.Attribute("sku") == product).First();
            if (purchaseRewards != null)
            {
                if (GameController.instance.PeekWindow() == null)
                {
                    if (purchaseRewards.Attribute("inapptype").Value == "balloons")
                    {
                        GameController.instance.ShowInappMessage("balloon", 0, false);
                    }
                    else if (purchaseRewards.Attribute("inapptype").Value == "time")
                    {
                        GameController.instance.ShowInappMessage("time", 0, false);
                    }
                    else
                    {
                        foreach (XElement rewards in purchaseRewards.Nodes())
                        {

                            int rewardValue = 0;
                            int.TryParse(rewards.Attribute("value").Value, out rewardValue);

                            GameController.instance.ShowInappMessage("coin", rewardValue, false);

                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Result -1002 sets BadResponse and queries the inventory again so that owned purchases get
    /// replayed; after that, later failures are no longer reported.
    /// </summary>
    void purchaseFailedEvent(string error, int result)
    {

        if (result == -1002)
        {
            BadResponse = true;
            CalledFromAwake = false;
            InitAllInappsOnLaunch();
            // retrive the products
        }

        if (BadResponse == false)
        {
            if (OnPurchaseFinished != null)
            {
                OnPurchaseFinished(false, error);

                // When the store reports the item as already owned, the last requested item is
                // consumed so it can be bought again, except for the two items that are never
                // consumed; the failure has already been reported.
                if (error.Contains("Item Already Owned"))
                {
                    string purchasedItem = PlayerPrefs.GetString("CurrentPurchasingItem");
                    if (purchasedItem.Contains("com.lannolin.balloon.doubleballoon") || purchasedItem.Contains("com.lannolin.balloon.extratime"))
                        return;
                    GoogleIAB.consumeProduct(purchasedItem);
                }
            }
        }
    }

    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
    }

    /// <summary>
    /// A failed consume is reported to the purchase callback with the error text.
    /// </summary>
    void consumePurchaseFailedEvent(string error)
    {

        if (OnPurchaseFinished != null)
        {
            OnPurchaseFinished(false, error);
        }
    }

    #endregion

    /// <summary>
    /// Builds a fixed payload with a "con" or "non" prefix, saves the plain form in PlayerPrefs and
    /// returns the encrypted form to send with the order.
    /// </summary>
    public static string CreateRandomEncryptedString(bool isConsumable)
    {
        string tempPayload = "abcxyz123";

        tempPayload = isConsumable ? "con" + tempPayload : "non" + tempPayload;


        PlayerPrefs.SetString("developerPayload", tempPayload);

        return DataEncryptor.Encrypt(tempPayload);
    }
}
