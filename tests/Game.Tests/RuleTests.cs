using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The board's rule families (G2, G5-G21), each in a small level of its own (Levels/Level-910 up), played
// through the game's own touch handlers. The boards build on MatchTests' one: a 7x7 board of fixed colours 1-5
// with no line and three candies of colour 6 planted so that "swipe 2 2 down" makes a line in row 3, columns 0-2.
[Collection("Engine")]
public partial class RuleTests : IDisposable
{
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N"));
	GamePlay gp;
	GameProcess process;

	// Boots the MainScreen scene and opens level N as the map's play path does: the map under it, a life spent.
	void Play(string levelNo, int retries = 0, bool settle = true, float dragonBar = 1f)
	{
		string levels = Path.Combine(Engine.ResourcesRoot, "Xmls", "Levels");
		foreach (string file in Directory.GetFiles(Levels()))
			File.Copy(file, Path.Combine(levels, Path.GetFileName(file)), true);
		Boot.Start(dataDir);
		if (retries > 0)
			GameDataManager.instance.CreateNode(int.Parse(levelNo), 1).SetAttributeValue("retry", retries);
		PlayerPrefs.SetFloat("dragonBar", dragonBar);
		UnityEngine.Random.InitState(7);
		Constants.LevelNo = levelNo;
		GameController.instance.DeductEnergy();
		GameController.instance.PushScreen("EpisodeScreen");
		GameController.instance.SpawnUIScreen("GamePlay", false);
		GameController.instance.PushScreen("GamePlay");
		GameController.instance.DespawnUIScreen(GameObject.Find("MainScreen").transform);
		gp = GameObject.Find("GamePlay").GetComponent<GamePlay>();
		process = gp.GetComponent<GameProcess>();
		if (settle)
			Settle();
		SameRefills(gp);
	}

	// Runs frames until the board takes a swipe again.
	void Settle(float maxSeconds = 10f)
	{
		Boot.Run(0.5f);
		for (float t = 0f; t < maxSeconds && !(gp.canBeSwiped() && !GameController.instance.isGamePaused); t += Engine.FrameTime)
			Engine.Step();
	}

	void Move(string swipe)
	{
		string said = Player.Do("swipe " + swipe);
		Assert.True(said == "", said + string.Join("\n", Engine.Exceptions));
		Settle();
		NoExceptions();
	}

	// Runs until the level has its result (complete or failed).
	void UntilResult(float maxSeconds = 40f)
	{
		for (float t = 0f; t < maxSeconds && !process.levelResultCalled; t += Engine.FrameTime)
			Engine.Step();
		Assert.True(process.levelResultCalled);
	}

	BlockManager Cell(int row, int col) { return gp._BlockList[row][col]; }

	GameObject[,] Board()
	{
		GameObject[,] candies = new GameObject[7, 7];
		for (int r = 0; r < 7; r++)
			for (int c = 0; c < 7; c++)
				candies[r, c] = Cell(r, c)._Candy;
		return candies;
	}

	// Row 3 was cleared: in every column but the skipped one the candy above it fell in.
	void AssertRowCleared(GameObject[,] before, int skipColumn = -1)
	{
		for (int c = 0; c < 7; c++)
			if (c != skipColumn)
				Assert.Same(before[2, c], Cell(3, c)._Candy);
	}

	string Text(string name) { return GameObject.Find(name).GetComponent<EasyFontTextMesh>().text; }

	void AssertBoardFull()
	{
		foreach (var row in gp._BlockList)
			foreach (BlockManager b in row)
				Assert.True(b._Candy != null && b._Candy.activeInHierarchy);
	}

	public void Dispose()
	{
		Boot.Stop();
		foreach (string file in Directory.GetFiles(Levels()))
			File.Delete(Path.Combine(Engine.ResourcesRoot, "Xmls", "Levels", Path.GetFileName(file)));
		if (Directory.Exists(dataDir))
			Directory.Delete(dataDir, true);
	}

