/*
 * Runs a popup that sells a pack of one power for coins. Start fills the popup from powerId and
 * reads the pack size and price from an XML resource, so powerId must be set before Start runs.
 * Taps then buy the pack, close the popup, or close it and open the shop. The game stays paused
 * while the popup is enabled; OnDisable unpauses it and, when doOpenShopScreen is set, opens the
 * shop with this power id.
 */
using UnityEngine;
using System;
using System.Xml.Linq;
using System.Linq;
using System.Collections;

public class s_PowerPurchase : MonoBehaviour
{
	
    /// <summary>
    /// Parsed power catalogue, where each power element carries id, value (pack size) and price
    /// attributes.
    /// </summary>
    private XDocument PowerDetailsXml;
	
	
	public int powerId;
	
	
	private string powerName = string.Empty;
	
	
	private int powerSlot = 3;
	
	
	private int powerPrice;
	
	
	private int powerCount;
	
	
	private Transform thisTransform;
	
	
	/// <summary>
	/// Set when the player taps the coin counter or cannot afford the pack. It is read only in
	/// OnDisable, after the popup closes.
	/// </summary>
	private bool doOpenShopScreen;
	
	
	public Transform CoinButton;
	
	
	public AudioClip blastPartSound;
	
	
	private void Awake()
	{
		// Every child lookup below is relative to this PopupBox child.
		this.thisTransform = base.transform.FindChild("PopupBox");
	}
	

	private void OnEnable()
	{
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
		GameController.instance.isGamePaused = true;
	}
	

	private void OnDisable()
	{
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
		if (this.doOpenShopScreen)
		{
			GameObject win = null;
			// The shop is spawned on disable and receives the power that led to it through
			// lastPowerPurchaseId.
			win = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/ShopScreen", false);
			win.GetComponent<s_ShopScreen>().lastPowerPurchaseId = this.powerId;
			GameController.instance.PushWindow(win);
		}
		GameController.instance.isGamePaused = false;
	}
	

