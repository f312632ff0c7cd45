/*
 * Runs an in-app shop popup with a coin tab and a party-mode tab. Awake loads a country-specific
 * product XML and sets the micropayment flag. OnEnable fills each buy button with the price and
 * sku text from that XML, hooks the touch handlers and schedules the first tab switch; Start logs
 * where the shop was opened from. A touch is raycast and routed by collider name. A buy touch
 * reads the button's sku, logs a click, and after a delay starts an IAPManager purchase that a
 * 30-second timer coroutine guards. A successful purchase grants the reward, records purchase
 * history and logs analytics; OnDisable unhooks input and may push a follow-up popup chosen by
 * LastOpenedScreen or lastPowerPurchaseId.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using System.Xml.Linq;

public class s_ShopScreen : MonoBehaviour {

	/// <summary>
	/// Product catalog for the player's country. Each "product" element carries sku, inapptype,
	/// price and value attributes plus child nodes with their own value attribute. The UI fill, the
	/// click and purchase analytics, and reward granting all query this same document.
	/// </summary>
	XDocument PurchaseRewardXml;
	
	/// <summary>
	/// Purchase state. PurchaseProductInvoke sets "Initiated", the IAPManager callback sets
	/// "GotResponse", and StartThresholdTimer sets "failed" if 30 seconds pass while it is still
	/// "Initiated".
	/// </summary>
	public string PurchaseCalled = string.Empty;

	/// <summary>
	/// Set from the touched button's txt-sku text and cleared once PurchaseProductInvoke passes it
	/// on, so an empty value means no purchase is pending.
	/// </summary>
	string PurchaseProductId = string.Empty;
	/// <summary>
	/// Compared with the stored HigherInAppPrice preference and reset to 0 after each purchase
	/// call.
	/// </summary>
	float PurchaseProductPrice = 0f;
	string RewardType = string.Empty;
	
	/// <summary>
	/// Limits the 50-coin video reward to one grant per component; this class sets it to true and
	/// never back to false.
	/// </summary>
	bool isVideoViewed=false;
	/// <summary>
	/// The coin tab's container, holding the numbered "Container-" buy buttons and the
	/// "designContainer" coin labels.
	/// </summary>
	Transform CoinRootContainer;
	/// <summary>
	/// The "PopupBox" child; most child lookups in this class are relative to it.
	/// </summary>
	Transform thisTransform;
	/// <summary>
	/// Set by whoever opens the shop. Values 1, 2 and 4 pick the power the shop was opened for;
	/// Start and the analytics methods use it, and OnDisable reopens the PowerPurchase popup when
	/// it is nonzero.
	/// </summary>
	public int lastPowerPurchaseId = 0;
	
	public GameObject loadingBar;
	
	/// <summary>
	/// Source the shop was opened from. The named values are compared in Start, FlurryInappreasonId
	/// and FlurryForInappPurchased; OnDisable treats any other non-empty value as a prefab name
	/// under Prefabs/Popups.
	/// </summary>
	public string LastOpenedScreen = string.Empty;
	
	/// <summary>
	/// OnEnable sets this to false when IAPManager has not yet received its product list and a SKU
	/// request was just sent, and to true otherwise.
	/// </summary>
	public static bool DoUpdateInappPrices = false;
	/// <summary>
	/// Null until ChangeTab first runs, then either Tab_coin or Tab_discoMode; ChangeTab flips
	/// between them.
	/// </summary>
	Transform CurrentTab;
	public Transform Tab_coin;
	public Transform Tab_discoMode;
	
	int BottomRootContainer;
	
	/// <summary>
	/// Android Java handles, created only at the end of AddProductPurchaseReward to pass the
	/// purchased sku to a native plugin.
	/// </summary>
	static AndroidJavaClass plugin;
	static AndroidJavaClass unityPlayer;
	static AndroidJavaObject activity;
	
	
	/// <summary>
	/// Awake runs before OnEnable, so the XML and transforms resolved here are ready when OnEnable
	/// fills the buttons.
	/// </summary>
	void Awake ()
	{
		thisTransform = transform.FindChild("PopupBox");
		CoinRootContainer = thisTransform.FindChild("CoinRootContainer");

		// CN, IN and VN turn micropayment on; every other country code leaves the field at its
		// initial false.
		if (GameController.instance.CountryCode == "CN")
		{
			IsMicropayment = true;
		}
		else if (GameController.instance.CountryCode == "IN")
		{
			IsMicropayment = true;
		}		
		else if (GameController.instance.CountryCode == "VN")
		{
			IsMicropayment = true;
		}

		// Loaded once per component; later OnEnable calls read the same document without reloading
		// it.
		PurchaseRewardXml = InappLocalizeManager.instance.GetCountryXML();
		InAppRewards.instance.initInAppRewardData();
		GameDataManager.instance.ReadPurchaseReward();
	}
	
	/// <summary>
	/// Runs every time the popup is shown, so button texts and input hooks are rebuilt on each
	/// opening.
	/// </summary>
	void OnEnable ()
	{
		// When the store's product list has not arrived, a SKU request is sent and the static flag
		// tells other code that prices are not current yet.
		if(IAPManager.instance.ProductListRecieved==false)
		{
			DoUpdateInappPrices = false;
			IAPManager.instance.initSkus(IAPManager.instance.Newskus);
		}
		else
		{
			DoUpdateInappPrices = true;
		}
		
		// Both purchase counters start from zero on each opening; PurchaseProductInvoke increments
		// them.
		HigherInAppCount = 0;
		
		ShopScreenCount = 0;
		
		// Touch and mouse-button events share one handler. OnDisable removes both subscriptions,
		// which keeps them balanced over repeated enable and disable cycles.
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
		
		// Hidden first and shown again only outside gameplay when FrequencyManager reports an
		// available video.
		thisTransform.FindChild("common_elements/btn-watchvideo").gameObject.SetActive(false);
		if((GameController.instance.isGamePlay == false) && FrequencyManager.instance.IsVideoAvailable(false))
		{
			thisTransform.FindChild("common_elements/btn-watchvideo").gameObject.SetActive(true);
		}
		// OnDisable sets this pause flag back to false.
		GameController.instance.isGamePaused = true;
		
		IEnumerable<XElement> Product =
				from products in PurchaseRewardXml.Descendants("product")
				select products;
		
		// i counts every product element in document order, not only coin products. If the XML
		// listed a balloons product first, the first coin product would fill Container-2 and
		// designContainer2.
		int i = 1;
		Transform Btn;
		string str = string.Empty;
		string PriceString = string.Empty;
		string skuattributename = "sku";
		foreach (var products in Product)
		{
			str = products.Attribute(skuattributename).Value;
			
			if(products.Attribute("inapptype").Value == "Coin")
			{
				// The buy button and the coin label use different naming patterns ("Container-" +
				// i and "designContainer" + i) under the same parent.
				Transform designContainer = CoinRootContainer.FindChild("Container-" + i);
				
				// Parses value as an int and formats it with group separators, so 12500 shows as
				// "12,500" under an English culture.
				CoinRootContainer.FindChild("designContainer"+i).FindChild("txt-coins").GetComponent<TextMesh>().text = 
					int.Parse(products.Attribute("value").Value).ToString("#,##0");
				Btn = designContainer.FindChild("btn-buy");
				PriceString = products.Attribute("price").Value;
				// IsMicropayment is already true for CN, so the prefix is added only for CN; every
				// other country shows the XML price string unchanged.
				if (IsMicropayment == true && GameController.instance.CountryCode == "CN")
				{
					Btn.FindChild("txt-price").GetComponent<TextMesh>().text = "CN¥ " + PriceString;
				}
				else
				{
					Btn.FindChild("txt-price").GetComponent<TextMesh>().text = PriceString;
				}
				// onTouchDownE reads this sku text back to know which product the button buys.
				Btn.FindChild("txt-sku").GetComponent<TextMesh>().text = str;
			}
			else if(products.Attribute("inapptype").Value == "balloons")
			{
				if (IsMicropayment == true && GameController.instance.CountryCode == "CN")
				{
					Tab_discoMode.FindChild("Container_1/btn-buy/txt-price").GetComponent<TextMesh>().text = "CN¥ " + products.Attribute("price").Value;
				}
				else
				{
					Tab_discoMode.FindChild("Container_1/btn-buy/txt-price").GetComponent<TextMesh>().text = products.Attribute("price").Value;
				}

				Tab_discoMode.FindChild("Container_1/btn-buy/txt-sku").GetComponent<TextMesh>().text = str;
			}
			else if(products.Attribute("inapptype").Value == "time")
			{
				if (IsMicropayment == true && GameController.instance.CountryCode == "CN")
				{
					Tab_discoMode.FindChild("Container_2/btn-buy/txt-price").GetComponent<TextMesh>().text = "CN¥ " + products.Attribute("price").Value;
				}
				else
				{
					Tab_discoMode.FindChild("Container_2/btn-buy/txt-price").GetComponent<TextMesh>().text = products.Attribute("price").Value;
				}

				Tab_discoMode.FindChild("Container_2/btn-buy/txt-sku").GetComponent<TextMesh>().text = str;
			}
			
			i++;
		}
		
		// The first tab switch is delayed 0.1 seconds. CurrentTab is not reset here, so on a later
		// enable ChangeTab toggles from whichever tab was shown last.
		Invoke("EnableBottomRootContainer", 0.1f);
		
		// Start reads InAppoffersManager.instance.UserType afterwards to tag the special-offer
		// events.
		InAppoffersManager.instance.CheckForUserType();
	}
	
	/// <summary>
	/// Counters for purchases started at or above the highest stored price and for purchases made
	/// while no higher price is stored; both are reset in OnEnable.
	/// </summary>
	int HigherInAppCount = 0;
	
	int ShopScreenCount = 0;
	
	/// <summary>
	/// Unity runs Start once per component, not on every enable. It waits 0.6 seconds, reveals the
	/// coin labels, then logs exactly one open-source branch.
	/// </summary>
	IEnumerator Start ()
	{
		yield return new WaitForSeconds(0.6f);
		// Looks for up to eight coin labels and skips any index whose designContainer is missing.
		for(int i = 1; i <= 8; i++)
		{
			if(CoinRootContainer.FindChild("designContainer" + i) != null)
			{
				CoinRootContainer.FindChild("designContainer" + i).FindChild("txt-coins").GetComponent<TextMesh>().GetComponent<Renderer>().enabled = true;
			}
		}
		
		// Every branch logs the shop-open source and adds a micropayment event only when
		// IsMicropayment is set. The life, rescue and power branches also set the
		// NotEnoughConditionTriggerd preference to 1 and log a special-offer type: "paying" and
		// "none" count as Paying, any other user type as NonPaying.
		if(LastOpenedScreen == "coinTabClick")
		{
			GameController.instance.LogFlurryEvent("Inapp_Purchase", "1_Open_Shop_From", "Episode_Screen_Coins_Tab_Click");
			if(IsMicropayment == true)
			{
				GameController.instance.LogFlurryEvent("Micro Inapp", "1_Open_Micro_Inapp_From", "Episode_Screen_Coins_Tab_Click");
			}
		}
		else if(LastOpenedScreen == "shopButtonClick")
		{
			GameController.instance.LogFlurryEvent("Inapp_Purchase", "1_Open_Shop_From", "Episode_screen_Shop_Button");
			if(IsMicropayment == true)
			{
				GameController.instance.LogFlurryEvent("Micro Inapp", "1_Open_Micro_Inapp_From", "Episode_screen_Shop_Button");
			}
		}
		else if(LastOpenedScreen == "noLifeLeft")
		{
			PlayerPrefs.SetInt("NotEnoughConditionTriggerd", 1);
			GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "TriggerPoint", "LifeRefill");
			if(InAppoffersManager.instance.UserType == "paying" || InAppoffersManager.instance.UserType == "none")
			{
				GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "Type", "Paying");
			}
			else
			{
				GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "Type", "NonPaying");
			}
			
			GameController.instance.LogFlurryEvent("Inapp_Purchase", "1_Open_Shop_From", "No_Coins_Refill_Energy");
			if(IsMicropayment == true)
			{
				GameController.instance.LogFlurryEvent("Micro Inapp", "1_Open_Micro_Inapp_From", "No_Coins_Refill_Energy");
			}
		}
		else if(LastOpenedScreen == "WantMoreLife")
		{
			PlayerPrefs.SetInt("NotEnoughConditionTriggerd", 1);
			GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "TriggerPoint", "LifeRefill");
			if(InAppoffersManager.instance.UserType == "paying" || InAppoffersManager.instance.UserType == "none")
			{
				GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "Type", "Paying");
			}
			else
			{
				GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "Type", "NonPaying");
			}
			
			GameController.instance.LogFlurryEvent("Inapp_Purchase", "1_Open_Shop_From", "No_Coins_Refill_Energy");
			if(IsMicropayment == true)
			{
				GameController.instance.LogFlurryEvent("Micro Inapp", "1_Open_Micro_Inapp_From", "No_Coins_Refill_Energy");
			}
		}
		else if(LastOpenedScreen == "Rescue")
		{
			PlayerPrefs.SetInt("NotEnoughConditionTriggerd", 1);
			GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "TriggerPoint", "Rescue");
			if(InAppoffersManager.instance.UserType == "paying" || InAppoffersManager.instance.UserType == "none")
			{
				GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "Type", "Paying");
			}
			else
			{
				GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "Type", "NonPaying");
			}
			
			GameController.instance.LogFlurryEvent("Inapp_Purchase", "1_Open_Shop_From", "No_Coins_Rescue_Extra_Moves");
			if(IsMicropayment == true)
			{
				GameController.instance.LogFlurryEvent("Micro Inapp", "1_Open_Micro_Inapp_From", "No_Coins_Rescue_Extra_Moves");
			}
		}
		else if(LastOpenedScreen == "ShopScreen_gameplay")
		{
			GameController.instance.LogFlurryEvent("Inapp_Purchase", "1_Open_Shop_From", "No_Coins_Instant_Onfire");
			if(IsMicropayment == true)
			{
				GameController.instance.LogFlurryEvent("Micro Inapp", "1_Open_Micro_Inapp_From", "No_Coins_Instant_Onfire");
			}
		}
		else if(lastPowerPurchaseId != 0)
		{
			if (lastPowerPurchaseId == 1)
			{
				PlayerPrefs.SetInt("NotEnoughConditionTriggerd", 1);
				GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "TriggerPoint", "PowerBuy");
				if(InAppoffersManager.instance.UserType == "paying" || InAppoffersManager.instance.UserType == "none")
				{
					GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "Type", "Paying");
				}
				else
				{
					GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "Type", "NonPaying");
				}
				
				GameController.instance.LogFlurryEvent("Inapp_Purchase", "1_Open_Shop_From", "No_Coins_Purchase_Bomb_Power");
				if(IsMicropayment == true)
				{
					GameController.instance.LogFlurryEvent("Micro Inapp", "1_Open_Micro_Inapp_From", "No_Coins_Purchase_Bomb_Power");
				}
			}
			else if (lastPowerPurchaseId == 2)
			{
				PlayerPrefs.SetInt("NotEnoughConditionTriggerd", 1);
				GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "TriggerPoint", "PowerBuy");
				if(InAppoffersManager.instance.UserType == "paying" || InAppoffersManager.instance.UserType == "none")
				{
					GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "Type", "Paying");
				}
				else
				{
					GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "Type", "NonPaying");
				}
				
				GameController.instance.LogFlurryEvent("Inapp_Purchase", "1_Open_Shop_From", "No_Coins_Purchase_Swap_Power");
				if(IsMicropayment == true)
				{
					GameController.instance.LogFlurryEvent("Micro Inapp", "1_Open_Micro_Inapp_From", "No_Coins_Purchase_Swap_Power");
				}
			}
			else if (lastPowerPurchaseId == 4)
			{
				PlayerPrefs.SetInt("NotEnoughConditionTriggerd", 1);
				GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "TriggerPoint", "PowerBuy");
				if(InAppoffersManager.instance.UserType == "paying" || InAppoffersManager.instance.UserType == "none")
				{
					GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "Type", "Paying");
				}
				else
				{
					GameController.instance.LogFlurryEvent("SpecialOffer_Trigger", "Type", "NonPaying");
				}
				
				GameController.instance.LogFlurryEvent("Inapp_Purchase", "1_Open_Shop_From", "No_Coins_Purchase_Scissor_Power");
				if(IsMicropayment == true)
				{
					GameController.instance.LogFlurryEvent("Micro Inapp", "1_Open_Micro_Inapp_From", "No_Coins_Purchase_Scissor_Power");
				}
			}
		}
		// The coin-shop screen view is logged whichever branch ran.
		GameController.instance.GoogleAnalyticsLogScreens("Coins Shop");
	}
	
	
	/// <summary>
	/// Exists as the string target of the delayed Invoke in OnEnable and only forwards to
	/// ChangeTab.
	/// </summary>
	void EnableBottomRootContainer()
	{
		ChangeTab();
	}
	
	/// <summary>
	/// Three cases: no tab yet goes to the coin tab, the coin tab goes to party mode, and anything
	/// else goes back to coins. Tabs are compared by name, and each case swaps the enabled and
	/// disabled images in Bottombanner to match.
	/// </summary>
	void ChangeTab()
	{
		if(CurrentTab == null)
		{
			CurrentTab = Tab_coin;
			
			Tab_discoMode.gameObject.SetActive(false);
			Tab_coin.gameObject.SetActive(true);
			
			thisTransform.FindChild("Bottombanner/CoinContainer/img-enable").gameObject.SetActive(true);
			thisTransform.FindChild("Bottombanner/CoinContainer/img-disable").gameObject.SetActive(false);
			
			thisTransform.FindChild("Bottombanner/dragonContainer/img-enable").gameObject.SetActive(false);
			// The sale label is refreshed 0.2 seconds later through AfterChangeTab, after the tab
			// objects have been activated.
			Invoke("AfterChangeTab",0.2f);
			thisTransform.FindChild("Bottombanner/dragonContainer/img-disable").gameObject.SetActive(true);
			
		}
		else if(CurrentTab.name == Tab_coin.name)
		{
			CurrentTab = Tab_discoMode;
			
			Tab_coin.gameObject.SetActive(false);
			Tab_discoMode.gameObject.SetActive(true);
			// Each time party mode is shown, products the player already owns are shown greyed out
			// with their buy colliders off.
			UpdateDiscomodeStatus();
			
			thisTransform.FindChild("Bottombanner/CoinContainer/img-enable").gameObject.SetActive(false);
			thisTransform.FindChild("Bottombanner/CoinContainer/img-disable").gameObject.SetActive(true);
			
			thisTransform.FindChild("Bottombanner/dragonContainer/img-enable").gameObject.SetActive(true);
			
			thisTransform.FindChild("Bottombanner/dragonContainer/img-disable").gameObject.SetActive(false);
			
			GameController.instance.GoogleAnalyticsLogScreens("Party Shop");
		}
		else
		{
			CurrentTab = Tab_coin;
			
			Tab_discoMode.gameObject.SetActive(false);
			Tab_coin.gameObject.SetActive(true);
			
			thisTransform.FindChild("Bottombanner/CoinContainer/img-enable").gameObject.SetActive(true);
			thisTransform.FindChild("Bottombanner/CoinContainer/img-disable").gameObject.SetActive(false);
			
			thisTransform.FindChild("Bottombanner/dragonContainer/img-enable").gameObject.SetActive(false);
			
			thisTransform.FindChild("Bottombanner/dragonContainer/img-disable").gameObject.SetActive(true);
			
			// The bool cast uses Unity's object test, so this is true only when a "sale" child
			// exists. Its text replaces "###" with the value from GameDataManager's Daysleft.
			if((bool)thisTransform.FindChild("CoinRootContainer").FindChild ("sale"))
			{
				thisTransform.FindChild("CoinRootContainer/sale").FindChild("txt_daysLeft").GetComponent<LocaleText>().SetLocaleFormattedTextID("txt_daysLeft",
				                                            "###",GameDataManager.instance.Daysleft().ToString(),3f);
			}
			Invoke("AfterChangeTab",0.2f);
			GameController.instance.GoogleAnalyticsLogScreens("Coins Shop");
		}
	}
	
	/// <summary>
	/// Delayed repeat of the sale-label refresh; does nothing when no "sale" child exists.
	/// </summary>
	void AfterChangeTab()
	{
		if((bool)thisTransform.FindChild("CoinRootContainer").FindChild ("sale"))
		{
		thisTransform.FindChild("CoinRootContainer/sale").FindChild("txt_daysLeft").GetComponent<LocaleText>().SetLocaleFormattedTextID("txt_daysLeft",
			                                          "###",GameDataManager.instance.Daysleft().ToString(),3f);
		}
	}
	
	/// <summary>
	/// Unhooks input first so no touch reaches the shop while follow-up popups are spawned.
	/// </summary>
	void OnDisable ()
	{
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
		
		Resources.UnloadUnusedAssets();
		
		// Sends the player back to the power purchase popup for the same power id.
		if(lastPowerPurchaseId != 0)
		{
			GameObject PowerPopUpRef = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/PowerPurchase");
			PowerPopUpRef.GetComponent<s_PowerPurchase>().powerId = lastPowerPurchaseId;
			GameController.instance.PushWindow(PowerPopUpRef);
		}
		
		// The four sources listed here, and an empty value, have no popup to return to. Any other
		// value is used as a prefab name: "Rescue" spawns Prefabs/Popups/Rescue. When
		// lastPowerPurchaseId is also set, both popups are pushed.
		if(LastOpenedScreen != string.Empty && LastOpenedScreen != "coinTabClick" && LastOpenedScreen != "shopButtonClick" 
		   																			&& LastOpenedScreen != "noLifeLeft" 
		   																			&& LastOpenedScreen != "WantMoreLife")
		{
			GameObject SpecialPopUpRef = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/" + LastOpenedScreen);
			GameController.instance.PushWindow(SpecialPopUpRef);
		}
		
		if(GameController.instance!=null)
		{
			GameController.instance.isGamePaused = false;
		}
		
		// Only when an EpisodeScreen object is active: the coin button's collider is turned back
		// on and its z position reset to 0, keeping x and y.
		GameObject episodeScreenObj = GameObject.Find("EpisodeScreen");
		//CoinButton
		if(episodeScreenObj!=null)
		{
			GameObject EpisodeCoinButton = GameObject.Find("btn-Coins");
			if(EpisodeCoinButton.transform != null)
			{
				EpisodeCoinButton.GetComponent<BoxCollider2D>().enabled = true;
				EpisodeCoinButton.transform.localPosition = new Vector3(EpisodeCoinButton.transform.localPosition.x, 
				                                                        EpisodeCoinButton.transform.localPosition.y, 0);
			}
		}
	}
	
	/// <summary>
	/// Grants 50 coins at most once, only on the google and ios marketplaces and only when the
	/// reported watch time is positive. It then refreshes the currency display and hides the video
	/// button.
	/// </summary>
	void onAdViewedEvent( double watchTime, double videoTime )
	{
		if(GameController.MarketPlace == "google" || GameController.MarketPlace == "ios")
		{
		if(isVideoViewed == false)
		{
			if(watchTime > 0)
			{
			isVideoViewed = true;
			GameController.Coins += 50;
			GameController.instance.UpdateGameCurrencyFromConstans(0);
			thisTransform.FindChild("common_elements/btn-watchvideo").gameObject.SetActive(false);
			}
		}
	}
	}

	void OnAdStartedEvent()
	{
	}
	
	/// <summary>
	/// Shown by PurchaseProduct while a store request is outstanding.
	/// </summary>
	void StartLoadingBar(){
			loadingBar.SetActive(true);
	}
	/// <summary>
	/// Hidden by both the IAP callback and the timeout coroutine, so it checks for an unassigned or
	/// destroyed loadingBar first.
	/// </summary>
	void StoploadingBar(){
		if(loadingBar!=null)
		{
			loadingBar.SetActive(false);
		}
	}
	/// <summary>
	/// Set true in Awake only for CN, IN and VN. It switches on the "Micro Inapp" analytics events
	/// and the CN currency prefix.
	/// </summary>
	bool IsMicropayment = false;
	
	/// <summary>
	/// Raycasts from the UI camera with a 10-unit length against layer mask 512, which is layer 9
	/// alone. Only hits whose root object is "ShopScreen" are handled, and the action is chosen by
	/// the hit object's name. Most buttons block touches, play the touch effect and run their
	/// action after GameController's Invokedelay so the effect can show first.
	/// </summary>
	void onTouchDownE(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f, 512);
		
		if (hit.collider != null && (hit.transform.root).name == "ShopScreen")
		{
			if(hit.transform.name == "btn-buy")
			{
				if(GameController.instance.isTouchAvailable())
				{
					// A buy blocks touches for 1.5 seconds, longer than the 0.6 seconds the other
					// buttons use.
					GameController.instance.DisableTouchForDelay(1.5f);
					GameController.instance.AddButtonTouchEffect(hit.transform, true);
					
					// OnEnable wrote the sku into this text, which ties the touched button to its
					// product.
					PurchaseProductId = hit.transform.FindChild("txt-sku").GetComponent<TextMesh>().text;
					
					FlurryForInappClick(PurchaseProductId);
					Invoke("PurchaseProductInvoke", GameController.instance.Invokedelay);
				}
			}
			else if(hit.transform.name == "btn-close-shop")
			{
				if(GameController.instance.isTouchAvailable())
				{
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(hit.transform, true);
					
					Invoke("OnCloseClick", GameController.instance.Invokedelay);
				}
			}
			else if(hit.transform.name == "btn-watchvideo")
			{
				if(GameController.instance.isTouchAvailable())
				{
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(hit.transform, true);
					Invoke("OnBtnVideoClick", GameController.instance.Invokedelay);
				}
			}
			else if(hit.transform.name == "CoinsRoot")
			{
				if(GameController.instance.isTouchAvailable())
				{
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(hit.transform, true);
					Invoke("OnPlusCoinClick", GameController.instance.Invokedelay);
				}
			}
			else if(hit.transform.name == "CoinContainer")
			{
				if(GameController.instance.isTouchAvailable())
				{
					GameController.instance.DisableTouchForDelay(0.6f);
					// ChangeTab toggles instead of taking a target, so switching only when the
					// coin tab is not already showing keeps a tap on the active tab from flipping
					// away from it.
					if((CurrentTab == null) || (CurrentTab != Tab_coin))
					{
						GameController.instance.AddButtonTouchEffect(hit.transform, true);
						Invoke("ChangeTab", GameController.instance.Invokedelay);
					}
				}
			}
			else if(hit.transform.name == "dragonContainer")
			{
				if(GameController.instance.isTouchAvailable())
				{
					GameController.instance.DisableTouchForDelay(0.6f);
					if((CurrentTab == null) || (CurrentTab != Tab_discoMode))
					{
						GameController.instance.AddButtonTouchEffect(hit.transform, true);
						Invoke("ChangeTab", GameController.instance.Invokedelay);
					}
				}
			}
			else if(hit.transform.name == "img-TitleBox")
			{
				// Title taps give a reward at most twice per device, counted by the TappedCount
				// preference.
				if(GameController.instance.isTouchAvailable() && PlayerPrefs.GetInt("TappedCount", 0) < 2)
				{
					GameController.instance.DisableTouchForDelay(0.6f);
					OnShopTitleClick();
				}
			}
			
		}
	}
	
	/// <summary>
	/// Bumps TappedCount, sends it to the server store and saves preferences. It then adds 3 to
	/// WrapPowerCount, capped at 9 (7 becomes 10 and is clamped to 9), stores it with
	/// setPowerCount(1, ...) and shows the power-added popup.
	/// </summary>
	void OnShopTitleClick()
	{
		int power = PlayerPrefs.GetInt("TappedCount", 0);
		power++;
		
		PlayerPrefs.SetInt("TappedCount", power);
		
		WebCallBack.instance.Set_StoreData("TappedCount", PlayerPrefs.GetInt("TappedCount").ToString());
		PlayerPrefs.Save();
                                        
                                        GameController.WrapPowerCount += 3;
                                        if (GameController.WrapPowerCount >= 9)
                                        {
                                            GameController.WrapPowerCount = 9;
                                        }
                                        GameDataManager.instance.setPowerCount(1, GameController.WrapPowerCount, 1);
                                        
                                        GameController.instance.PushWindow(GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_PowerAdded"));
	}
	
	/// <summary>
	/// Switches back to coins only from the party-mode tab; on the coin tab it does nothing.
	/// </summary>
	void OnPlusCoinClick()
	{
		if(CurrentTab == Tab_discoMode)
		{
			ChangeTab();
		}
	}
	
	#region Button Clicks

	void OnBtnVideoClick()
	{
		FrequencyManager.instance.ShowVideoAd(0f);
	}
	
	private void OnCloseClick()
	{
		GameController.instance.OnCloseButtonPressed(true);
	}
	
	#endregion
	
	/// <summary>
	/// Logs a buy click for coin products only. The two party-mode skus are skipped by substring,
	/// which also skips their "alt" variants. RewardVal ends as the last child node's value. IN
	/// gets a numeric price and a micro event, CN keeps the raw price string, and other countries
	/// get a numeric price. If the last child's value is 500 and the price resolves to 4.99, the
	/// main label is "Click_500_Coins_4.99".
	/// </summary>
	void FlurryForInappClick(string ProductId)
	{
		if (ProductId != string.Empty)
		{
			string PurchasePrice = string.Empty;
			string RewardVal = string.Empty;
			
			XElement xeleRewards = ((
				from rewards in PurchaseRewardXml.Descendants("product")
				where (string) rewards.Attribute("sku") == ProductId
				select rewards)
				.FirstOrDefault());
			
			// An unknown sku gives null here, and nothing is logged.
			if (xeleRewards != null && !ProductId.Contains("com.lannolin.balloon.extratime") && 
				!ProductId.Contains("com.lannolin.balloon.doubleballoon"))
			{
				foreach (XElement Node in xeleRewards.Nodes())
				{
					RewardVal = Node.Attribute("value").Value;
					PurchasePrice = xeleRewards.Attribute("price").Value;
				}
				if (GameController.instance.CountryCode == "IN")
				{
					PurchasePrice = InappLocalizeManager.instance.getNumericPriceForInapp(PurchasePrice);
					GameController.instance.LogFlurryEvent("Micro Inapp", "2_Micro_Inapp", "Click_" + PurchasePrice + "_RS_" + GetInappCategory(ProductId) + "_" + GetInappDesc(ProductId));
				}
				else if (GameController.instance.CountryCode == "CN")
				{
					GameController.instance.LogFlurryEvent("Micro Inapp", "2_Micro_Inapp", "Click_" + PurchasePrice + "_RS_" + GetInappCategory(ProductId) + "_" + GetInappDesc(ProductId));
				}
				else
				{
					PurchasePrice = InappLocalizeManager.instance.getNumericPriceForInapp(PurchasePrice);
				}
				
				GameController.instance.LogFlurryEvent("Inapp_Purchase", "7_Main_Shop_Inapp_Update", "Click_" + RewardVal + "_Coins_" + PurchasePrice);
			}
		}
	}
	
	/// <summary>
	/// Fixed map from sku to a display label used only in the IN and CN click events. Some tiers
	/// and any unlisted sku return an empty string.
	/// </summary>
	string GetInappDesc(string productId)
	{
		string desc = string.Empty;

		switch (productId)
		{
		case "com.lannolin.balloon.coin1" :
			desc = "Stack Of Coins";
			break;
		case "com.lannolin.balloon.coin2" :
			desc = "Chest Of Coins";
			break;
		case "com.lannolin.balloon.coin3" :
			desc = "Piles Of Coins";
			break;
		case "com.lannolin.balloon.coin4" :
			desc = "Vault Of Cions";
			break;
		case "com.lannolin.balloon.coin5" :
			desc = string.Empty;
			break;
		case "com.lannolin.balloon.coin6" :
			desc = "Bag Of Coins";
			break;
		case "com.lannolin.balloon.coin7" :
			desc = "Ultimate Coins";
			break;
		case "com.lannolin.balloon.doubleballoon" :
			desc = "Quick Bar Refill";
			break;
		case "com.lannolin.balloon.extratime" :
			desc = "Party Mode";
			break;
		case "com.lannolin.balloon.coin1alt":
			desc = "Stack Of Coins";
			break;
		case "com.lannolin.balloon.coin2alt":
			desc = "Chest Of Coins";
			break;
		case "com.lannolin.balloon.coin3alt":
			desc = "Piles Of Coins";
			break;
		case "com.lannolin.balloon.coin4alt":
			desc = "Vault Of Cions";
			break;
		case "com.lannolin.balloon.coin5alt":
			desc = string.Empty;
			break;
		case "com.lannolin.balloon.coin6alt":
			desc = string.Empty;
			break;
		case "com.lannolin.balloon.coin7alt":
			desc = "Bag Of Coins";
			break;
		case "com.lannolin.balloon.coin8alt":
			desc = "Ultimate Coins";
			break;
		case "com.lannolin.balloon.coin1alt_in":
			desc = "Stack Of Coins";
			break;
		case "com.lannolin.balloon.coin2alt_in":
			desc = "Chest Of Coins";
			break;
		case "com.lannolin.balloon.coin3alt_in":
			desc = "Piles Of Coins";
			break;
		case "com.lannolin.balloon.coin4alt_in":
			desc = "Vault Of Cions";
			break;
		case "com.lannolin.balloon.coin5alt_in":
			desc = string.Empty;
			break;
		case "com.lannolin.balloon.coin6alt_in":
			desc = string.Empty;
			break;
		case "com.lannolin.balloon.coin7alt_in":
			desc = "Bag Of Coins";
			break;
		case "com.lannolin.balloon.coin8alt_in":
			desc = "Ultimate Coins";
			break;
		case "com.lannolin.balloon.doubleballoonalt":
			desc = "Quick Bar Refill";
			break;
		case "com.lannolin.balloon.extratimealt":
			desc = "Party Mode";
			break;
		case "android.test.purchased":
			desc = "Test Mode";
			break;
		}
		return desc;
	}
	
	/// <summary>
	/// Only the "alt" and "alt_in" skus have categories. A base sku such as coin1 returns empty,
	/// which gives a label like "Click_&lt;price&gt;_RS__&lt;desc&gt;" with a doubled underscore.
	/// </summary>
	string GetInappCategory(string productId)
	{
		string category = string.Empty;
		
		switch (productId)
		{
		case "com.lannolin.balloon.coin1alt":
			category = "Alt_Tier_A";
			break;
		case "com.lannolin.balloon.coin2alt":
			category = "Alt_Tier_B";
			break;
		case "com.lannolin.balloon.coin3alt":
			category = "Alt_Tier_1";
			break;
		case "com.lannolin.balloon.coin4alt":
			category = "Alt_Tier_2";
			break;
		case "com.lannolin.balloon.coin5alt":
			category = string.Empty;
			break;
		case "com.lannolin.balloon.coin6alt":
			category = string.Empty;
			break;
		case "com.lannolin.balloon.coin7alt":
			category = "Alt_Tier_4";
			break;
		case "com.lannolin.balloon.coin8alt":
			category = "Alt_Tier_5";
			break;
		case "com.lannolin.balloon.coin1alt_in":
			category = "Alt_Tier_A";
			break;
		case "com.lannolin.balloon.coin2alt_in":
			category = "Alt_Tier_B";
			break;
		case "com.lannolin.balloon.coin3alt_in":
			category = "Alt_Tier_1";
			break;
		case "com.lannolin.balloon.coin4alt_in":
			category = "Alt_Tier_2";
			break;
		case "com.lannolin.balloon.coin5alt_in":
			category = string.Empty;
			break;
		case "com.lannolin.balloon.coin6alt_in":
			category = string.Empty;
			break;
		case "com.lannolin.balloon.coin7alt_in":
			category = "Alt_Tier_4";
			break;
		case "com.lannolin.balloon.coin8alt_in":
			category = "Alt_Tier_5";
			break;
		case "com.lannolin.balloon.doubleballoonalt":
			category = "Alt_Tier_2";
			break;
		case "com.lannolin.balloon.extratimealt":
			category = "Alt_Tier_2";
			break;
		}

		return category;
	}

	/// <summary>
	/// Numeric purchase reason stored with each purchase record: shop 7, lives 6, Rescue 1,
	/// gameplay 5, and powers 1, 2, 4 map to 2, 4, 3. Any other case gives 0. It follows the same
	/// branch order as Start.
	/// </summary>
	int FlurryInappreasonId()
	{
		int ReasonId = 0;

		if(LastOpenedScreen == "coinTabClick" || LastOpenedScreen == "shopButtonClick")
		{
			ReasonId = 7;
		}
		else if(LastOpenedScreen == "noLifeLeft" || LastOpenedScreen == "WantMoreLife")
		{
			ReasonId = 6;
		}
		else if(LastOpenedScreen == "Rescue")
		{
			ReasonId = 1;
		}
		else if(LastOpenedScreen == "ShopScreen_gameplay")
		{
			ReasonId = 5;
		}
		else if(lastPowerPurchaseId != 0)
		{
			if (lastPowerPurchaseId == 1)
			{
				ReasonId = 2;
			}
			else if (lastPowerPurchaseId == 2)
			{
				ReasonId = 4;
			}
			else if (lastPowerPurchaseId == 4)
			{
				ReasonId = 3;
			}
		}

		return ReasonId;
	}
	
	/// <summary>
	/// Seconds since 1970-01-01, held in a float. Between 2^30 and 2^31 seconds a float's 24-bit
	/// mantissa steps by 128 seconds, so results are coarse at that size.
	/// </summary>
	public float GetCurrentTimeStamp()
	{
		DateTime UnixBeginTime = new DateTime(1970,1,1);
		
		float CurrentTimeStamp = (float) (DateTime.UtcNow.Subtract(UnixBeginTime).TotalSeconds);
		return CurrentTimeStamp;
	}
	
	/// <summary>
	/// Days since the FirstDayTimeStamp preference, rounded up. 90000 seconds is 1.04 days and
	/// returns 2; exactly 0 seconds returns 0. It returns -1 when the preference is missing, and
	/// the caller checks for at least 0.
	/// </summary>
	public int GetCurrentDay()
	{
		if (PlayerPrefs.GetString("FirstDayTimeStamp", string.Empty) != string.Empty && PlayerPrefs.GetString("FirstDayTimeStamp", string.Empty) != string.Empty)
		{
			float LevelPlayTime = GetCurrentTimeStamp() - float.Parse(PlayerPrefs.GetString("FirstDayTimeStamp", string.Empty));
			return (Mathf.CeilToInt(LevelPlayTime/86400));
		}

		return -1;
	}

	/// <summary>
	/// AddProductPurchaseReward calls this before CreatePurchaseDetailsNode, so the
	/// PurchasedProduct count read below does not include any record that call adds for the current
	/// purchase. It logs the purchase reason, then the price events, then first, second or third
	/// purchase history.
	/// </summary>
	void FlurryForInappPurchased(string PurchasedProductId)
	{
		if(LastOpenedScreen == "coinTabClick" || LastOpenedScreen == "shopButtonClick")
		{
			GameController.instance.LogFlurryEvent("Inapp_Purchase", "3_Successful_Inapp_Purchase_For", "Direct_From_Shop_Screen");
		}
		else if(LastOpenedScreen == "noLifeLeft" || LastOpenedScreen == "WantMoreLife")
		{
			GameController.instance.LogFlurryEvent("Inapp_Purchase", "3_Successful_Inapp_Purchase_For", "Refill_Energy");
		}
		else if(LastOpenedScreen == "Rescue")
		{
			GameController.instance.LogFlurryEvent("Inapp_Purchase", "3_Successful_Inapp_Purchase_For", "Rescue_Extra_Moves");
		}
		else if(LastOpenedScreen == "ShopScreen_gameplay")
		{
			GameController.instance.LogFlurryEvent("Inapp_Purchase", "3_Successful_Inapp_Purchase_For", "Use_Instant_Onfire");
		}
		else if(lastPowerPurchaseId != 0)
		{
			if (lastPowerPurchaseId == 1)
			{
				GameController.instance.LogFlurryEvent("Inapp_Purchase", "3_Successful_Inapp_Purchase_For", "Use_Bomb_Power");
			}
			else if (lastPowerPurchaseId == 2)
			{
				GameController.instance.LogFlurryEvent("Inapp_Purchase", "3_Successful_Inapp_Purchase_For", "Use_Swap_Power");
			}
			else if (lastPowerPurchaseId == 4)
			{
				GameController.instance.LogFlurryEvent("Inapp_Purchase", "3_Successful_Inapp_Purchase_For", "Use_Scissor_Power");
			}
		}

		// A sku missing from the catalog skips all price logging below, but the history logging
		// still runs.
		XElement xeleRewards = ((
			from rewards in PurchaseRewardXml.Descendants("product")
			where (string) rewards.Attribute("sku") == PurchasedProductId
			select rewards)
			.FirstOrDefault());
		
		string PurchasePrice = string.Empty;
		string RewardVal = string.Empty;
		
		if (xeleRewards != null)
		{
			if (!PurchasedProductId.Contains("com.lannolin.balloon.extratime") && !PurchasedProductId.Contains("com.lannolin.balloon.doubleballoon"))
			{
				// Each pass writes the same product attributes. A product with no child nodes
				// leaves price and reward empty, so only the FacebookLogEvents call below runs,
				// with a price of 0.
				foreach (XElement Node in xeleRewards.Nodes())
				{
					PurchasePrice = xeleRewards.Attribute("price").Value;
					RewardVal = xeleRewards.Attribute("value").Value;
				}
				// Micropayment prices become numeric for IN, for VN, or when localized pricing is
				// supported; otherwise CN keeps the raw string. Non-micropayment prices are always
				// made numeric.
				if(IsMicropayment == true)
				{
					if (GameController.instance.CountryCode == "IN")
					{
						PurchasePrice = InappLocalizeManager.instance.getNumericPriceForInapp(PurchasePrice);
					}
					else if (GameController.instance.CountryCode == "VN" || InappLocalizeManager.instance.DoSupportInappLocalize() == true)
					{
						PurchasePrice = InappLocalizeManager.instance.getNumericPriceForInapp(PurchasePrice);
					}
				}
				else
				{
					PurchasePrice = InappLocalizeManager.instance.getNumericPriceForInapp(PurchasePrice);
				}

				if (PurchasePrice != string.Empty)
				{
					GameController.instance.LogFlurryEvent("Inapp_Purchase", "7_Main_Shop_Inapp_Update", "Successfully_Inapp_Purchase_Of_" + PurchasePrice);

					if(IsMicropayment == true)
					{
						if (GameController.instance.CountryCode == "IN")
						{
							PurchasePrice = InappLocalizeManager.instance.getNumericPriceForInapp(PurchasePrice);
							GameController.instance.LogFlurryEvent("Micro Inapp", "2_Micro_Inapp", "Successfully_Inapp_Purchase_Of_" + PurchasePrice + "_RS_" + GetInappCategory(PurchasedProductId));
							GameController.instance.LogFlurryEvent("Micro Inapp", "3_Successful_Micro_Inapp_Amount", "Click_" + PurchasePrice + "_RS_" + RewardVal + "_Coins");
						}
						else if (GameController.instance.CountryCode == "VN" || InappLocalizeManager.instance.DoSupportInappLocalize() == true)
						{
							PurchasePrice = InappLocalizeManager.instance.getNumericPriceForInapp(PurchasePrice);
							GameController.instance.LogFlurryEvent("Micro Inapp", "2_Micro_Inapp", "Successfully_Inapp_Purchase_Of_" + PurchasePrice + "_" + GameController.instance.CountryCode + "_" + GetInappCategory(PurchasedProductId));
							GameController.instance.LogFlurryEvent("Micro Inapp", "3_Successful_Micro_Inapp_Amount", "Click_" + PurchasePrice + "_" + GameController.instance.CountryCode + "_" + RewardVal + "_Coins");
						}
						else if (GameController.instance.CountryCode == "CN")
						{
							PurchasePrice = InappLocalizeManager.instance.getNumericPriceForInapp(PurchasePrice);
							GameController.instance.LogFlurryEvent("Micro Inapp", "2_Micro_Inapp", "Successfully_Inapp_Purchase_Of_" + PurchasePrice + "_CN_" + GetInappCategory(PurchasedProductId));
							GameController.instance.LogFlurryEvent("Micro Inapp", "3_Successful_Micro_Inapp_Amount", "Click_" + PurchasePrice + "_CN_" + RewardVal + "_Coins");
						}
					}
					
					if (RewardVal != string.Empty)
					{
						GameController.instance.LogFlurryEvent("Inapp_Purchase", "8_Successful_Inapp_Amount_Updated", PurchasePrice + "_" + RewardVal + "_Coins");
					}
				}
				// TryParse leaves 0 when the price is not a number, such as an unconverted CN
				// string.
				float InappPrice = 0f;
				float.TryParse(PurchasePrice,out InappPrice);
				GameController.instance.FacebookLogEvents("Inapp_Purchase", InappPrice, "Purchased_Item", PurchasedProductId);
			}
			else
			{
				// Party-mode products always get a numeric price. Their FacebookLogEvents call
				// sends a fixed 9.99 instead of the parsed price.
				foreach (XElement Node in xeleRewards.Nodes())
				{
					PurchasePrice = xeleRewards.Attribute("price").Value;
					RewardVal = xeleRewards.Attribute("value").Value;
				}
				PurchasePrice = InappLocalizeManager.instance.getNumericPriceForInapp(PurchasePrice);

				if (PurchasePrice != string.Empty)
				{
					if(IsMicropayment == true)
					{
						if(PurchasedProductId.Contains("com.lannolin.balloon.extratime"))
						{
							GameController.instance.LogFlurryEvent("Micro Inapp", "2_Micro_Inapp", "Successfully_Inapp_Purchase_Of_" + PurchasePrice + "_" + GameController.instance.CountryCode + "_" + GetInappCategory(PurchasedProductId) + "_Party_Mode");
							GameController.instance.LogFlurryEvent("Micro Inapp", "3_Successful_Micro_Inapp_Amount", PurchasePrice + "_" + GameController.instance.CountryCode + "_" + RewardVal + "_Party_Mode");
						}
						else
						{
							GameController.instance.LogFlurryEvent("Micro Inapp", "2_Micro_Inapp", "Successfully_Inapp_Purchase_Of_" + PurchasePrice + "_" + GameController.instance.CountryCode + "_" + GetInappCategory(PurchasedProductId) + "_Quick_Bar_Refill");
							GameController.instance.LogFlurryEvent("Micro Inapp", "3_Successful_Micro_Inapp_Amount", PurchasePrice + "_" + GameController.instance.CountryCode + "_" + RewardVal + "_Quick_Bar_Refill");
						}
					}
					
					GameController.instance.FacebookLogEvents("Inapp_Purchase", 9.99f, "Purchased_Item", PurchasedProductId);
				}
			}
		}
		
		// Counts the stored purchase records. Only counts of 1, 2 and 3 log history; 0 or more
		// than 3 log nothing.
		int PurchaseCount = GameDataManager.xdoc_PurchaseDetails.Element("Resources").Elements("PurchasedProduct").Select(e => e).Count();
		XElement root = GameDataManager.xdoc_PurchaseDetails.Element("Resources");
		
		// First purchase: record id 1 is read. Retry comes from the record's levelRetry attribute
		// when present, otherwise from the level node's retry attribute.
		if (PurchaseCount == 1)
		{
			XElement xelePurchaseDetails =
				(
				from x in root.Descendants("PurchasedProduct")
				where int.Parse(x.Attribute("id").Value) == 1
				select x
				).FirstOrDefault();

			int levelRetry = 0;
			if (xelePurchaseDetails.Attribute("levelRetry") == null)
			{
				XElement CurNode = GameDataManager.instance.getlevelNode(int.Parse(xelePurchaseDetails.Attribute("levelNumber").Value));
				if (CurNode != null)
				{
					levelRetry = int.Parse(CurNode.Attribute("retry").Value);
				}
			}
			else
			{
				levelRetry = int.Parse(xelePurchaseDetails.Attribute("levelRetry").Value);
			}

			string Price = string.Empty;

			// A price containing '$' splits into more than one part ("$0.99" gives "" and "0.99")
			// and is made numeric; any other price is used as stored.
			if (xelePurchaseDetails.Attribute("price").Value.Split('$').Length > 1)
			{
				Price = InappLocalizeManager.instance.getNumericPriceForInapp(xelePurchaseDetails.Attribute("price").Value);
			}
			else
			{
				Price = xelePurchaseDetails.Attribute("price").Value;
			}

			string logstring = string.Empty;

			if (Price != string.Empty)
			{
				// Label format is "<price>_<reason>_LN-<level>_Retry-<retry>", for example
				// "0.99_7_LN-12_Retry-3".
				logstring = Price + "_" + xelePurchaseDetails.Attribute("reason").Value + "_LN-" + 
					xelePurchaseDetails.Attribute("levelNumber").Value + "_Retry-" + levelRetry;
				GameController.instance.LogFlurryEvent("First_Time_In_App_Purchase_History", "1_First_Inapp_Purchase_History", logstring);
			}

			if (GetCurrentDay() >= 0)
			{
				GameController.instance.LogFlurryEvent("Marketing_User_Retention", "1_Marketing_Days_Till_First_Purchased", GetCurrentDay() + "_Days");
			}

			GameController.instance.LogFlurryEvent("Marketing_User_Retention", "2_Marketing_Level_First_Purchased", GameController.LastUnlockedLevel.ToString());
		}
		else if (PurchaseCount == 2)
		{
			string LogString = string.Empty;
			XElement xelePurchaseDetails;
			int LowHigh = 0;

			float HigherValue = 0;
			
			for (int InappId = 1; InappId <= PurchaseCount; InappId++)
			{
				xelePurchaseDetails =
				(
				from x in root.Descendants("PurchasedProduct")
				where int.Parse(x.Attribute("id").Value) == InappId
				select x
				).FirstOrDefault();

				if (InappId == 1)
				{
					int levelRetry = 0;
					if (xelePurchaseDetails.Attribute("levelRetry") == null)
					{
						XElement CurNode = GameDataManager.instance.getlevelNode(int.Parse(xelePurchaseDetails.Attribute("levelNumber").Value));
						if (CurNode != null)
						{
							levelRetry = int.Parse(CurNode.Attribute("retry").Value);
						}
					}
					else
					{
						levelRetry = int.Parse(xelePurchaseDetails.Attribute("levelRetry").Value);
					}

					string Price = string.Empty;
					
					if (xelePurchaseDetails.Attribute("price").Value.Split('$').Length > 1)
					{
						Price = InappLocalizeManager.instance.getNumericPriceForInapp(xelePurchaseDetails.Attribute("price").Value);
					}
					else
					{
						Price = xelePurchaseDetails.Attribute("price").Value;
					}

					LogString = Price + "_" + xelePurchaseDetails.Attribute("reason").Value + "_LN-" + 
						xelePurchaseDetails.Attribute("levelNumber").Value + "_Retry-" + levelRetry;

					if (xelePurchaseDetails.Attribute("price").Value.Split('$').Length > 1)
					{
						HigherValue = 0;
						// Parse expects getNumericPriceForInapp to return a number for a '$'
						// price.
						HigherValue = float.Parse(InappLocalizeManager.instance.getNumericPriceForInapp(xelePurchaseDetails.Attribute("price").Value));
					}
				}
				else if (InappId == 2)
				{
					int levelRetry = 0;
					if (xelePurchaseDetails.Attribute("levelRetry") == null)
					{
						XElement CurNode = GameDataManager.instance.getlevelNode(int.Parse(xelePurchaseDetails.Attribute("levelNumber").Value));
						if (CurNode != null)
						{
							levelRetry = int.Parse(CurNode.Attribute("retry").Value);
						}
					}
					else
					{
						levelRetry = int.Parse(xelePurchaseDetails.Attribute("levelRetry").Value);
					}

					string Price = string.Empty;
					
					if (xelePurchaseDetails.Attribute("price").Value.Split('$').Length > 1)
					{
						Price = InappLocalizeManager.instance.getNumericPriceForInapp(xelePurchaseDetails.Attribute("price").Value);
					}
					else
					{
						Price = xelePurchaseDetails.Attribute("price").Value;
					}

					LogString = LogString + "_" + Price + "_" + 
						xelePurchaseDetails.Attribute("reason").Value + "_LN-" + 
							xelePurchaseDetails.Attribute("levelNumber").Value + "_Retry-" + 
								levelRetry;

					if (xelePurchaseDetails.Attribute("price").Value.Split('$').Length > 1)
					{
						float SecondInapp = 0f;
						float.TryParse(Price, out SecondInapp);
						
						if (SecondInapp > HigherValue)
						{
							LowHigh = 1;
						}
						else if (SecondInapp < HigherValue)
						{
							LowHigh = -1;
						}
					}
				}
			}

			string Tag = string.Empty;

			if (LowHigh == 0)
			{
				Tag = "3_Second_In_App_Purchase_Same_Value";
			}
			else if (LowHigh == -1)
			{
				Tag = "2_Second_In_App_Purchase_Less_Value";
			}
			else if (LowHigh == 1)
			{
				Tag = "1_Second_In_App_Purchase_More_Value";
			}

			GameController.instance.LogFlurryEvent("Second_Time_In_App_Purchase_History", Tag, LogString);

			GameController.instance.LogFlurryEvent("Marketing_User_Retention", "3_Marketing_Level_Second_Purchased", GameController.LastUnlockedLevel.ToString());
		}
		else if (PurchaseCount == 3)
		{
			string LogString = string.Empty;
			XElement xelePurchaseDetails;
			int LowHigh = 0;
			float HigherValue = 0;
			
			for (int InappId = 1; InappId <= 3; InappId++)
			{
				xelePurchaseDetails =
				(
				from x in root.Descendants("PurchasedProduct")
				where int.Parse(x.Attribute("id").Value) == InappId
				select x
				).FirstOrDefault();

				if (InappId == 1)
				{
					int levelRetry = 0;
					if (xelePurchaseDetails.Attribute("levelRetry") == null)
					{
						XElement CurNode = GameDataManager.instance.getlevelNode(int.Parse(xelePurchaseDetails.Attribute("levelNumber").Value));
						if (CurNode != null)
						{
							levelRetry = int.Parse(CurNode.Attribute("retry").Value);
						}
					}
					else
					{
						levelRetry = int.Parse(xelePurchaseDetails.Attribute("levelRetry").Value);
					}

					string Price = string.Empty;
					
					if (xelePurchaseDetails.Attribute("price").Value.Split('$').Length > 1)
					{
						Price = InappLocalizeManager.instance.getNumericPriceForInapp(xelePurchaseDetails.Attribute("price").Value);
					}
					else
					{
						Price = xelePurchaseDetails.Attribute("price").Value;
					}
					
					LogString = Price + "_" + xelePurchaseDetails.Attribute("reason").Value + "_LN-" + 
									xelePurchaseDetails.Attribute("levelNumber").Value + "_Retry-" + levelRetry;
				}
				else if (InappId == 2)
				{
					int levelRetry = 0;
					if (xelePurchaseDetails.Attribute("levelRetry") == null)
					{
						XElement CurNode = GameDataManager.instance.getlevelNode(int.Parse(xelePurchaseDetails.Attribute("levelNumber").Value));
						if (CurNode != null)
						{
							levelRetry = int.Parse(CurNode.Attribute("retry").Value);
						}
					}
					else
					{
						levelRetry = int.Parse(xelePurchaseDetails.Attribute("levelRetry").Value);
					}

					string Price = string.Empty;
					
					if (xelePurchaseDetails.Attribute("price").Value.Split('$').Length > 1)
					{
						Price = InappLocalizeManager.instance.getNumericPriceForInapp(xelePurchaseDetails.Attribute("price").Value);
					}
					else
					{
						Price = xelePurchaseDetails.Attribute("price").Value;
					}
					
					LogString = LogString + "_" + Price + "_" + 
						xelePurchaseDetails.Attribute("reason").Value + "_LN-" + 
									xelePurchaseDetails.Attribute("levelNumber").Value + "_Retry-" + levelRetry;

					if (xelePurchaseDetails.Attribute("price").Value.Split('$').Length > 1)
					{
						HigherValue = 0f;
						HigherValue = float.Parse(InappLocalizeManager.instance.getNumericPriceForInapp(xelePurchaseDetails.Attribute("price").Value));
					}
				}
				else if (InappId == 3)
				{
					int levelRetry = 0;
					if (xelePurchaseDetails.Attribute("levelRetry") == null)
					{
						XElement CurNode = GameDataManager.instance.getlevelNode(int.Parse(xelePurchaseDetails.Attribute("levelNumber").Value));
						if (CurNode != null)
						{
							levelRetry = int.Parse(CurNode.Attribute("retry").Value);
						}
					}
					else
					{
						levelRetry = int.Parse(xelePurchaseDetails.Attribute("levelRetry").Value);
					}
					
					string Price = string.Empty;
					
					if (xelePurchaseDetails.Attribute("price").Value.Split('$').Length > 1)
					{
						Price = InappLocalizeManager.instance.getNumericPriceForInapp(xelePurchaseDetails.Attribute("price").Value);
					}
					else
					{
						Price = xelePurchaseDetails.Attribute("price").Value;
					}

					LogString = LogString + "_" + Price + "_" + 
						xelePurchaseDetails.Attribute("reason").Value + "_LN-" + 
							xelePurchaseDetails.Attribute("levelNumber").Value + "_Retry-" + levelRetry;

					if (xelePurchaseDetails.Attribute("price").Value.Split('$').Length > 1)
					{
						float LowerValue = 0f;
						float.TryParse(Price, out LowerValue);

						if (LowerValue > HigherValue)
						{
							LowHigh = 1;
						}
						else if (LowerValue < HigherValue)
						{
							LowHigh = -1;
						}
					}
				}
			}
			
			string Tag = string.Empty;

			if (LowHigh == 0)
			{
				Tag = "3_Third_In_App_Purchase_Same_Value";
			}
			else if (LowHigh == -1)
			{
				Tag = "2_Third_In_App_Purchase_Less_Value";
			}
			else if (LowHigh == 1)
			{
				Tag = "1_Third_In_App_Purchase_More_Value";
			}

			GameController.instance.LogFlurryEvent("Third_Time_In_App_Purchase_History", Tag, LogString);
		}
	}
	
	/// <summary>
	/// Runs after the Invokedelay that follows a buy tap. With no internet it shows a message and
	/// keeps the pending sku. Otherwise it marks the purchase Initiated, starts the timeout and
	/// hands off to PurchaseProduct.
	/// </summary>
	void PurchaseProductInvoke()
	{
		if (GameController.instance.isInternetAvailable())
		{
			if (PurchaseProductId != string.Empty)
			{
				PurchaseCalled = "Initiated";
				StartCoroutine("StartThresholdTimer");
				
				float HigherInAppPrice = 0f;
				float.TryParse(PlayerPrefs.GetString("HigherInAppPrice", "0"), out HigherInAppPrice);
				
				// With a stored highest price of 4.99, a price of 4.99 or more counts as higher.
				// With no stored price (0), the ShopScreenCount branch runs. A stored 4.99 with a
				// lower price counts neither.
				if (PurchaseProductPrice >= HigherInAppPrice && HigherInAppPrice > 0f)
				{
					HigherInAppCount++;
				}
				else if (HigherInAppPrice < 0.1f)
				{
					ShopScreenCount++;
				}
				
				PurchaseProduct(PurchaseProductId, PurchaseProductPrice);
				// Cleared after the hand-off so a repeat invoke without a new tap does nothing.
				PurchaseProductId = string.Empty;
				PurchaseProductPrice = 0f;
			}
		}
		else
		{
			GameController.instance.ShowMessage("txt_note", "common_msg_1", false);
		}
	}
	
	/// <summary>
	/// Polls each frame on real time, so the 30 seconds run even when Time.timeScale is 0.
	/// StopCoroutine(string) only stops coroutines started with the same string, which is why
	/// StartCoroutine here is given a name.
	/// </summary>
	IEnumerator StartThresholdTimer()
	{
		float pauseTime = Time.realtimeSinceStartup + 30f;
		while (Time.realtimeSinceStartup < pauseTime)
		{
			yield return 0;
		}
		
		if (PurchaseCalled == "Initiated")
		{
			// The store did not answer within 30 seconds: the loading bar is hidden and touches
			// stay blocked for another 0.6 seconds.
			PurchaseCalled = "failed";
			StoploadingBar();
			GameController.instance.DisableTouchForDelay(0.6f);
		}
	}
	
	/// <summary>
	/// Blocks touches for 3 seconds and shows the loading bar while the store call is outstanding.
	/// </summary>
	void PurchaseProduct(string sku, float ProductPrice)
	{
		GameController.instance.DisableTouchForDelay(3f);
		StartLoadingBar();
		
		bool isConsumable = true;
		// The two party-mode products, and by substring their "alt" variants, are bought as
		// non-consumable; every other sku is consumable.
		if (sku.Contains("com.lannolin.balloon.doubleballoon") || sku.Contains("com.lannolin.balloon.extratime"))
		{
			isConsumable = false;
		}
		
		// The callback uses the captured sku, not the productID it receives. After success or
		// failure it marks the response and stops the timeout coroutine.
		IAPManager.instance.purchaseProduct(sku, isConsumable, (bool didSucceded, string productID) =>
		{
			if (didSucceded)
			{
				OnPurchaseSuccessful(sku);
			}
			else
			{
				OnPurchaseFail(sku);
			}
			PurchaseCalled = "GotResponse";
			StoploadingBar();
			StopCoroutine("StartThresholdTimer");
		});
	}
	
	/// <summary>
	/// Grants the reward, then flips the AnyInAppDone game-data field from "0" to "1"; any other
	/// value is left as it is.
	/// </summary>
	void OnPurchaseSuccessful(string inAppID)
	{
		AddProductPurchaseReward(inAppID);
		
		if (GameDataManager.instance.GetGameDataField("AnyInAppDone") == "0")
		{
			GameDataManager.instance.setGameDataField("AnyInAppDone", "1");
		}
	}
	
	void OnPurchaseFail(string error)
	{
	}
	
	/// <summary>
	/// Each game-data flag equal to 1 greys out its product, turns off its buy collider and removes
	/// the button from WindowTransition's highlight list. int.Parse requires both fields to hold
	/// integers.
	/// </summary>
	public void UpdateDiscomodeStatus()
	{
		if (int.Parse(GameDataManager.instance.GetGameDataField("DoubleBalloonsInApp")) == 1)
		{
			Tab_discoMode.FindChild("Container_1/disabled_BG").gameObject.SetActive(true);
			Tab_discoMode.FindChild("Container_1/btn-buy").GetComponent<Collider2D>().enabled = false;
			transform.GetComponent<WindowTransition>().RemoveBtnFromHighlightbuttons(Tab_discoMode.FindChild("Container_1/btn-buy").gameObject);
		}
		
		if (int.Parse(GameDataManager.instance.GetGameDataField("ExtraTimeInApp")) == 1)
		{
			thisTransform.FindChild("DiscoModeRootContainer/Container_2/disabled_BG").gameObject.SetActive(true);
			thisTransform.FindChild("DiscoModeRootContainer/Container_2/btn-buy").GetComponent<Collider2D>().enabled = false;
			transform.GetComponent<WindowTransition>().RemoveBtnFromHighlightbuttons(Tab_discoMode.FindChild("Container_2/btn-buy").gameObject);
		}
	}
	
	/// <summary>
	/// Like GetCurrentDay, but measured from the LevelPlayTime preference with s_Energy's
	/// timestamp; it returns -1 when the preference is missing.
	/// </summary>
	public int GetCurrentDayForInappTracking()
	{
		if (PlayerPrefs.GetString("LevelPlayTime", string.Empty) != string.Empty && PlayerPrefs.GetString("LevelPlayTime", string.Empty) != string.Empty)
		{
			float LevelPlayTime = s_Energy.instance.GetCurrentTimeStamp() - float.Parse(PlayerPrefs.GetString("LevelPlayTime", string.Empty));
			return (Mathf.CeilToInt(LevelPlayTime/86400));
		}
		
		return -1;
	}
	
	/// <summary>
	/// Takes First, so a sku absent from the catalog throws before any reward is given.
	/// </summary>
	void AddProductPurchaseReward(string product)
	{
		string skuattributename = "sku";
		
		XElement xeleRewards = ((
			from rewards in PurchaseRewardXml.Descendants("product")
			where (string) rewards.Attribute(skuattributename) == product
			select rewards)
			.First());
		
		float HigherInAppPrice = 0f;
		float.TryParse(PlayerPrefs.GetString("HigherInAppPrice", "0"), out HigherInAppPrice);
		
		// Saves the price as the new highest when it is at least the stored value. ToString uses
		// the current culture, and TryParse reads it back in the same culture.
		if (PurchaseProductPrice >= HigherInAppPrice)
		{
			PlayerPrefs.SetString("HigherInAppPrice", PurchaseProductPrice.ToString());
			WebCallBack.instance.Set_StoreData("HigherInAppPrice", PlayerPrefs.GetString("HigherInAppPrice"));
		}
		
		// Balloons and time are one-time upgrades that set game-data flags and refresh the party
		// tab. Any other product type is treated as coins.
		if (xeleRewards.Attribute("inapptype").Value == "balloons")
		{
			GameController.instance.ShowInappMessage("balloon", 0, false);
			GameDataManager.instance.setGameDataField("DoubleBalloonsInApp", "1");
			UpdateDiscomodeStatus();
			GameController.instance.LogFlurryEvent("Inapp_Purchase", "5_Ouick_Bar_Refill_Successfully", "1");
		}
		else if (xeleRewards.Attribute("inapptype").Value == "time")
		{
			GameController.instance.ShowInappMessage("time", 0, false);
			GameDataManager.instance.setGameDataField("ExtraTimeInApp", "1");
			UpdateDiscomodeStatus();
			GameController.instance.LogFlurryEvent("Inapp_Purchase", "4_Onfire_Power_Timer_Increase_Successfully", "1");
		}
		else
		{
			// Each child node's value goes to ShowInappMessage; a value that does not parse as an
			// int is sent as 0.
			foreach (XElement Node in xeleRewards.Nodes())
			{
				int RewardCoins = 0;
				int.TryParse(Node.Attribute("value").Value, out RewardCoins);
				GameController.instance.ShowInappMessage("coin", RewardCoins, false);
			}
		}
		
		FlurryForInappPurchased(product);
		// Stores the purchase with its catalog price, the current coin balance and the reason code
		// from FlurryInappreasonId; FlurryForInappPurchased counts these records on later
		// purchases.
		GameDataManager.instance.CreatePurchaseDetailsNode(product, xeleRewards.Attribute("price").Value, GameController.Coins, FlurryInappreasonId());
		
		// Retry count for the highest unlocked level, 0 when that level has no node.
		XElement currNode = GameDataManager.instance.getlevelNode(GameController.LastUnlockedLevel);
		int levelRetry = 0;
		
		if (currNode != null)
		{
			levelRetry = int.Parse(currNode.Attribute("retry").Value);
		}
		
		int currDay = GetCurrentDayForInappTracking();
		GameController.instance.LogFlurryEvent("Level_InApp_Tracking", "Level_No", GameController.LastUnlockedLevel + string.Empty);
		GameController.instance.LogFlurryEvent("Level_InApp_Tracking", "Level_Retry_Count", levelRetry + string.Empty);
		GameController.instance.LogFlurryEvent("Level_InApp_Tracking", "Playing_Days", currDay + string.Empty);
		
		// Combined label; level 42, retry 3 and day 5 give "42__3__5".
		GameController.instance.LogFlurryEvent("Level_InApp_Tracking", "LeveNo_Retry_PlayingDays", GameController.LastUnlockedLevel + "__" + levelRetry + "__" + currDay); 
		
		// Java class handles are built on every purchase, then the plugin's static
		// UpdateInAppDetails receives the purchased sku.
		plugin = new AndroidJavaClass("com.lannolin.parsepushnotification.ParsePushNotification");
		
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		
		plugin.CallStatic("UpdateInAppDetails", product);
	}
}
