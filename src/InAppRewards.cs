/*
 * Grants the contents of purchased products as a singleton component, using a per-country reward
 * XML that initInAppRewardData loads and that must be present before any grant. Each grant finds
 * the product element by its sku attribute and branches on inapptype: special, special_offer,
 * balloons, time, or coin amounts read from child nodes. Coins bought also add to a PlayerPrefs
 * counter, and the offer session tracking is reset when no offer is active or finished.
 */
using UnityEngine;
using System.Xml.Linq;
using System.Linq;

public class InAppRewards : MonoBehaviour
{
    /// <summary>
    /// Awake keeps the first instance; any later copy destroys its own GameObject.
    /// </summary>
    public static InAppRewards instance;
    public XDocument PurchaseRewardXml;

    float PurchaseProductPrice;
   [HideInInspector]
    public int saleInappEnergyHours = 4;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void initInAppRewardData()
    {

        // IAPManager.initIAP calls this when the instance already exists.
        PurchaseRewardXml = InappLocalizeManager.instance.GetCountryXML();
    }

    /// <summary>
    /// Debug builds ignore the argument and read CurrentPurchasingItem, because test purchases come
    /// back under the test product id.
    /// </summary>
    public void AddProductPurchaseReward(string product)
    {
        if (Debug.isDebugBuild)
        {
            product = PlayerPrefs.GetString("CurrentPurchasingItem");
        }

        string skuattributename = "sku";
        XElement purchaseRewards = PurchaseRewardXml.Descendants("product").Where(rewards => (string)rewards.Attribute(skuattributename) == product).First();
        if (purchaseRewards.Attribute("inapptype").Value == "special")
        {
            AddSpecialInappRewards();
        }

        // offer inapp coins    
        else if (purchaseRewards.Attribute("inapptype").Value == "special_offer")
        {
            // Offers 1 and 2 both add 80 coins; any other offer value adds none, but
            // OnOfferinappDone still runs.
            if (InAppoffersManager.instance.currentRunningOffer == 2)
            {
                GameController.Coins += 80;
                GameController.instance.UpdateGameCurrencyFromConstans(0);
                int PurchasedCoins = PlayerPrefs.GetInt("PurcahseedCoinStatus", 0);
                PurchasedCoins += 80;
                PlayerPrefs.SetInt("PurcahseedCoinStatus", PurchasedCoins);

            }
            else if (InAppoffersManager.instance.currentRunningOffer == 1)
            {
                GameController.Coins += 80;
                GameController.instance.UpdateGameCurrencyFromConstans(0);
                int PurchasedCoins = PlayerPrefs.GetInt("PurcahseedCoinStatus", 0);
                PurchasedCoins += 80;
                PlayerPrefs.SetInt("PurcahseedCoinStatus", PurchasedCoins);
            }
            InAppoffersManager.instance.OnOfferinappDone();
        }

        else if (purchaseRewards.Attribute("inapptype").Value == "balloons")
        {
            GameDataManager.instance.setGameDataField("DoubleBalloonsInApp", "1");
        }

        else if (purchaseRewards.Attribute("inapptype").Value == "time")
        {
            GameDataManager.instance.setGameDataField("ExtraTimeInApp", "1");
        }

        else
        {
            // Each child node's value is added, so two nodes with values 100 and 50 add 150 to
            // Coins and to the purchased-coin counter.
            foreach (XElement rewards in purchaseRewards.Nodes())
            {
                int addCoin = int.Parse(rewards.Attribute("value").Value);

                GameController.Coins += addCoin;
                GameController.instance.UpdateGameCurrencyFromConstans(0);
                int oldPurchasedCoins = PlayerPrefs.GetInt("PurcahseedCoinStatus", 0);
                oldPurchasedCoins += addCoin;
                PlayerPrefs.SetInt("PurcahseedCoinStatus", oldPurchasedCoins);
            }
        }
        // Offer tracking resets only when no offer is active and none has been recorded as
        // finished.
        if (InAppoffersManager.instance.IsOfferActive() == 0 && PlayerPrefs.GetInt("offerFinishedFor", 0) == 0)
        {
            PlayerPrefs.SetInt("NotEnoughConditionTriggerd", 0);
            InAppoffersManager.instance.SessionCount = 0;
            PlayerPrefs.SetInt("sessionCountForInappOffer", 0);
        }
    }

    /// <summary>
    /// Adds 30 coins and 4 swap powers, clears dragonBar and starts infinite energy; start and end
    /// timestamps go to PlayerPrefs and the web store.
    /// </summary>
    void AddSpecialInappRewards()
    {
        GameController.Coins += 30;
        GameController.instance.UpdateGameCurrencyFromConstans(0);
        PlayerPrefs.SetFloat("dragonBar", 0);

        PlayerPrefs.SetString("InfiniteEnergyStarted", "started");
        PlayerPrefs.SetString("InfiniteEnergyStartTime", s_Energy.instance.GetCurrentTimeStamp().ToString());

        WebCallBack.instance.Set_StoreData("InfiniteEnergyStarted", PlayerPrefs.GetString("InfiniteEnergyStarted"));
        WebCallBack.instance.Set_StoreData("InfiniteEnergyStartTime", PlayerPrefs.GetString("InfiniteEnergyStartTime"));

        if (Debug.isDebugBuild)
        {
            // Debug builds end the energy after 5 minutes; release builds use
            // saleInappEnergyHours, so the default of 4 gives 4 * 60 * 60 = 14400 seconds.
            PlayerPrefs.SetString("InfiniteEnergyEndTime", (s_Energy.instance.GetCurrentTimeStamp() + 5 * 60).ToString());
        }
        else
        {
            PlayerPrefs.SetString("InfiniteEnergyEndTime", (s_Energy.instance.GetCurrentTimeStamp() + saleInappEnergyHours * 60 * 60).ToString());
        }
        WebCallBack.instance.Set_StoreData("InfiniteEnergyEndTime", PlayerPrefs.GetString("InfiniteEnergyEndTime"));

        if (GameObject.Find("EpisodeScreen"))
        {
            GameObject.Find("EpisodeScreen").GetComponent<s_episodeScreen>().OnClaimButtonPressed();
        }

        GameController.SwapPowerCount += 4;
        GameDataManager.instance.setPowerCount(2, GameController.SwapPowerCount, 1);

    }


}
