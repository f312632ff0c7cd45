using System;
using System.IO;
using UnityEngine;
using Xunit;

// H1, part A: the tutorials of the colour bomb (4), the surprise gift (6), the instant on-fire (10) and the powers
// (13, 24, 406), the moves counter and the moves balloon (80, 81) and the sugar crush of level 2, each run to its end.
public partial class TutorialTests
{
	[Fact]
	public void H1_LevelTenTeachesTheInstantOnFireForFree()
	{
		GamePlay gp = Play("10");
		int coins = GameController.Coins;
		Assert.True(Shows("You have a new power!"));
		Assert.NotNull(GameObject.Find("HelpPowerOnFire/Hand(Clone)"));
		Do("tap Dragon", "wait 2");
		// the shop opens with the help's free refill in place of the coin button
		Assert.NotNull(GameObject.Find("ShopScreen_gameplay/PopupBox/btn-coinbuy_Help"));
		Assert.Null(GameObject.Find("ShopScreen_gameplay/PopupBox/btn-coinbuy"));
		Do("tap btn-coinbuy_Help", "wait 4");
		Assert.Null(GameObject.Find("ShopScreen_gameplay"));
		Assert.True(Shows("On fire, every match scores more."));

		Do("tap Dragon", "wait 1");
		Assert.True(gp.onFireOn);
		Assert.Equal("Tap the power to go on fire right away.", Text("HelpPowerOnFire/HelpBox2Time(Clone)/HelpText"));
		Do("wait 1", "tap btnPurpleTime(Clone)", "wait 2");
		Ended<HelpPowerOnFire>(gp);
		Assert.Equal(0, gp.helpPowerOnFireStage);
		Assert.Equal(coins, GameController.Coins);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelFourTeachesTheRainbowBalloonFromFiveInARow()
	{
		GamePlay gp = Play("4");
		Assert.Equal("Match 5 balloons in a row to make a rainbow balloon.", Text("HelpMatch5/HelpBox1(Clone)/HelpText"));
		Do("swipe 3 3 down");
		Assert.True(Shows("Swap the rainbow balloon with any balloon to pop all balloons of that colour."));
		Assert.Equal("4", gp._BlockList[4][3]._Candy.tag);
		// the tutorial takes the tap on the rainbow balloon on the second touch
		Do("tap " + Cell(4, 3), "wait 1", "tap " + Cell(4, 3), "wait 1");
		Assert.Equal("Great! Use rainbow balloons to clear many balloons at once.", Text("HelpMatch5/HelpBox1(Clone)/HelpText"));
		Do("swipe 4 3 right", "wait 4");
		Ended<HelpMatch5>(gp);
		Assert.Equal(0, gp.helpMatch5Stage);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelThirteenShowsTheStickDemoThenTeachesTheSwapPower()
	{
		GamePlay gp = Play("13");
		Assert.True(Shows("Clear the sticky balloons by popping their neighbours."));
		// the OK button grows in after the demo has started
		Do("wait 3", "tap btnPurple(Clone)", "wait 2");
		Assert.Null(gp.GetComponent<HelpVideo5>());
		Assert.Equal("You have unlocked the swap power!", Text("HelpPowerSwap/HelpBox(Clone)/HelpText"));
		Do("tap btn7", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("swapPowerHelpDone"));
		Assert.Equal("Now tap the first balloon you want to swap.", Text("HelpPowerSwap/HelpBox(Clone)/HelpText"));

		GameObject first = gp._BlockList[2][2]._Candy, second = gp._BlockList[6][6]._Candy;
		Do("tap " + Cell(2, 2), "wait 1");
		Assert.Equal("Now tap the balloon to swap it with.", Text("HelpPowerSwap/HelpBox(Clone)/HelpText"));
		Do("tap " + Cell(6, 6));
		Assert.True(Shows("Swap any two neighbouring balloons, even without a match."));
		Assert.Same(first, gp._BlockList[6][6]._Candy);
		Assert.Same(second, gp._BlockList[2][2]._Candy);
		Do("wait 1", "tap btnPurple(Clone)", "wait 2");
		Ended<HelpPowerSwap>(gp);
		Assert.Empty(Engine.Exceptions);
	}

	// Levels 24 and 406 give the bomb and the plus power: the tutorial arms the power and waits for its cell.
	[Fact]
	public void H1_LevelsTwentyFourAndFourHundredSixTeachTheBombAndThePlusPower()
	{
		GamePlay gp = Play("24");
		Assert.Equal("You have unlocked the bomb power!", Text("HelpPowerWrap/HelpBox1(Clone)/HelpText"));
		Do("tap btn2", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("wrapPowerHelpDone"));
		Assert.Equal("Tap a balloon to blow up everything around it.", Text("HelpPowerWrap/HelpBox2(Clone)/HelpText"));
		Do("tap " + Cell(5, 4));
		Assert.Equal(2, gp.helpPowerWrapStage);
		Do("tap " + Cell(6, 4));
		Assert.Equal("3", gp._BlockList[6][4]._Candy.tag);
		Do("wait 1");
		Ended<HelpPowerWrap>(gp);
		Boot.Stop();

		gp = Play("406");
		Assert.Equal("You have a new power!", Text("HelpPowerPlus/HelpBox1(Clone)/HelpText"));
		Do("tap btn3", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("plusPowerHelpDone"));
		Assert.Equal("Tap the plus power to get extra moves.", Text("HelpPowerPlus/HelpBox2(Clone)/HelpText"));
		Do("tap " + Cell(4, 4));
		Assert.Equal("27", gp._BlockList[4][4]._Candy.tag);
		Do("wait 1");
		Ended<HelpPowerPlus>(gp);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelSixTeachesTheSurpriseGiftThatOpensAfterTwoMatches()
	{
		GamePlay gp = Play("6");
		Assert.Equal("Pop balloons next to the surprise box to open it.", Text("HelpSurprisePower/HelpBox2(Clone)/HelpText"));
		GameObject gift = gp._BlockList[4][0]._Candy;
		Assert.Equal("12", gift.tag);
		Do("swipe 3 1 down");
		Assert.Equal("Pop balloons next to the surprise box to open it.", Text("HelpSurprisePower/HelpBox1(Clone)/HelpText"));
		Assert.Equal("1", gift.transform.FindChild("main").GetComponent<TextMesh>().text);

		Do("swipe 4 0 down");
		Assert.True(Shows("Open the gift to get a surprise power."));
		// the gift fell to the bottom and opened into the level's power, a bomb balloon
		Assert.Same(gift, gp._BlockList[7][0]._Candy);
		Assert.NotNull(gift.transform.FindChild("fromGiftTear"));
		Assert.Equal("3", gift.tag);
		// the OK button grows in after a second
		Do("wait 3", "tap btnPurple(Clone)", "wait 2");
		Ended<HelpSurprisePower>(gp);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelsEightyAndEightyOneShowTheMovesCounterAndTheMovesBalloon()
	{
		GamePlay gp = Play("80");
		Assert.Equal("This is the number of moves you have left.", Text("HelpMove/HelpBox(Clone)/HelpText"));
		Assert.NotNull(GameObject.Find("HelpMove/Hand(Clone)"));
		Do("tap btnPurple(Clone)", "wait 1");
		Ended<HelpMove>(gp);
		Boot.Stop();

		gp = Play("81");
		Assert.StartsWith("Match          with same", Text("HelpMoveAdd/HelpBox1(Clone)/HelpText"));
		// the OK button grows in after a second
		Do("wait 2", "tap btnPurple(Clone)", "wait 1");
		Ended<HelpMoveAdd>(gp);
		Assert.Empty(Engine.Exceptions);
	}

	// Level 2 won in English shows the sugar-crush box before the level-complete bonus (here on a board won
	// in one move, with the in-level help off so that the L/T tutorial stays away).
	[Fact]
	public void H1_WinningLevelTwoShowsTheSugarCrushBoxThenTheLevelComplete()
	{
		string level2 = Path.Combine(Engine.ResourcesRoot, "Xmls", "Levels", "Level-2.xml");
		string saved = File.ReadAllText(level2);
		try
		{
			File.Copy(Path.Combine(Levels(), "Level-980.xml"), level2, true);
			Constants.showHelp = false;
			GamePlay gp = Play("2");
			Do("swipe 2 2 down");
			Assert.True(Shows("Sweet! You made a special match."));
			Assert.False(gp.sugerCrushHelpDone);
			Assert.Null(GameObject.Find("LevelComplete"));
			Do("wait 2", "tap btnPurple(Clone)", "wait 1");
			Assert.Null(GameObject.Find("HelpSugerCrush"));
			Assert.True(gp.sugerCrushHelpDone);
			// the last move's powers go off, and their cascades on a random refill can run for half a minute
			Assert.NotNull(RunUntil("LevelComplete", 60f));
			Assert.Empty(Engine.Exceptions);
		}
		finally
		{
			Constants.showHelp = true;
			File.WriteAllText(level2, saved);
		}
	}
}
