using System;
using System.IO;
using UnityEngine;
using Xunit;

// The help jobs (H1-H5) played through the host: the guided tutorial of each mechanic in the level that
// brings it (the level files hold the cells each tutorial points at), the help gallery of the map's
// slider, the loading tip, the lives instruction. (H4, a power with no target, is PowerTests.H4.)
[Collection("Engine")]
public partial class TutorialTests : IDisposable
{
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "tutorial-" + Guid.NewGuid().ToString("N"));

	// Runs frames (up to 15 simulated seconds) until the condition holds: the cascades after a move
	// refill the board at random, so a box may come a little later.
	static bool Until(Func<bool> done)
	{
		for (float t = 0f; t < 15f && !done(); t += 0.1f)
			Boot.Run(0.1f);
		return done();
	}

	static bool Shows(string text)
	{
		return Until(() => Player.Show().Contains("text \"" + text + "\""));
	}

	// Taps the tutorial's OK button once it is there and has grown in (it comes a moment after its box, some from nothing).
	static void TapOk()
	{
		Assert.True(Until(() =>
		{
			GameObject ok = GameObject.Find("btnPurple(Clone)");
			return ok != null && ok.GetComponent<iTween>() == null && ok.transform.localScale.x > 0f;
		}), "no OK button");
		Do("tap btnPurple(Clone)");
	}

	static string Text(string path)
	{
		Until(() => GameObject.Find(path) != null);
		GameObject go = GameObject.Find(path);
		Assert.True(go != null, "nothing at " + path);
		return go.GetComponent<TextMesh>().text;
	}

	// The tutorial has ended: its boxes are gone and the board no longer holds it.
	static void Ended<T>(GamePlay gp) where T : Component
	{
		Assert.Null(GameObject.Find(typeof(T).Name));
		Assert.Null(gp.GetComponent<T>());
	}

	public void Dispose()
	{
		Boot.Stop();
		if (Directory.Exists(dataDir))
			Directory.Delete(dataDir, true);
	}

	[Fact]
	public void H1_LevelOneTeachesMatchThreeThenTheStripedBalloonAndEnds()
	{
		Boot.Start(dataDir);
		UnityEngine.Random.InitState(7);
		Do("tap btn-Play", "wait 4");
		SameRefills(GameObject.Find("GamePlay").GetComponent<GamePlay>());
		Assert.Equal("1", Constants.LevelNo);
		Assert.Equal("Swap two neighbouring balloons to make a line of 3 of the same colour.", Text("HelpMatch3/HelpBox1(Clone)/HelpText"));
		Assert.NotNull(GameObject.Find("HelpMatch3/Hand(Clone)"));

		Do("swipe 1 3 down", "wait 4");
		Assert.Null(GameObject.Find("HelpMatch3"));
		Assert.Equal("Match 4 balloons in a row to make a striped balloon.", Text("HelpMatch4/HelpBox1(Clone)/HelpText"));

		Do("swipe 3 1 right", "wait 4");
		Assert.Equal("Match the striped balloon to clear a whole row or column.", Text("HelpMatch4/HelpBox2(Clone)/HelpText"));

		Do("tap GamePlay/Board/_BlockRoot/5_2", "wait 5");
		Assert.Equal("Try to make striped balloons to clear the board faster.", Text("HelpMatch4/HelpBox(Clone)/HelpText"));
		TapOk();
		Do("wait 2");
		Assert.Null(GameObject.Find("HelpMatch4"));
		Assert.Null(GameObject.Find("GamePlay").GetComponent<HelpMatch4>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H2_TheSliderOpensTheHelpGalleryAndBackClosesIt()
	{
		Boot.Start(dataDir);
		GameController.LastUnlockedLevel = 2;
		PlayerPrefs.SetInt("GameLaunchedFirstTime", 1);
		Do("tap btn-Play", "wait 2", "tap btn-slider", "wait 1", "tap btn-Help", "wait 4");
		Assert.NotNull(GameObject.Find("Cameras").GetComponent<HelpAll>());
		Assert.Equal("Watch how it works.", Text("HelpAll/HelpBox4(Clone)/HelpText"));
		Assert.Null(GameObject.Find("HelpAll/btnHelpPrevious(Clone)"));

		// Next moves on to the second demo and brings Previous, which goes back to the first
		Do("tap HelpAll/btnHelpNext(Clone)", "wait 1");
		Assert.Equal("Match 4 balloons in a row.", Text("HelpAll/HelpBox4(Clone)/HelpText"));
		Do("tap HelpAll/btnHelpPrevious(Clone)", "wait 1");
		Assert.Equal("Watch how it works.", Text("HelpAll/HelpBox4(Clone)/HelpText"));
		Assert.Null(GameObject.Find("HelpAll/btnHelpPrevious(Clone)"));

		Do("key Escape", "wait 1");
		Assert.Null(GameObject.Find("HelpAll"));
		Assert.Null(GameObject.Find("Cameras").GetComponent<HelpAll>());
		Assert.Empty(Engine.Exceptions);
	}

	// Opens level N as the loading indicator does from the map, for a player who has reached it.
	GamePlay Play(string levelNo)
	{
		Boot.Start(dataDir);
		UnityEngine.Random.InitState(7);
		Constants.LevelNo = levelNo;
		GameController.instance.SpawnUIScreen("GamePlay", false);
		GameController.instance.PushScreen("GamePlay");
		GameController.instance.DespawnUIScreen(GameObject.Find("MainScreen").transform);
		Do("wait 3");
		GamePlay gp = GameObject.Find("GamePlay").GetComponent<GamePlay>();
		SameRefills(gp);
		return gp;
	}

	static string Cell(int row, int col) { return "GamePlay/Board/_BlockRoot/" + row + "_" + col; }

	[Fact]
	public void H1_LevelTwoTeachesTheLShapeBombAndEnds()
	{
		GamePlay gp = Play("2");
		Assert.Equal("Match balloons in an L or T shape to make a bomb balloon.", Text("HelpMatchLT/HelpBox1(Clone)/HelpText"));
		Assert.NotNull(GameObject.Find("HelpMatchLT/Hand(Clone)"));

		Do("swipe 0 8 down", "wait 4");
		Assert.Equal("3", gp._BlockList[3][8]._Candy.tag);
		Assert.Equal("The bomb pops all balloons around it.", Text("HelpMatchLT/HelpBox2(Clone)/HelpText"));

		Do("tap " + Cell(3, 8), "wait 5");
		Assert.Equal("Bombs are great for clearing tight spots.", Text("HelpMatchLT/HelpBox(Clone)/HelpText"));
		TapOk();
		Do("wait 2");
		Ended<HelpMatchLT>(gp);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelThreeShowsTheJellyAndOkEndsIt()
	{
		GamePlay gp = Play("3");
		Assert.Equal("Pop balloons on the jelly to clear it.", Text("HelpJelly/HelpBox2(Clone)/HelpText"));
		Do("tap btnPurple(Clone)", "wait 1");
		Ended<HelpJelly>(gp);
		Assert.NotNull(gp._BlockList[2][2]._Block.GetComponent<BoxCollider2D>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelSevenTeachesTheScissorsOnceOnItsGift()
	{
		GamePlay gp = Play("7");
		Assert.Equal("Use this power to open a gift.", Text("HelpPowerOpenGift/HelpBox1(Clone)/HelpText"));
		Do("tap btn9", "wait 1");
		Assert.Equal("Tap a gift to open it.", Text("HelpPowerOpenGift/HelpBox2(Clone)/HelpText"));
		Assert.Equal(1, PlayerPrefs.GetInt("scissorPowerHelpDone"));

		GameObject gift = gp._BlockList[5][4]._Candy;
		Do("tap " + Cell(5, 4), "wait 3");
		Ended<HelpPowerOpenGift>(gp);
		Assert.NotNull(gift.transform.FindChild("fromGiftTear"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelThirtyThreeTeachesKeysAndLocks()
	{
		GamePlay gp = Play("33");
		Assert.Equal("Locked balloons can't move until you open them with a key.", Text("HelpKeyLock/HelpBox3(Clone)/HelpText"));
		Do("swipe 1 1 down", "wait 6");
		Assert.Equal("Match the key to open the lock of the same colour.", Text("HelpKeyLock/HelpBox1(Clone)/HelpText"));
		Do("swipe 7 5 down", "wait 4");
		Ended<HelpKeyLock>(gp);
		Assert.Empty(Engine.Exceptions);
	}

	// The map, for a player who has reached level N and whose saved state the action sets.
	void OnTheMap(int level, Action set)
	{
		Boot.Start(dataDir);
		PlayerPrefs.SetInt("GameLaunchedFirstTime", 1);
		Boot.Stop();
		set();
		PlayerPrefs.Save();
		Boot.Start(dataDir);
		for (int n = 2; n <= level; n++)
			GameDataManager.instance.CreateNode(n, 1);
		GameController.LastUnlockedLevel = level;
		Do("tap btn-Play", "wait 2");
	}

	[Fact]
	public void H3_WithTheOnFireBarFullAnOnFireLevelShowsTheOnFireTip()
	{
		OnTheMap(9, () => PlayerPrefs.SetFloat("dragonBar", 0f));
		Do("tap Episode-Container-1/EpisodeContainer/level-9", "wait 1.5");
		Assert.Contains("HelpTip_12 sprite HelpTip_12", Player.Show());
		Assert.Null(GameObject.Find("HelpTip_1"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelThreeSixtyTwoTeachesTheClownBoss()
	{
		GamePlay gp = Play("362");
		Assert.True(Shows("The clown is here! Pop balloons to hit him."));
		Do("swipe 0 5 down", "wait 4");
		Assert.True(Shows("Every hit lowers the clown's health."));
		Do("swipe 2 6 up", "wait 4");
		Assert.True(Shows("Watch out, the clown attacks every few moves."));
		Do("swipe 5 1 left", "wait 5");
		Assert.True(Shows("Beat the clown before you run out of moves."));
		Do("tap btnPurple(Clone)", "wait 2");
		Ended<HelpBoss>(gp);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H5_TheLivesButtonShowsTheLivesInstructionAndContinueClosesIt()
	{
		OnTheMap(1, () =>
		{
			PlayerPrefs.SetInt("Energy", 3);
			PlayerPrefs.SetString("LocalTime", DateTime.Now.ToBinary().ToString());
		});
		Do("tap EnergyRoot", "wait 1");
		Assert.Equal("Each level you start takes a life. A new life comes every 30 minutes.", Text("p_WantMoreEnergy/PopupBox/txt-main-msg"));
		Do("tap p_WantMoreEnergy/PopupBox/text_Continue", "wait 1");
		Assert.Null(GameObject.Find("p_WantMoreEnergy"));
		Assert.Equal(2, PlayerPrefs.GetInt("Energy_Instuction"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelFifteenShowsTheWalnutThenTheColourBombWithABombBalloon()
	{
		GamePlay gp = Play("15");
		Assert.True(Shows("Pop balloons next to the walnut to crack it."));
		// the OK button grows in after the demo has started
		TapOk();
		Do("wait 1");
		Assert.Null(GameObject.Find("HelpWallNut"));
		Assert.Equal("Swap the rainbow balloon with any balloon to pop all balloons of that colour.", Text("HelpMatchStripeWrap/HelpBox(Clone)/HelpText"));
		Assert.Equal("4", gp._BlockList[1][3]._Candy.tag);

		Do("tap " + Cell(1, 3), "wait 1");
		Assert.Equal(1, gp.helpMatchStripeWrap);
		Assert.True(Shows("Swap a striped balloon with a bomb balloon."));
		// the colour bomb fires every balloon of the bomb's colour as a bomb: a long cascade
		Do("swipe 1 4 left", "wait 12");
		Assert.Equal("They make a giant blast that clears three rows and columns.", Text("HelpMatchStripeWrap/HelpBox(Clone)/HelpText"));
		TapOk();
		Do("wait 2");
		Ended<HelpMatchStripeWrap>(gp);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelThirtySevenShowsTheStoneAndOkEndsIt()
	{
		GamePlay gp = Play("37");
		Assert.Equal("Pop the balloons next to the stone to break it.", Text("HelpVideo3/HelpBox2(Clone)/HelpText"));
		Do("wait 3", "tap btnPurple(Clone)", "wait 1");
		Ended<HelpVideo3>(gp);
		Assert.False(GameController.instance.isHelpOnScreen);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelNineTeachesThePartyBarAndGoingOnFire()
	{
		GamePlay gp = Play("9");
		Assert.True(Shows("Pop balloons to fill the party bar."));
		Do("swipe 3 1 down", "wait 4");
		Assert.True(Shows("The bar is full! Tap it to start the party."));
		// the striped balloon fires down its column; the box comes 3 seconds after the board settles
		Do("tap " + Cell(1, 6), "wait 8");
		Assert.True(Shows("The party pops balloons all over the board."));

		Do("tap Dragon", "wait 6");
		Assert.True(gp.onFireOn);
		Assert.True(Shows("Fill the bar again for another party."));
		// the second box comes once the cascade of the first move has settled
		Do("swipe 2 3 right");
		Assert.True(Until(() => gp.helpDragonStage == 5 && GameObject.Find("HelpDragon/HelpBox1Time(Clone)") != null));
		Do("swipe 5 3 right", "wait 4");
		Assert.Equal(6, gp.helpDragonStage);
		Assert.Null(GameObject.Find("HelpDragon/HelpBox1(Clone)"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelNinetyOneTeachesTheGoodBeetle()
	{
		GamePlay gp = Play("91");
		Assert.Equal("Good beetles bring you gifts.", Text("HelpBug/HelpBox1(Clone)/HelpText"));
		Do("swipe 4 5 down", "wait 4", "swipe 6 2 right", "wait 5");
		// the beetle's move after two moves brings the last box
		Assert.True(Shows("Match balloons next to the good beetle to wake it."));
		Do("tap btnPurple(Clone)", "wait 3");
		Assert.Null(GameObject.Find("HelpBug"));
		Assert.Equal(5, gp.helpBugStage);

		// the next move brings the beetle's video; its OK comes after the demo
		Do("swipe 2 1 left", "wait 6");
		Assert.Equal("Match balloons next to the good beetle to collect its gift.", Text("HelpVideoPosBug/HelpBox5(Clone)/HelpText"));
		Do("wait 8", "tap btnPurple(Clone)", "wait 2");
		Ended<HelpVideoPosBug>(gp);
		Assert.Empty(Engine.Exceptions);
	}
}
