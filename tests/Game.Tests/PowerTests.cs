using System;
using System.IO;
using UnityEngine;
using Xunit;

// The power-ups of the level's bottom bar (P1-P10), played through the host: a tap on a power button,
// then a tap on a board cell. The levels are the ones that unlock each power (7 scissors, 13 swap,
// 24 bomb, 406 plus): a 7x7 board of fixed colours with no line (level 7 holds gifts at 3_4 and 5_4); the
// dart's boss level is a file beside this one (Levels/Level-930.xml).
[Collection("Engine")]
public class PowerTests : IDisposable
{
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "power-" + Guid.NewGuid().ToString("N"));
	GamePlay gp;

	// Boots the MainScreen scene and opens level N as the loading indicator does from the map, for a
	// player who has seen the power tutorials of the unlock levels.
	void Play(string levelNo, Action saved = null)
	{
		Boot.Start(dataDir);
		foreach (string help in new string[] { "wrapPowerHelpDone", "swapPowerHelpDone", "scissorPowerHelpDone", "plusPowerHelpDone" })
			PlayerPrefs.SetInt(help, 1);
		if (saved != null)
			saved();
		UnityEngine.Random.InitState(7);
		Constants.LevelNo = levelNo;
		GameController.instance.SpawnUIScreen("GamePlay", false);
		GameController.instance.PushScreen("GamePlay");
		GameController.instance.DespawnUIScreen(GameObject.Find("MainScreen").transform);
		gp = GameObject.Find("GamePlay").GetComponent<GamePlay>();
		Settle();
		SameRefills(gp);
	}

	// Runs frames until the board takes a swipe again.
	void Settle(float maxSeconds = 10f)
	{
		Boot.Run(0.5f);
		for (float t = 0f; t < maxSeconds && !(gp.canBeSwiped() && !GameController.instance.isGamePaused && !GameController.instance.isPowerInUse); t += Engine.FrameTime)
			Engine.Step();
	}


	static string Cell(int row, int col) { return "tap GamePlay/Board/_BlockRoot/" + row + "_" + col; }

	GameObject Candy(int row, int col) { return gp._BlockList[row][col]._Candy; }

	static string Count(string button) { return GameObject.Find("img-PowerBack/" + button + "/count").GetComponent<TextMesh>().text; }

	public void Dispose()
	{
		Boot.Stop();
		File.Delete(Path.Combine(Engine.ResourcesRoot, "Xmls", "Levels", "Level-930.xml"));
		if (Directory.Exists(dataDir))
			Directory.Delete(dataDir, true);
	}

	[Fact]
	public void P1_TheBombPowerMakesATappedCandyAWrappedBombThatBlows()
	{
		Play("24");
		Assert.Equal("3", Count("btn2"));
		int moves = gp.moveCounter;

		Assert.Equal("", Do("tap btn2"));
		Assert.NotNull(GameObject.Find("btn2/backLite"));
		Assert.Equal("", Player.Do(Cell(5, 3)));
		GameObject bomb = Candy(5, 3);
		Assert.Equal("3", bomb.tag);
		Settle();

		Assert.Equal("2", Count("btn2"));
		Assert.Equal(2, GameDataManager.instance.getPowerCount(1));
		Assert.True(gp.levelScore >= 250);
		Assert.Equal(moves, gp.moveCounter);
		Assert.NotSame(bomb, Candy(5, 3));
		Assert.Null(GameObject.Find("btn2/backLite"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void P2_TheSwapPowerExchangesAnyTwoCandies()
	{
		Play("13");
		GameObject a = Candy(0, 0), b = Candy(6, 6);
		Assert.Equal("", Do("tap btn7", Cell(0, 0), Cell(6, 6)));
		Settle();

		Assert.Same(a, Candy(6, 6));
		Assert.Same(b, Candy(0, 0));
		Assert.Equal("2", Count("btn7"));
		Assert.Equal(2, GameDataManager.instance.getPowerCount(2));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void P3_ThePlusPowerMakesAPlusCandy()
	{
		Play("406");
		Assert.False(GameObject.Find("img-PowerBack").transform.FindChild("btn1").gameObject.activeSelf);
		Assert.Equal("", Do("tap btn3", Cell(5, 3)));
		Assert.Equal("27", Candy(5, 3).tag);
		Settle();

		Assert.Equal("2", Count("btn3"));
		Assert.Equal(2, GameDataManager.instance.getPowerCount(6));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void P4_TheScissorsCutAGiftOpenAndItsPowerComesOut()
	{
		Play("7");
		GameObject gift = Candy(3, 4);
		Assert.Equal("12", gift.tag);

		Assert.Equal("", Do("tap btn9", Cell(3, 4)));
		// the level's gifts hold a wrapped bomb
		Assert.Equal("3", gift.tag);
		Assert.NotNull(gift.transform.FindChild("fromGiftTear"));
		Settle();

		Assert.Equal("2", Count("btn9"));
		Assert.True(gp.levelScore >= 3000);
		Assert.Null(GameObject.Find("sciessorPower"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void P6_TappingAnArmedPowerAgainGivesItBack()
	{
		Play("24");
		Do("tap btn2");
		Assert.Equal("2", Count("btn2"));
		Assert.True(GameController.instance.isPowerInUse);

		Do("tap btn2");
		Assert.Equal("3", Count("btn2"));
		Assert.Equal(3, GameDataManager.instance.getPowerCount(1));
		Assert.False(GameController.instance.isPowerInUse);
		Assert.Null(GameObject.Find("btn2/backLite"));

		// a tap on the board then leaves the candy as it was
		Do(Cell(5, 3));
		Assert.Equal("0", Candy(5, 3).tag);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void P7_APowerWithNoneLeftIsBoughtWithCoins()
	{
		// no bombs left and 100 coins
		Play("24", () => { GameController.WrapPowerCount = 0; GameController.Coins = 100; });
		Assert.Equal("add-power", GameObject.Find("img-PowerBack/btn2/countBg").GetComponent<tk2dSprite>().spriteName);

		Do("tap btn2", "wait 1");
		string screen = Player.Show();
		Assert.Contains("txt-powername text \"3 Bomb Power\"", screen);
		Assert.Contains("txt-price text \"30\"", screen);
		Assert.True(GameController.instance.isGamePaused);

		Do("tap btn-buy", "wait 1");
		Assert.Null(GameObject.Find("PowerPurchase"));
		Assert.Equal(70, GameController.Coins);
		Assert.Equal("70", GameDataManager.instance.GetGameDataField("Coin"));
		Assert.Equal(3, GameDataManager.instance.getPowerCount(1));
		Assert.Equal("3", Count("btn2"));
		Assert.Equal(30, PlayerPrefs.GetInt("SpentCoinStatus"));
		Assert.False(GameController.instance.isGamePaused);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void P7_WithTooFewCoinsBuyOpensTheShop()
	{
		Play("24", () => { GameController.WrapPowerCount = 0; GameController.Coins = 10; });
		Do("tap btn2", "wait 1", "tap btn-buy", "wait 1");

		Assert.Null(GameObject.Find("PowerPurchase"));
		Assert.NotNull(GameObject.Find("ShopScreen"));
		Assert.Equal(10, GameController.Coins);
		Assert.Equal(0, GameController.WrapPowerCount);
	}

	static bool Disabled(string button) { return GameObject.Find("img-PowerBack/" + button).transform.FindChild("disableBG").gameObject.activeSelf; }

	[Fact]
	public void P8_AnUnlockLevelEnablesItsPowerButtonForGood()
	{
		Play("7");
		Assert.Equal(1, GameDataManager.instance.getPowerStatus(4));
		Assert.False(Disabled("btn9"));
		Assert.Equal("3", Count("btn9"));
		// the swap comes at level 13: its button is disabled until then
		Assert.Equal(0, GameDataManager.instance.getPowerStatus(2));
		Assert.True(Disabled("btn7"));

		Play("13");
		Assert.False(Disabled("btn7"));
		Assert.False(Disabled("btn9"));
		Assert.True(Disabled("btn2"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H4_APowerWithNothingToWorkOnShowsAHelpAndIsNotSpent()
	{
		// scissors (unlocked at level 7) in a level with no gift
		Play("13", () => GameDataManager.instance.setPowerStatus(4, 1));
		// the OK button grows in after a second
		Do("tap btn9", "wait 1");
		Assert.Contains("HelpText text \"You can't use a power right now.\"", Player.Show());
		Assert.Equal("3", Count("btn9"));
		Assert.False(GameController.instance.isPowerInUse);

		Do("tap btnPurple(Clone)", "wait 1");
		Assert.Null(GameObject.Find("HelpPowerBtn"));
		Assert.Equal(3, GameDataManager.instance.getPowerCount(4));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void P5_TheDartHitsTheBossInABossLevel()
	{
		File.Copy(Path.Combine(Levels(), "Level-930.xml"), Path.Combine(Engine.ResourcesRoot, "Xmls", "Levels", "Level-930.xml"), true);
		// a player past level 362, where the dart comes
		Play("930", () => GameDataManager.instance.setPowerStatus(5, 1));
		Assert.True(gp.bossMode);
		Assert.Equal("3", Count("btn1"));
		Assert.False(GameObject.Find("img-PowerBack").transform.FindChild("btn9").gameObject.activeSelf);

		Do("tap btn1", "wait 3");
		Assert.Equal(96, gp.bossHealthCounter);
		Assert.Equal("2", Count("btn1"));
		Assert.Equal(2, GameDataManager.instance.getPowerCount(5));
		Assert.False(GameController.instance.isPowerInUse);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void P10_CoinsFillTheDragonBarAtOnce()
	{
		Play("24");
		GameController.Coins = 100;
		Do("tap Dragon", "wait 1");
		Assert.NotNull(GameObject.Find("ShopScreen_gameplay"));
		Assert.True(GameController.instance.isGamePaused);

		Do("tap btn-coinbuy", "wait 1");
		Assert.Null(GameObject.Find("ShopScreen_gameplay"));
		Assert.Equal(75, GameController.Coins);
		Assert.Equal(25, PlayerPrefs.GetInt("SpentCoinStatus"));
		Assert.True(gp.onFireBarFull);
		Assert.Equal(0f, PlayerPrefs.GetFloat("dragonBar", 1f));
		Assert.Empty(Engine.Exceptions);
	}
}
