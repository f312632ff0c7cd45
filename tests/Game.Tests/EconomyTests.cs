using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Coins, the shop and billing, lives and the rewards (jobs C and K7), played through the host on the map.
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

	static string Do(params string[] commands)
	{
		string output = "";
		foreach (string command in commands)
			output += Player.Do(command);
		return output;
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

	// Lives: one is spent per level; the next comes 30 minutes after the saved time, counted down on simulated time.
	[Fact]
	public void C7_ALifeComesBackWhenTheCountdownEnds()
	{
		OnTheMap(() =>
		{
			PlayerPrefs.SetInt("Energy", 3);
			PlayerPrefs.SetString("LocalTime", DateTime.Now.AddSeconds(-(30 * 60 - 20)).ToBinary().ToString());
		});
		Assert.Equal("3", Text("EnergyRoot/txt-count"));
		Assert.StartsWith("00:1", Text("EnergyRoot/normalEnergy/txt-timer"));
		Do("wait 25");
		Assert.Equal(4, s_Energy.Energy);
		Assert.Equal("4", Text("EnergyRoot/txt-count"));
		Assert.StartsWith("29:", Text("EnergyRoot/normalEnergy/txt-timer"));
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
}