	private IEnumerator Start()
	{
		// Refreshes the coin button's anchoring before the popup content is filled.
		this.CoinButton.GetComponent<UIAnchorSetter_Episode>().CallUpdateUI();
        // Ids 1 to 6 each set a title, an icon and a detail text, with ids 1 and 3 sharing the
        // bomb icon. Any other id leaves the name empty and shows no icon.
        switch (this.powerId)
        {
        case 1:
			this.powerName = LocaleManager.instance.GetLocaleString("helpPowerWrapTitle");
			this.thisTransform.FindChild("img-power-icon-bg/img-bomb-power").gameObject.SetActive(true);
			this.thisTransform.FindChild("txt-powerdetails").gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpLT3", 4.5f);
			this.thisTransform.FindChild("img-TitleBox/txt-Title").gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerWrapTitle", 4.5f);
            break;
        case 2:
			this.powerName = LocaleManager.instance.GetLocaleString("helpPowerSwapTitle");
			this.thisTransform.FindChild("img-power-icon-bg/img-swap-power").gameObject.SetActive(true);
			this.thisTransform.FindChild("txt-powerdetails").gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerSwap3", 4.5f);
			this.thisTransform.FindChild("img-TitleBox/txt-Title").gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerSwapTitle", 4.5f);
            break;
        case 3:
			this.powerName = LocaleManager.instance.GetLocaleString("helpPowerTriggerTitle");
			this.thisTransform.FindChild("img-power-icon-bg/img-bomb-power").gameObject.SetActive(true);
			this.thisTransform.FindChild("txt-powerdetails").gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_triggerpowerdetails", 4.5f);
			this.thisTransform.FindChild("img-TitleBox/txt-Title").gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerTriggerTitle", 4.5f);
            break;
        case 4:
			this.powerName = LocaleManager.instance.GetLocaleString("helpPowerOpenGiftTitle");
			this.thisTransform.FindChild("img-power-icon-bg/img-scissor-power").gameObject.SetActive(true);
			this.thisTransform.FindChild("txt-powerdetails").gameObject.GetComponent<LocaleText>().SetLocaleTextID("power_scissor", 4.5f);
			this.thisTransform.FindChild("img-TitleBox/txt-Title").gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerOpenGiftTitle", 4.5f);
            break;
        case 5:
			this.powerName = LocaleManager.instance.GetLocaleString("helpBoss5");
			this.thisTransform.FindChild("img-power-icon-bg/img-dart-power").gameObject.SetActive(true);
			this.thisTransform.FindChild("txt-powerdetails").gameObject.GetComponent<LocaleText>().SetLocaleTextID("txt_pwrPurchseDart", 4.5f);
			this.thisTransform.FindChild("img-TitleBox/txt-Title").gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpBoss5", 4.5f);
            break;

		case 6:
			this.powerName = LocaleManager.instance.GetLocaleString("helpPowerPlusTitle");
			this.thisTransform.FindChild("img-power-icon-bg/img-plus-power").gameObject.SetActive(true);
			this.thisTransform.FindChild("txt-powerdetails").gameObject.GetComponent<LocaleText>().SetLocaleTextID("PlusPowerDetail", 4.5f);
			this.thisTransform.FindChild("img-TitleBox/txt-Title").gameObject.GetComponent<LocaleText>().SetLocaleTextID("helpPowerPlusTitle", 4.5f);
		break;
        }
        this.PowerDetailsXml = XDocument.Parse(Resources.Load("Xmls/InApp/powerdetails").ToString());
        // Picks the power element whose id attribute parses to powerId, so a powerId of 2 matches
        // the element with id 2.
        XElement xnlist = this.PowerDetailsXml.Descendants("power").Where((XElement powers) =>
        {
            return int.Parse(powers.Attribute("id").Value) == this.powerId;
        }).First<XElement>();
        if (xnlist != null)
		{
            // value is the number of powers in the pack, and price is its coin cost.
            this.powerCount = int.Parse(xnlist.Attribute("value").Value);
            this.powerPrice = int.Parse(xnlist.Attribute("price").Value);
        }
		this.thisTransform.FindChild("img-power-icon-bg/txt-powercount").GetComponent<EasyFontTextMesh>().text = "x" + this.powerCount;
		this.thisTransform.FindChild("btn-buy/txt-price").GetComponent<TextMesh>().text = this.powerPrice.ToString();
		this.thisTransform.FindChild("btn-buy/txt-price").GetChild(0).GetComponent<TextMesh>().text = this.powerPrice.ToString();
		// A pack of 3 shows as 3 followed by a space and the localized title.
		this.thisTransform.FindChild("img-power-name-bg/txt-powername").GetComponent<TextMesh>().text = this.powerCount + " " + this.powerName;
		// The details stay hidden during the 0.7 s wait. StartAnimation runs 0.2 s after that,
		// about 0.9 s after Start, while the text is rewrapped and shown right after the wait.
		this.thisTransform.FindChild("txt-powerdetails").gameObject.SetActive(false);
		yield return new WaitForSeconds(0.7f);
		base.Invoke("StartAnimation", 0.2f);
		this.thisTransform.FindChild("txt-powerdetails").GetComponent<Renderer>().enabled = true;
		this.thisTransform.FindChild("txt-powerdetails").gameObject.GetComponent<LocaleText>().WrapText(4.5f, true);
		this.thisTransform.FindChild("txt-powerdetails").gameObject.SetActive(true);
		yield break;
	}
	

	private void StartAnimation()
	{
		if (GameController.instance.isSoundEnabled)
		{
			GetComponent<AudioSource>().PlayOneShot(this.blastPartSound);
		}
		// Grows the icon to full scale over 0.8 seconds, alongside the blast and stars effects.
		iTween.ScaleTo(this.thisTransform.FindChild("img-power-icon-bg").gameObject, iTween.Hash(new object[]
		{
			"x",
			1,
			"y",
			1,
			"time",
			0.8f
		}));
		this.thisTransform.FindChild("blastEffect").gameObject.SetActive(true);
		this.thisTransform.FindChild("img-power-icon-bg/stars of buy power").gameObject.SetActive(true);
	}
	

