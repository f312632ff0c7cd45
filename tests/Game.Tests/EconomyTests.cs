using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using UnityEngine;
using Xunit;

// Coins, the shop and billing, lives and the rewards (jobs C, K7 and K8), played through the host on the map.
[Collection("Engine")]
public class EconomyTests : IDisposable
{
	const string Buy50 = "ShopScreen/PopupBox/CoinRootContainer/Container-1/btn-buy";

	readonly string dir = Path.Combine(Path.GetTempPath(), "economy-" + Guid.NewGuid().ToString("N"));

	public void Dispose()
	{
		Boot.Stop();
		GoogleIAB.StandInPaid = false;
		Environment.SetEnvironmentVariable("HTTP_PROXY", null);
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
	}

	// A player who has pressed Play before, on a launch after the saved values that set() writes; ends on the map.
	void OnTheMap(Action set = null)
	{
		Boot.Start(dir);
		PlayerPrefs.SetInt("GameLaunchedFirstTime", 1);
		Boot.Stop();
		if (set != null)
			set();
		PlayerPrefs.Save();
		Boot.Start(dir);
		Do("tap btn-Play", "wait 2");
		Assert.NotNull(GameObject.Find("EpisodeScreen"));
	}

	static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<TextMesh>().text;
	}

	[Fact]
	public void C1_C2_AnUnpaidPurchaseLeavesTheCoinsAndTheShopOpen()
	{
		OnTheMap();
		int coins = GameController.Coins;
		Assert.Equal(coins.ToString(), Text("btn-Coins/txt-coins"));
		Do("tap btn-Coins", "wait 1");
		Assert.Equal("$0.99", Text(Buy50 + "/txt-price"));
		Do("tap " + Buy50, "wait 3");
		Assert.Equal("com.lannolin.balloon.coin01", PlayerPrefs.GetString("CurrentPurchasingItem"));
		Assert.Equal(coins, GameController.Coins);
		Assert.NotNull(GameObject.Find("ShopScreen"));
		Assert.Null(GameObject.Find("p_inappSuccess"));
		Assert.False(GameObject.Find("ShopScreen").transform.FindChild("PopupBox/loadingBar").gameObject.activeSelf);
		Assert.Empty(GameDataManager.xdoc_PurchaseDetails.Descendants("PurchasedProduct"));
		// C13: the super sale's days left are always 0, so its button stays hidden
		Assert.Null(GameObject.Find("btn-SuperSale"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void C1_TheHiddenLedgerAddsUpThePurchasedFreeAndSpentCoins()
	{
		OnTheMap(() => { PlayerPrefs.SetInt("PurcahseedCoinStatus", 50); PlayerPrefs.SetInt("FreeCoinStatus", 5); PlayerPrefs.SetInt("SpentCoinStatus", 10); PlayerPrefs.SetInt("LastVersionCoinStatus", 15); });
		GameController.instance.PushWindow(GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_CoinStatus"));
		Boot.Run(1f);
		Assert.Equal("(15 + 50 + 5) - 10", Text("p_CoinStatus/PopupBox/txt-main-msg"));
		Do("tap p_CoinStatus/PopupBox/btn-ok", "wait 1");
		Assert.Null(GameObject.Find("p_CoinStatus"));
	}

	[Fact]
	public void C3_TheNonConsumablesStayUnboughtWhenUnpaid()
	{
		OnTheMap();
		Do("tap btn-Shop", "wait 1", "tap ShopScreen/PopupBox/Bottombanner/dragonContainer", "wait 1");
		Assert.Equal("com.lannolin.balloon.doubleballoon", Text("DiscoModeRootContainer/Container_1/btn-buy/txt-sku"));
		Do("tap DiscoModeRootContainer/Container_1/btn-buy", "wait 3");
		Assert.Equal("0", GameDataManager.instance.GetGameDataField("DoubleBalloonsInApp"));
		Assert.True(GameObject.Find("DiscoModeRootContainer/Container_1/btn-buy").GetComponent<Collider2D>().enabled);
		Assert.Null(GameObject.Find("p_inappSuccess"));
	}

	// Billing paid (test only) with the game server in-process: the verification server refuses, nothing is granted.
	[Fact]
	public void C5_APaidPurchaseIsRefusedByTheVerificationServer()
	{
		GameServer server = new GameServer();
		try
		{
			Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + server.Start());
			OnTheMap();
			int coins = GameController.Coins;
			GoogleIAB.StandInPaid = true;
			Do("tap btn-Coins", "wait 1", "tap " + Buy50, "wait 3");
			Assert.Equal(coins, GameController.Coins);
			Assert.Null(GameObject.Find("p_inappSuccess"));
			Assert.Empty(GameDataManager.xdoc_PurchaseDetails.Descendants("PurchasedProduct"));
		}
		finally
		{
			GoogleIAB.StandInPaid = false;
			Environment.SetEnvironmentVariable("HTTP_PROXY", null);
			server.Stop();
		}
	}

	// The store's currency saved from an earlier launch picks the regional product list.
	[Fact]
	public void C6_TheShopShowsTheRegionalPrices()
	{
		OnTheMap(() => PlayerPrefs.SetString("inappdetectedCountryCode", "BRL"));
		Do("tap btn-Shop", "wait 1");
		Assert.Equal("R$ 3.86", Text(Buy50 + "/txt-price"));
	}

	// Lives: one is spent per level; the next comes 30 minutes after the saved time, or after the Play that spent it, counted down on simulated time.
	[Fact]
	public void C7_ALifeComesBackWhenTheCountdownEnds()
	{
		Launch(31, () =>
		{
			PlayerPrefs.SetInt("Energy", 4);
			PlayerPrefs.SetString("LocalTime", DateTime.Now.AddSeconds(-(30 * 60 - 20)).ToBinary().ToString());
		});
		Do("tap btn-Play", "wait 2");
		Assert.Equal("4", Text("EnergyRoot/txt-count"));
		Assert.StartsWith("00:1", Text("EnergyRoot/normalEnergy/txt-timer"));
		Do("wait 25");
		Assert.Equal("5", Text("EnergyRoot/txt-count"));
		Assert.Equal("Full", Text("EnergyRoot/normalEnergy/txt-timer"));
		Do("tap Episode-Container-3/EpisodeContainer/level-1", "wait 2", "tap btn-Play", "wait 2", "tap btn-Pause", "wait 1", "tap btn-menu", "wait 1", "tap btn-yes", "wait 3");
		Assert.Equal("4", Text("EnergyRoot/txt-count"));
		Assert.StartsWith("29:", Text("EnergyRoot/normalEnergy/txt-timer"));
		Do("wait 1800");
		Assert.Equal("5", Text("EnergyRoot/txt-count"));
		Assert.Equal("Full", Text("EnergyRoot/normalEnergy/txt-timer"));
		Assert.Empty(Engine.Exceptions);
	}

	// No lives: 10 coins refill them and the "lives refilled" popup follows; without coins the shop opens instead.
	[Fact]
	public void C8_C9_CoinsRefillTheLives()
	{
		OnTheMap(() => PlayerPrefs.SetInt("Energy", 0));
		int coins = GameController.Coins;
		Do("tap EnergyRoot", "wait 1");
		Assert.NotNull(GameObject.Find("p_NoLifeLeft"));
		Do("tap p_NoLifeLeft/PopupBox/Buttons/btn-reload", "wait 2");
		Assert.Equal(5, s_Energy.Energy);
		Assert.Equal(coins - 10, GameController.Coins);
		Assert.Equal(10, PlayerPrefs.GetInt("SpentCoinStatus"));
		Assert.NotNull(GameObject.Find("p_LifeRefilled"));
		Do("tap p_LifeRefilled/PopupBox/btn-ok", "wait 1");
		Assert.Null(GameObject.Find("p_LifeRefilled"));
	}

	// The shop title gives 3 bomb powers (at most 9), twice only.
	[Fact]
	public void C21_TheShopTitleGivesFreeBombsTwice()
	{
		OnTheMap();
		int bombs = GameController.WrapPowerCount;
		Do("tap btn-Shop", "wait 1", "tap img-TitleBox", "wait 1");
		Assert.Equal(Math.Min(bombs + 3, 9), GameController.WrapPowerCount);
		Assert.NotNull(GameObject.Find("p_PowerAdded"));
		Do("tap btn-close_powerUnlock", "wait 1", "tap img-TitleBox", "wait 1", "tap btn-close_powerUnlock", "wait 1", "tap img-TitleBox", "wait 1");
		Assert.Equal(2, PlayerPrefs.GetInt("TappedCount"));
		Assert.Null(GameObject.Find("p_PowerAdded"));
	}

	// Stuck on a level (7 tries in the first episode) and away for 3 days: the launch offers 3 extra moves.
	[Fact]
	public void C18_ComingBackStuckOffersExtraMoves()
	{
		OnTheMap(() =>
		{
			PlayerPrefs.SetInt("retentionRetryE1", 7);
			PlayerPrefs.SetString("lastRetentionTimeStamp", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3 * 86400 - 60).ToString());
		});
		Assert.NotNull(GameObject.Find("p_ExtraMoves"));
		Do("tap p_ExtraMoves/PopupBox/btn-claim", "wait 1");
		Assert.Null(GameObject.Find("p_ExtraMoves"));
		Assert.Equal(3, PlayerPrefs.GetInt("isExtraMovesClaimed"));
	}
	static long Now()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	// A player who has pressed Play before and reached the given level, launching again after the saved values that set() writes; on the main screen.
	void Launch(int reach, Action set)
	{
		Boot.Start(dir);
		PlayerPrefs.SetInt("GameLaunchedFirstTime", 1);
		for (int level = 2; level <= reach; level++)
			GameDataManager.instance.CreateNode(level, 1);
		Boot.Stop();
		set();
		PlayerPrefs.Save();
		Boot.Start(dir);
		Boot.Run(2f);
	}

	// Restore asks the store for owned items; with nothing bought the game says there is nothing to restore and grants nothing.
	[Fact]
	public void C4_RestoreFindsNothingToRestore()
	{
		try
		{
			OnTheMap();
			Do("tap btn-slider", "wait 1", "tap btn-Setting", "wait 1", "tap Settings/PopupBox/Container-restoreInapp/btn-restoreinapp", "wait 2");
			Assert.Equal("There are no purchases to restore.", Text("p_CommonPopup/PopupBox/txt-main-msg"));
			Assert.Equal(0, PlayerPrefs.GetInt("restore_status"));
			Assert.Equal("0", GameDataManager.instance.GetGameDataField("DoubleBalloonsInApp"));
			Assert.Equal("0", GameDataManager.instance.GetGameDataField("ExtraTimeInApp"));
			Assert.True(GameController.instance.isTouchAvailable());
		}
		finally
		{
			// the restore's answer handler is static: a new process would start without it
			IAPManager.OnReceivePurchasedItems = null;
		}
	}

	// While the unlimited-lives window runs the map shows its countdown, and a level starts with no lives and spends none.
	[Fact]
	public void C10_UnlimitedLivesCountDownAndSpendNoLife()
	{
		OnTheMap(() =>
		{
			PlayerPrefs.SetInt("Energy", 0);
			PlayerPrefs.SetString("InfiniteEnergyStarted", "started");
			PlayerPrefs.SetString("InfiniteEnergyStartTime", (Now() - 60).ToString());
			PlayerPrefs.SetString("InfiniteEnergyEndTime", (Now() + 3600).ToString());
		});
		Assert.NotNull(GameObject.Find("EnergyRoot/img-heart/infinteEnergyIcon"));
		Assert.Null(GameObject.Find("EnergyRoot/normalEnergy"));
		Assert.StartsWith("0:59:", Text("EnergyRoot/InfiniteEnergy/txt-infiniteTimer"));
		Do("tap Episode-Container-1/EpisodeContainer/level-1", "wait 1.5", "tap btn-Play", "wait 2");
		Assert.NotNull(GameObject.Find("GamePlay"));
		Assert.Equal(0, s_Energy.Energy);
		Assert.Empty(Engine.Exceptions);
	}

	// A window that starts after the clock's time (the clock set back) is ended, not honoured.
	[Fact]
	public void C10_AClockSetBeforeTheStartEndsTheUnlimitedLives()
	{
		OnTheMap(() =>
		{
			PlayerPrefs.SetString("InfiniteEnergyStarted", "started");
			PlayerPrefs.SetString("InfiniteEnergyStartTime", (Now() + 3600).ToString());
			PlayerPrefs.SetString("InfiniteEnergyEndTime", (Now() + 7200).ToString());
		});
		Assert.Null(GameObject.Find("EnergyRoot/InfiniteEnergy"));
		Assert.NotNull(GameObject.Find("EnergyRoot/normalEnergy"));
		Assert.Equal("ended", PlayerPrefs.GetString("InfiniteEnergyStarted"));
	}

	// Short of coins for lives, then back twice after 30 minutes away with 3 tries on the level: the map offers 80 coins at 80 % off (unpaid here).
	[Fact]
	public void C11_RunningShortOfCoinsAndComingBackStuckBringsTheSpecialOffer()
	{
		OnTheMap(() => PlayerPrefs.SetInt("Energy", 0));
		GameController.Coins = 5;
		GameController.instance.UpdateGameCurrencyFromConstans();
		GameDataManager.instance.getlevelNode(1).SetAttributeValue("retry", 3);
		XMLParser.SaveXML(GameDataManager.xdoc_levelData, "LevelData.dat", true);
		// C12: the special sale is not offered below level 20
		Assert.Null(GameObject.Find("btn-Sale"));
		Do("tap EnergyRoot", "wait 1", "tap p_NoLifeLeft/PopupBox/Buttons/btn-reload", "wait 2");
		Assert.NotNull(GameObject.Find("ShopScreen"));
		Assert.Equal(1, PlayerPrefs.GetInt("NotEnoughConditionTriggerd"));
		for (int session = 1; session <= 2; session++)
		{
			Assert.Null(GameObject.Find("btn-specialOffer"));
			Boot.Stop();
			PlayerPrefs.SetString("LastSessionTimeStamp", (Now() - 31 * 60).ToString());
			PlayerPrefs.Save();
			Boot.Start(dir);
			Do("tap btn-Play", "wait 2");
		}
		Assert.Equal(2, PlayerPrefs.GetInt("sessionCountForInappOffer"));
		Do("tap btn-specialOffer", "wait 1");
		Assert.Equal("80", Text("p_specialoffer/PopupBox/img-coins/txt-coins"));
		Assert.Equal("80%", Text("p_specialoffer/PopupBox/img-off/txt-off"));
		Assert.Equal("$0.99", Text("p_specialoffer/PopupBox/btn-offerBuy/txt-price"));
		Do("tap p_specialoffer/PopupBox/btn-offerBuy", "wait 3");
		Assert.Equal("com.lannolin.balloon.specialoffer2", PlayerPrefs.GetString("CurrentPurchasingItem"));
		Assert.Equal(5, GameController.Coins);
		Assert.NotNull(GameObject.Find("p_specialoffer"));
		Assert.Null(GameObject.Find("p_inappSuccess"));
		Assert.Empty(Engine.Exceptions);
	}

	// The offer lasts a day: a launch after that ends it for good and the map button goes.
	[Fact]
	public void C11_TheSpecialOfferEndsAfterADay()
	{
		OnTheMap(() =>
		{
			PlayerPrefs.SetInt("NotEnoughConditionTriggerd", 1);
			PlayerPrefs.SetString("nonPayingOfferStartTime", (Now() - 86400 - 60).ToString());
		});
		Assert.Null(GameObject.Find("btn-specialOffer"));
		Assert.Equal(1, PlayerPrefs.GetInt("offerFinishedFor"));
	}

	// From level 20 the map sells the special-mode sale; unpaid, nothing of it is granted and the popup stays.
	[Fact]
	public void C12_TheSpecialSaleStaysUnboughtWhenUnpaid()
	{
		Launch(20, () => { });
		int coins = GameController.Coins;
		Do("tap btn-Play", "wait 3", "tap btn-Sale", "wait 1.5");
		Assert.Equal("$2.99", Text("p_Sale/PopupBox/btn-yes-christmas/txt-price"));
		Do("tap btn-yes-christmas", "wait 3");
		Assert.Equal("com.lannolin.balloon.special", PlayerPrefs.GetString("CurrentPurchasingItem"));
		Assert.Equal(coins, GameController.Coins);
		Assert.False(GameController.instance.CheckForInfiniteEnergy());
		Assert.NotNull(GameObject.Find("p_Sale"));
		Assert.False(GameObject.Find("p_Sale").transform.FindChild("PopupBox/loadingBar").gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	// The 4th day of play opens the daily reward at launch, once: 10 coins and a note.
	[Fact]
	public void C14_TheFourthDayGivesTheDailyRewardOnce()
	{
		Launch(1, () => PlayerPrefs.SetString("FirstDayTimerStart", (Now() - 3 * 86400 - 43200).ToString()));
		int coins = GameController.Coins;
		Assert.Equal("10 Coins", Text("p_claimReward/PopupBox/img-power-name-bg/txt-powername"));
		// the day check runs again when the app comes back, and the open popup is not doubled
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(false);
		Boot.Run(1f);
		Assert.Single(Engine.AllGameObjects().Where(o => o.name == "p_claimReward"));
		Do("tap btn-Claim", "wait 2");
		Assert.Equal(coins + 10, GameController.Coins);
		Assert.Equal("4;2", PlayerPrefs.GetString("RewardCollectedStatus"));
		Assert.Equal("Your reward has been added. Enjoy!", Text("p_CommonPopup/PopupBox/txt-main-msg"));
		Boot.Stop();
		Boot.Start(dir);
		Boot.Run(2f);
		Assert.Null(GameObject.Find("p_claimReward"));
		Assert.Empty(Engine.Exceptions);
	}

	// A player back after the last reward day (day 26 taken, 5 days away) gets day 28's reward, as a new player past day 28 does.
	[Fact]
	public void C14_APlayerBackPastTheLastRewardDayGetsTheLastReward()
	{
		Launch(1, () =>
		{
			PlayerPrefs.SetInt("LastRewardShowDay", 26);
			PlayerPrefs.SetString("LastRewardShowDayTime", (Now() - 5 * 86400).ToString());
			PlayerPrefs.SetString("RewardCollectedStatus", "26;2");
		});
		Assert.Equal("28;0", PlayerPrefs.GetString("RewardCollectedStatus"));
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(false);
		Boot.Run(1f);
		Assert.NotNull(GameObject.Find("p_claimReward"));
		Assert.Empty(Engine.Exceptions);
	}

	// The free coins counting down when the app is left and resumed still become claimable.
	[Fact]
	public void TheFreeCoinsCountdownGoesOnAfterThePlayerComesBack()
	{
		Launch(1, () => PlayerPrefs.SetString("FreeCashClaimTimer", (s_FreeCashTimer.DateTimeToUnixTimestamp(DateTime.Now) + 5).ToString()));
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(false);
		Boot.Run(8f);
		Assert.Equal("0", PlayerPrefs.GetString("FreeCashClaimTimer"));
		Assert.Empty(Engine.Exceptions);
	}

	// A reward day saved later than the clock's time (the clock set back) gives nothing and marks that day as taken.
	[Fact]
	public void C14_AClockSetBackGivesNoDailyReward()
	{
		Launch(1, () =>
		{
			PlayerPrefs.SetInt("LastRewardShowDay", 10);
			PlayerPrefs.SetString("LastRewardShowDayTime", (Now() + 2 * 86400).ToString());
			PlayerPrefs.SetString("RewardCollectedStatus", "10;0");
		});
		Assert.Null(GameObject.Find("p_claimReward"));
		Assert.Equal("10;2", PlayerPrefs.GetString("RewardCollectedStatus"));
	}

	// A day after the last pick (past level 10) the launch offers the balloons: one fills the dragon bar, a tweet adds 5 coins.
	// Level 16 is in episode 2, whose fill per balloon (1/30) keeps even the largest count (15) below a full bar: the balloons are
	// shuffled at random, and in episode 1 (1/15 a balloon) a 15 would fill the bar past full (held at full).
	[Fact]
	public void C15_TheDailyBalloonPickFillsTheDragonBarAndATweetGivesFiveCoins()
	{
		Launch(16, () => PlayerPrefs.SetString("DailySpinTimeStamp", (Now() - 86400 - 60).ToString()));
		Assert.Equal("0%", Text("p_DailySpin/PopupBox/Dragon/txt-DragonBar"));
		int coins = GameController.Coins;
		Do("tap p_DailySpin/PopupBox/BalloonContainer/balloon_4/enable", "wait 4");
		int count = int.Parse(Text("balloon_4/disable/txt-count"));
		float bar = 1f - Constants.onFireBarFillValue[2] * count;
		Assert.Equal(bar, PlayerPrefs.GetFloat("dragonBar"), 4);
		Assert.Equal(Mathf.FloorToInt(100f - bar * 100f) + "%", Text("p_DailySpin/PopupBox/Dragon/txt-DragonBar"));
		Do("tap p_DailySpin/PopupBox/BalloonContainer/balloon_5/enable", "wait 1");
		Assert.Equal(bar, PlayerPrefs.GetFloat("dragonBar"), 4);
		Do("tap btn-TWShare", "wait 3");
		Assert.Equal(coins + 5, GameController.Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("TWDailySpinShare"));
		Assert.Null(GameObject.Find("p_DailySpin"));
		// once a day
		Boot.Stop();
		Boot.Start(dir);
		Boot.Run(2f);
		Assert.Null(GameObject.Find("p_DailySpin"));
		Assert.Empty(Engine.Exceptions);
	}

	// A week after the first launch the mega bonus opens at launch and gives 15 coins.
	[Fact]
	public void C17_TheSeventhDayMegaBonusGivesFifteenCoins()
	{
		Launch(1, () => PlayerPrefs.SetString("retentionLaunchTimeStamp1", (Now() - 60).ToString()));
		int coins = GameController.Coins;
		Assert.Null(GameObject.Find("p_RetentionReward/PopupBox/btn-close-reward"));
		Do("wait 4", "tap p_RetentionReward/Reward1/PopupBox/background/btnClaim", "wait 2");
		Assert.Equal(coins + 15, GameController.Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("isDoneStatus1"));
		Assert.Null(GameObject.Find("p_RetentionReward"));
	}

	// Back only on day 30: the missed days are marked, a picked balloon gives a power, and unlimited lives run for 2 hours.
	[Fact]
	public void C17_TheThirtiethDayGivesAPickedPowerAndUnlimitedLives()
	{
		Launch(1, () =>
		{
			foreach (int i in new int[] { 1, 2, 3 })
				PlayerPrefs.SetString("retentionLaunchTimeStamp" + i, (Now() - 60).ToString());
		});
		int powers = GameController.WrapPowerCount + GameController.ScissorPowerCount + GameController.SwapPowerCount;
		Do("wait 4");
		Assert.Contains("no active object", Do("tap p_RetentionReward/Reward3/PopupBox/background/btnClaim"));
		Do("tap p_RetentionReward/Reward3/PopupBox/Balloons/balloon2", "wait 1", "tap p_RetentionReward/Reward3/PopupBox/background/btnClaim", "wait 2");
		Assert.Equal(powers + 1, GameController.WrapPowerCount + GameController.ScissorPowerCount + GameController.SwapPowerCount);
		Assert.Equal(2, PlayerPrefs.GetInt("isDoneStatus1"));
		Assert.Equal(2, PlayerPrefs.GetInt("isDoneStatus2"));
		Assert.Equal(1, PlayerPrefs.GetInt("isDoneStatus3"));
		Assert.True(GameController.instance.CheckForInfiniteEnergy());
		Assert.InRange(GameController.instance.GetInfinteEnergyEndTime(), 2 * 3600 - 30, 2 * 3600);
		Assert.Null(GameObject.Find("p_RetentionReward"));
		Do("tap btn-Play", "wait 2");
		Assert.Null(GameObject.Find("btn-MegaBonus"));
		Assert.NotNull(GameObject.Find("EnergyRoot/InfiniteEnergy"));
	}

	// The ads stand-in has no video: the shop asks for one and shows no video button.
	[Fact]
	public void C19_TheShopShowsNoVideoButtonWithoutAVideo()
	{
		OnTheMap();
		FrequencyManager.calls.Clear();
		Do("tap btn-Shop", "wait 1");
		Assert.Contains("IsVideoAvailable False", FrequencyManager.calls);
		Assert.NotNull(GameObject.Find("ShopScreen"));
		Assert.Null(GameObject.Find("btn-watchvideo"));
	}

	// Saved values go to the cloud mirror as they are written: the launch timestamps and the coins spent on lives.
	[Fact]
	public void K8_SavedValuesAreMirroredThroughWebCallBack()
	{
		OnTheMap(() => PlayerPrefs.SetInt("Energy", 0));
		Do("tap EnergyRoot", "wait 1", "tap p_NoLifeLeft/PopupBox/Buttons/btn-reload", "wait 2");
		foreach (string key in new string[] { "FirstLaunchTimeStamp", "retentionLaunchTimeStamp1", "DailySpinTimeStamp", "LaunchDayTimer" })
			Assert.Equal(PlayerPrefs.GetString(key), WebCallBack.instance.storedData[key]);
		Assert.Equal("10", WebCallBack.instance.storedData["SpentCoinStatus"]);
	}

	// K7 at launch: a ledger entry saved without the flag that marks it sent (the first launch sets the flag for an empty
	// ledger, a purchase when it is uploaded) goes to the DynamoDB table.
	[Fact]
	public void K7_ALedgerEntryLeftFromAnEarlierLaunchIsUploadedAtLaunch()
	{
		OnTheMap(() =>
		{
			XDocument ledger = XMLParser.ParseXML("PurchaseDetails.dat", XMLParser.FileLocation.PersistantResource, true);
			ledger.Root.Add(new XElement("PurchasedProduct", new XAttribute("id", 1), new XAttribute("sku", "com.lannolin.balloon.coin03"),
				new XAttribute("price", "$4.99"), new XAttribute("date", "3/14/2026"), new XAttribute("levelNumber", 12), new XAttribute("balance", 540),
				new XAttribute("reason", -1), new XAttribute("fbLogin", false), new XAttribute("currentEpisode", 1), new XAttribute("levelRetry", 2)));
			XMLParser.SaveXML(ledger, "PurchaseDetails.dat", true);
			PlayerPrefs.DeleteKey("PurcahseDataSubmitted");
		});
		Assert.Equal(1, PlayerPrefs.GetInt("PurcahseDataSubmitted"));

		List<Dictionary<string, AttributeValue>> items = null;
		new AmazonDynamoDBClient(null, Amazon.RegionEndpoint.USEast1).QueryAsync(new QueryRequest
		{
			TableName = "purchasedetails_balloon_paradise",
			KeyConditionExpression = "Unique_Id = :id",
			ExpressionAttributeValues = new Dictionary<string, AttributeValue> { { ":id", new AttributeValue { S = PlayerPrefs.GetString("UserUniqueId") } } }
		}, result => items = result.Response.Items);
		Boot.Run(0.1f);
		Dictionary<string, AttributeValue> item = Assert.Single(items, i => i["Purchase_Date"].S == "3/14/2026");
		Assert.Equal("com.lannolin.balloon.coin03", item["Sku"].S);
		Assert.Equal("$4.99", item["Price"].S);
		Assert.Equal("540", item["Balance"].N);
		Assert.Equal("2", item["LevelRetry"].N);
		Assert.Empty(Engine.Exceptions);
	}
}
