using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The board's rule families (G2, G5-G21), each in a small level of its own (Levels/Level-910 up), played
// through the game's own touch handlers. The boards build on MatchTests' one: a 7x7 board of fixed colours 1-5
// with no line and three candies of colour 6 planted so that "swipe 2 2 down" makes a line in row 3, columns 0-2.
[Collection("Engine")]
public class RuleTests : IDisposable
{
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N"));
	GamePlay gp;
	GameProcess process;

	// Boots the MainScreen scene and opens level N as the map's play path does: the map under it, a life spent.
	void Play(string levelNo, int retries = 0)
	{
		string levels = Path.Combine(Engine.ResourcesRoot, "Xmls", "Levels");
		foreach (string file in Directory.GetFiles(Levels()))
			File.Copy(file, Path.Combine(levels, Path.GetFileName(file)), true);
		Boot.Start(dataDir);
		if (retries > 0)
			GameDataManager.instance.CreateNode(int.Parse(levelNo), 1).SetAttributeValue("retry", retries);
		UnityEngine.Random.InitState(7);
		Constants.LevelNo = levelNo;
		GameController.instance.DeductEnergy();
		GameController.instance.PushScreen("EpisodeScreen");
		GameController.instance.SpawnUIScreen("GamePlay", false);
		GameController.instance.PushScreen("GamePlay");
		GameController.instance.DespawnUIScreen(GameObject.Find("MainScreen").transform);
		gp = GameObject.Find("GamePlay").GetComponent<GamePlay>();
		process = gp.GetComponent<GameProcess>();
		Settle();
	}

	static string Levels([CallerFilePath] string path = "")
	{
		string copied = Path.Combine(AppContext.BaseDirectory, "Levels");
		return Directory.Exists(copied) ? copied : Path.Combine(Path.GetDirectoryName(path), "Levels");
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

	string Text(string name) { return GameObject.Find(name).GetComponent<EasyFontTextMesh>().text; }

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
		Assert.Equal(23, gp.moveCounter);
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

		Move("2 2 down");
		// the refilled board of fixed colours has no move left: the game says so and shuffles
		GameObject said = null;
		for (float t = 0f; t < 6f && said == null; t += Engine.FrameTime)
		{
			Engine.Step();
			said = GameObject.Find("noPossibleMove_en(Clone)");
		}
		Assert.NotNull(said);
		Assert.False(gp.canBeSwiped());
		Boot.Run(6f);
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

	// The special candy a shape makes stays at the cell swiped into, (3,2): a line of five a colour bomb (tag 4),
	// an L a wrapped candy (3), a T of four a plus candy (27).
	[Fact]
	public void G5_LongerShapesMakeSpecialCandies()
	{
		foreach (string[] made in new[] { new[] { "920", "4" }, new[] { "921", "3" }, new[] { "922", "27" } })
		{
			Play(made[0]);
			Move("2 2 down");
			Assert.Equal(made[1], Cell(3, 2)._Candy.tag);
			Assert.StartsWith("Candy_6", Cell(3, 2)._Candy.name);
			Assert.Equal(22, gp.moveCounter);
			Boot.Stop();
		}
	}

	[Fact]
	public void G6_AStripedCandyInALineClearsItsRow()
	{
		Play("923");
		Assert.Equal("1", Cell(3, 0)._Candy.tag);
		GameObject[] row = Enumerable.Range(0, 7).Select(c => Cell(3, c)._Candy).ToArray();
		Move("2 2 down");
		for (int c = 0; c < 7; c++)
			Assert.NotSame(row[c], Cell(3, c)._Candy);
		Assert.True(gp.levelScore >= 7 * 60);
	}

	[Fact]
	public void G6_AColourBombSwappedWithACandyClearsItsColour()
	{
		Play("924");
		GameObject[] yellow = gp._BlockList.SelectMany(r => r).Select(b => b._Candy).Where(c => c.name.StartsWith("Candy_4")).ToArray();
		Assert.Equal(10, yellow.Length);
		Move("2 2 down");
		foreach (GameObject candy in yellow)
			Assert.DoesNotContain(gp._BlockList.SelectMany(r => r), b => b._Candy == candy);
		Assert.Equal(22, gp.moveCounter);
	}

	[Fact]
	public void G6_TwoStripedCandiesSwappedClearARowAndAColumn()
	{
		Play("925");
		GameObject[] cross = Enumerable.Range(0, 7).Select(i => Cell(3, i)._Candy).Concat(Enumerable.Range(0, 7).Select(i => Cell(i, 2)._Candy)).ToArray();
		Move("2 2 down");
		foreach (GameObject candy in cross)
			Assert.DoesNotContain(gp._BlockList.SelectMany(r => r), b => b._Candy == candy);
	}

	[Fact]
	public void G7_TappingAStripedCandyFiresItForAMove()
	{
		Play("923");
		GameObject[] row = Enumerable.Range(0, 7).Select(c => Cell(3, c)._Candy).ToArray();
		Assert.Equal("", Player.Do("tap GamePlay/Board/_BlockRoot/3_0"));
		Settle();
		NoExceptions();
		for (int c = 0; c < 7; c++)
			Assert.NotSame(row[c], Cell(3, c)._Candy);
		Assert.Equal(22, gp.moveCounter);
	}
}