	private void onTouchDownE(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		// Only one UI layer within 10 units is hit. Buy and close go through the delayed Invoke,
		// but the coin counter does not.
		RaycastHit2D raycastHit2D = Physics2D.Raycast(ray.origin, ray.direction, 10f, 0x200);
		if (raycastHit2D.collider != null)
		{
			if (raycastHit2D.collider.name == "btn-buy")
			{
				if (GameController.instance.isTouchAvailable())
				{
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(raycastHit2D.transform, true);
					base.Invoke("OnBuyClick", GameController.instance.Invokedelay);
				}
			}
			else if (raycastHit2D.collider.name == "CoinsRoot")
			{
				if (GameController.instance.isTouchAvailable())
				{
					GameController.instance.DisableTouchForDelay(0.6f);
					// The coin counter closes the popup at once, with no touch effect or delay,
					// and flags the shop to open on disable.
					this.doOpenShopScreen = true;
					this.OnCloseClick();
				}
			}
			else if (raycastHit2D.collider.name == "btn-close-powerpurchase")
			{
				if (GameController.instance.isTouchAvailable())
				{
					GameController.instance.DisableTouchForDelay(0.6f);
					GameController.instance.AddButtonTouchEffect(raycastHit2D.transform, true);
					base.Invoke("OnCloseClick", GameController.instance.Invokedelay);
				}
			}
		}
	}
	

	private void OnBuyClick()
	{
		// For example, 500 coins and a price of 120 leave 380 coins. The 120 is also added to the
		// running SpentCoinStatus total, which is sent to the web store.
		if (GameController.Coins >= this.powerPrice)
		{
			GameController.Coins -= this.powerPrice;
			GameController.instance.UpdateGameCurrencyFromConstans(0);
			int num = PlayerPrefs.GetInt("SpentCoinStatus", 0);
			num += this.powerPrice;
			PlayerPrefs.SetInt("SpentCoinStatus", num);
			WebCallBack.instance.Set_StoreData("SpentCoinStatus", PlayerPrefs.GetInt("SpentCoinStatus").ToString());
			// Each id adds the pack size to its own GameController counter and saves the new total
			// through GameDataManager. Any other id changes no counter, although the coins are
			// still spent.
			if (this.powerId == 1)
			{
				GameController.WrapPowerCount += this.powerCount;
				GameDataManager.instance.setPowerCount(this.powerId, GameController.WrapPowerCount, 1);
			}
			else if (this.powerId == 2)
			{
				GameController.SwapPowerCount += this.powerCount;
				GameDataManager.instance.setPowerCount(this.powerId, GameController.SwapPowerCount, 1);
			}
			else if (this.powerId == 3)
			{
				GameController.TriggerPowerCount += this.powerCount;
				GameDataManager.instance.setPowerCount(this.powerId, GameController.TriggerPowerCount, 1);
			}
			else if (this.powerId == 4)
			{
				GameController.ScissorPowerCount += this.powerCount;
				GameDataManager.instance.setPowerCount(this.powerId, GameController.ScissorPowerCount, 1);
			}
			else if (this.powerId == 5)
			{
				GameController.DartPowerCount += this.powerCount;
				GameDataManager.instance.setPowerCount(this.powerId, GameController.DartPowerCount, 1);
			}
			else if (this.powerId == 6)
			{
				GameController.PlusPowerCount += this.powerCount;
				GameDataManager.instance.setPowerCount(this.powerId, GameController.PlusPowerCount, 1);
			}
            
			// Refreshes the in-game power display, which needs an active object named GamePlay
			// that carries GameProcess.
			GameObject.Find("GamePlay").GetComponent<GameProcess>().UpdatePowerCount();
			this.OnCloseClick();
		}
		else
		{
			// With too few coins nothing is spent, and the shop opens once the popup closes.
			this.doOpenShopScreen = true;
			this.OnCloseClick();
		}
	}
	

	private void OnCloseClick()
	{
		GameController.instance.OnCloseButtonPressed(true);
	}
}