	void NoExceptions()
	{
		Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions.Select(e => e.ToString())));
	}

	[Fact]
	public void G2_ATimedLevelCountsDownAndFailsWhenTheTimeIsUp()
	{
		Play("910");
		Assert.Equal(4, gp.timeCounter);
		Boot.Run(2.05f);
		Assert.Equal("2", Text("txt-moves"));
		UntilResult();
		Assert.True(gp.gameOver);
		Assert.Equal(0, gp.timeCounter);
		NoExceptions();
	}

	[Fact]
	public void G10_AMatchTakesOneJellyLayerOffEachOfItsCells()
	{
		Play("911");
		Assert.Equal(4, gp.jellyCounter);
		Move("2 2 down");
		// two single jellies went, the double one lost one layer
		Assert.Equal(1, gp.jellyCounter);
		Assert.Equal(46, Cell(3, 0)._BlockType);
		Assert.Equal(43, Cell(3, 2)._BlockType);
		Assert.Equal("1", Text("txt-Count"));
		NoExceptions();
	}

	[Fact]
	public void G10_AMatchCracksTheStoneOnItsCells()
	{
		Play("912");
		Assert.Equal(2, gp.stoneCounter);
		Move("2 2 down");
		Assert.Equal(0, gp.stoneCounter);
		UntilResult();
		Assert.True(gp.sugerCrushComplete);
		NoExceptions();
	}

	[Fact]
	public void G9_AnOrderCountsTheCandiesOfItsColour()
	{
		Play("913");
		Move("2 2 down");
		UntilResult();
		Assert.True(gp.sugerCrushComplete);
		NoExceptions();
	}

	[Fact]
	public void G12_InfectionSpreadsToANeighbourAfterAMove()
	{
		Play("914");
		Assert.Single(gp.InfectedBlocks);
		Move("2 2 down");
		Assert.Equal(2, gp.InfectedBlocks.Count);
		BlockManager spread = gp.InfectedBlocks.First(b => b != Cell(6, 6));
		Assert.Equal(20, spread._BlockType);
		Assert.Contains(spread, Cell(6, 6)._AdjacentBlocks);
		NoExceptions();
	}

	[Fact]
	public void G19_PauseStopsTheBoardUntilResume()
	{
		Play("901");
		Assert.Equal("", Player.Do("tap btn-Pause"));
		Assert.NotNull(GameObject.Find("p_Pause"));
		Assert.True(GameController.instance.isGamePaused);
		Boot.Run(1f);
		Assert.Equal(0f, Time.timeScale);

		Assert.Equal("", Player.Do("tap btn-resume"));
		Boot.Run(1f);
		Assert.Null(GameObject.Find("p_Pause"));
		Assert.False(GameController.instance.isGamePaused);
		Assert.Equal(1f, Time.timeScale);
		Move("2 2 down");
		Assert.True(gp.levelScore > 0);
		NoExceptions();
	}

	[Fact]
	public void G20_LeavingALevelAsksFirstAndGoesBackToTheMap()
	{
		Play("901");
		int lives = s_Energy.Energy;
		Player.Do("tap btn-Pause");
		Boot.Run(0.5f);
		Assert.Equal("", Player.Do("tap btn-menu"));
		Assert.NotNull(GameObject.Find("p_QuitConfirm"));
		Assert.Null(GameObject.Find("p_Pause"));
		Boot.Run(1f);

		Assert.Equal("", Player.Do("tap btn-no"));
		Assert.Null(GameObject.Find("p_QuitConfirm"));
		Assert.NotNull(GameObject.Find("GamePlay"));
		Boot.Run(1f);

		Player.Do("tap btn-Pause");
		Boot.Run(0.5f);
		Player.Do("tap btn-menu");
		Boot.Run(1f);
		Assert.Equal("", Player.Do("tap btn-yes"));
		Boot.Run(2f);
		Assert.Null(GameObject.Find("GamePlay"));
		Assert.NotNull(GameObject.Find("EpisodeScreen"));
		Assert.Equal(lives, s_Energy.Energy);
		NoExceptions();
	}

	[Fact]
	public void G20_ReplayAsksFirstThenStartsTheLevelAgain()
	{
		Play("901");
		GamePlay first = gp;
		int lives = s_Energy.Energy;
		Player.Do("tap btn-Pause");
		Boot.Run(0.5f);
		Assert.Equal("", Player.Do("tap btn-replay"));
		Assert.True(GameObject.Find("p_QuitConfirm").GetComponent<s_quitConfirm>().IsRetryCalled);
		Boot.Run(1f);
		Assert.Equal("", Player.Do("tap btn-yes"));
		// back at the level's start popup, whose Play starts it again
		Boot.Run(2f);
		Assert.Null(GameObject.Find("GamePlay"));
		Assert.Equal("", Player.Do("tap btn-Play"));
		Boot.Run(3f);
		gp = GameObject.Find("GamePlay").GetComponent<GamePlay>();
		Assert.NotSame(first, gp);
		Settle();
		// the 3 extra moves of a new player went with the first play
		Assert.Equal(20, gp.moveCounter);
		Assert.Equal(lives - 1, s_Energy.Energy);
		NoExceptions();
	}

	[Fact]
	public void G8_AnIdleBoardHintsItsMoveAndABoardWithNoMoveIsShuffled()
	{
		Play("901");
		Boot.Run(4f);
		// the one move: (2,2) down lines up with (3,0) and (3,1)
		Assert.Equal("CandyHightLight", Cell(3, 0)._Candy.GetComponent<Animation>().Playing);
		Assert.Equal("CandyHightLight", Cell(3, 1)._Candy.GetComponent<Animation>().Playing);

		Boot.Stop();

		// a board of fixed colours with no move: the game says so and shuffles it
		Play("928", 0, false);
		Assert.NotNull(RunUntil("noPossibleMove_en(Clone)", 6f));
		Assert.False(gp.canBeSwiped());
		// the shuffle itself is random: lines it makes cascade (and a board left with no move is shuffled again) before the
		// board takes a swipe, so wait (up to 20 simulated seconds) for the board to be back
		for (float t = 0f; t < 20f && !(GameObject.Find("noPossibleMove_en(Clone)") == null && gp.canBeSwiped()); t += Engine.FrameTime)
			Engine.Step();
		Assert.Null(GameObject.Find("noPossibleMove_en(Clone)"));
		Assert.True(gp.canBeSwiped());
		Assert.False(gp.gameOver);
		NoExceptions();
	}

	[Fact]
	public void G21_ManyRetriesOpenTheEasierAlternateLevel()
	{
		// level 915 is in episode 61: its 21st retry without a score opens Level-915_1
		Play("915", 21);
		Assert.Equal(33, gp.moveCounter);
		NoExceptions();
	}

	// A line of five makes a colour bomb (tag 4), an L a wrapped candy (3), a T of four a plus candy (27), in
	// the colour matched; it is made at the cell swiped into and falls with its column. The top row has no cells in
	// columns 2 and 5, so the refills can't line up into another special.
	[Fact]
	public void G5_LongerShapesMakeSpecialCandies()
	{
		foreach (string[] made in new[] { new[] { "920", "4" }, new[] { "921", "3" }, new[] { "922", "27" } })
		{
			Play(made[0]);
			Move("2 2 down");
			GameObject special = Assert.Single(gp._BlockList.SelectMany(r => r).Select(b => b._Candy), c => c != null && c.tag != "0");
			Assert.Equal(made[1], special.tag);
			Assert.StartsWith("Candy_6", special.name);
			Boot.Stop();
		}
	}

	[Fact]
	public void G6_AStripedCandyInALineClearsItsRow()
	{
		Play("923");
		// tag 2: a striped candy that clears its row. The top row has no cells in columns 2 and 5, so the refills
		// can't line up and set off more than the stripe does.
		Assert.Equal("2", Cell(3, 0)._Candy.tag);
		GameObject[,] before = Board();
		Move("2 2 down");
		// column 2: the candy swapped up falls back into (3,2)
		AssertRowCleared(before, 2);
		Assert.Same(before[3, 2], Cell(3, 2)._Candy);
	}

	[Fact]
	public void G6_AColourBombSwappedWithACandyClearsItsColour()
	{
		Play("924");
		Assert.Equal(10, gp._BlockList.SelectMany(r => r).Count(b => b._Candy.tag == "0" && b._Candy.name.StartsWith("Candy_4")));
		Assert.Equal("", Player.Do("swipe 2 2 down"));
		Boot.Run(1f);
		// before the refills land: 100 a candy for the ten yellow ones and the bomb, each once, and 25 as each pops
		Assert.Equal(1375, gp.levelScore);
		Settle();
		NoExceptions();
		Assert.Empty(gp._BlockList.SelectMany(r => r).Where(b => b._Candy.tag == "4"));
		Assert.Equal(22, gp.moveCounter);
	}

	[Fact]
	public void G6_TwoStripedCandiesSwappedClearARowAndAColumn()
	{
		Play("925");
		GameObject[,] before = Board();
		Move("2 2 down");
		// row 3 and column 2 went: the other columns fell by one (the top row has no cells in columns 2 and 5,
		// so the refills can't line up into another special)
		AssertRowCleared(before, 2);
		Assert.Empty(gp._BlockList.SelectMany(r => r).Where(b => b._Candy != null && b._Candy.tag != "0"));
	}

	[Fact]
	public void G7_TappingAStripedCandyFiresItForAMove()
	{
		Play("923");
		GameObject[,] before = Board();
		Assert.Equal("", Player.Do("tap GamePlay/Board/_BlockRoot/3_0"));
		Settle();
		NoExceptions();
		AssertRowCleared(before);
		Assert.Equal(22, gp.moveCounter);
	}

	// A colour blast of colour 6 (tag 13) counts down as candies of its colour are matched; at zero it
	// pops every candy of that colour and goes itself.
	[Fact]
	public void G14_AColourBlastCountsItsColourDownAndThenPopsIt()
	{
		Play("926");
		GameObject blast = Cell(0, 6)._Candy;
		Assert.Equal("13", blast.tag);
		Assert.Equal("3", blast.transform.FindChild("main").GetComponent<TextMesh>().text);
		Move("2 2 down");
		Boot.Run(2f);
		Assert.Empty(gp._BlockList.SelectMany(r => r).Where(b => b._Candy.tag == "13" || b._Candy.tag == "5"));
		Assert.True(gp.levelScore >= 300);
		AssertBoardFull();
		NoExceptions();
	}

	// A key of colour 6 (tag 14) in the line goes to the lock of its colour (tag 15), which needs one key:
	// the lock pops with its candy and the column above falls.
	[Fact]
	public void G11_AMatchedKeyOpensTheLockOfItsColour()
	{
		Play("927");
		Assert.Equal("14", Cell(3, 0)._Candy.tag);
		Assert.Equal("15", Cell(0, 6)._Candy.tag);
		Assert.Equal("1", Cell(0, 6)._Candy.transform.FindChild("main").GetComponent<TextMesh>().text);
		Move("2 2 down");
		Boot.Run(1f);
		Assert.Empty(gp._BlockList.SelectMany(r => r).Where(b => b._Candy.tag == "15" || b._Candy.tag == "14"));
		Assert.True(gp.levelScore >= 500);
		AssertBoardFull();
		NoExceptions();
	}

	// G9's star bar and G18: the level is won on the first move with 12 moves left: each left move is worth 5000 times its
	// number (5000 * (1 + ... + 12)), and the striped candy still on the board is fired.
	[Fact]
	public void G18_MovesLeftAtTheEndBecomeBonusPointsAndSpecialsFire()
	{
		Play("929");
		Assert.Equal("1", Cell(0, 6)._Candy.tag);
		Move("2 2 down");
		UntilResult();
		Assert.True(gp.sugerCrushComplete);
		Assert.True(gp.levelScore >= 5000 * 78, gp.levelScore.ToString());
		// the star bar is full: all three stars of the level (50, 100, 150)
		Assert.Equal(3, gp.starsInLevel);
		Assert.Equal(117f, GameObject.Find("StarBar/star_mask_container").transform.localEulerAngles.z, 1);
		Assert.Empty(gp._BlockList.SelectMany(r => r).Where(b => b._Candy != null && b._Candy.tag != "0"));
		NoExceptions();
	}

	// A full dragon bar (scale 0) and a tap on the dragon: the board is on fire and scores five times.
	[Fact]
	public void G17_TheFullDragonBarSetsTheBoardOnFire()
	{
		Play("901", 0, true, 0f);
		Assert.True(gp.onFireBarFull);
		Assert.Equal("", Player.Do("tap Dragon"));
		Assert.True(gp.onFireOn);
		Assert.Equal(5000, gp.levelScore);
		Assert.Equal(1f, gp.scaleVal);
		for (float t = 0f; t < 5f && gp.onFire == 0; t += Engine.FrameTime)
			Engine.Step();
		Assert.True(gp.onFire != 0, string.Join("\n", Engine.Exceptions));
		Move("2 2 down");
		Assert.True(gp.levelScore >= 5000 + 5 * 75, gp.levelScore.ToString());
		Boot.Run(20f);
		Assert.Equal(0, gp.onFire);
		Assert.False(gp.onFireOn);
		NoExceptions();
	}

	// G16: the boss comes on only in a boss level. Each candy of its hit colour (6) that is matched takes 5 off
	// its health (15): the line of three beats it, it falls and the level is won.
	[Fact]
	public void G16_MatchesOfTheHitColourBeatTheBoss()
	{
		Play("940");
		Transform joker = gp.joker;
		Assert.True(gp.bossMode);
		Assert.True(joker.gameObject.activeInHierarchy);
		Move("2 2 down");
		Assert.True(gp.bossHealthCounter <= 0, gp.bossHealthCounter.ToString());
		Boot.Run(3f);
		Assert.True(joker.GetComponent<jokerScript>().jokerLose);
		UntilResult();
		Assert.True(joker == null);
		Assert.True(gp.sugerCrushComplete);
		Assert.Contains("BossMode sprite boss_defeated", Player.Show());
		NoExceptions();
	}

	[Fact]
	public void G16_TheBossStaysOffInOtherLevels()
	{
		Play("901");
		Assert.False(gp.bossMode);
		Assert.Null(gp.joker);
		Assert.False(gp.transform.FindChild("joker").gameObject.activeSelf);
		NoExceptions();
	}

	// G14's gift box (tag 12) of colour 6 with a count of 1 in the line: the match counts it down to zero and it
	// opens at the end of the move, giving its power (1) to its candy; the move is counted once.
	[Fact]
	public void G14_AGiftWhoseCountRunsOutOpensAtTheEndOfTheMove()
	{
		Play("941");
		GameObject gift = Cell(3, 0)._Candy;
		Assert.Equal("12", gift.tag);
		Assert.Equal("1", gift.transform.FindChild("main").GetComponent<TextMesh>().text);
		int moves = gp.moveCounter;
		Move("2 2 down");
		Boot.Run(2f);
		Assert.Null(gift.transform.FindChild("main"));
		Assert.NotNull(gift.transform.FindChild("fromGiftTear"));
		Assert.Empty(gp._BlockList.SelectMany(r => r).Where(b => b._Candy.tag == "12"));
		Assert.True(gp.levelScore >= 3000 + 75, gp.levelScore.ToString());
		Assert.Equal(moves - 1, gp.moveCounter);
		Assert.True(gp.canBeSwiped());
		AssertBoardFull();
		NoExceptions();
	}
}
