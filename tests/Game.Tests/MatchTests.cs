using System;
using System.IO;
using UnityEngine;
using Xunit;

// The match rules, played through the game's own touch handlers (the host's swipe command drags
// one board cell onto its neighbour). The levels are small files beside this one: a 7x7 board of
// fixed colours 1-5 with no line and three candies of colour 6 planted so that one swap makes a line.
[Collection("Engine")]
public class MatchTests : IDisposable
{
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "match-" + Guid.NewGuid().ToString("N"));
	GamePlay gp;

	// Boots the MainScreen scene and opens level N as the loading indicator does from the map.
	void Play(string levelNo)
	{
		string levels = Path.Combine(Engine.ResourcesRoot, "Xmls", "Levels");
		foreach (string file in Directory.GetFiles(Levels()))
			File.Copy(file, Path.Combine(levels, Path.GetFileName(file)), true);
		Boot.Start(dataDir);
		UnityEngine.Random.InitState(7);
		Constants.LevelNo = levelNo;
		GameController.instance.SpawnUIScreen("GamePlay", false);
		GameController.instance.PushScreen("GamePlay");
		GameController.instance.DespawnUIScreen(GameObject.Find("MainScreen").transform);
		gp = GameObject.Find("GamePlay").GetComponent<GamePlay>();
		Settle();
		SameRefills(gp);
		Assert.Equal(7, gp._BlockList.Count);
	}

	// Runs frames until the board takes a swipe again.
	void Settle(float maxSeconds = 10f)
	{
		Boot.Run(0.5f);
		for (float t = 0f; t < maxSeconds && !(gp.canBeSwiped() && !GameController.instance.isGamePaused); t += Engine.FrameTime)
			Engine.Step();
	}

	GameObject Candy(int row, int col) { return gp._BlockList[row][col]._Candy; }

	int Colour(int row, int col) { return int.Parse(Candy(row, col).name.Substring(6, 1)); }

	void AssertBoardFull()
	{
		foreach (var row in gp._BlockList)
			foreach (BlockManager b in row)
			{
				Assert.NotNull(b._Candy);
				Assert.True(b._Candy.activeInHierarchy);
			}
	}

	public void Dispose()
	{
		Boot.Stop();
		foreach (string file in Directory.GetFiles(Levels()))
			File.Delete(Path.Combine(Engine.ResourcesRoot, "Xmls", "Levels", Path.GetFileName(file)));
		if (Directory.Exists(dataDir))
			Directory.Delete(dataDir, true);
	}

	[Fact]
	public void ALineOfThreeIsRemovedAndTheColumnsFallAndRefill()
	{
		Play("901");
		GameObject above = Candy(2, 0);
		Assert.Equal(new[] { 6, 6, 4 }, new[] { Colour(3, 0), Colour(3, 1), Colour(3, 2) });

		Assert.Equal("", Player.Do("swipe 2 2 down"));
		Settle();

		Assert.True(gp.levelScore >= 75);
		Assert.Same(above, Candy(3, 0));
		Assert.NotEqual(new[] { 6, 6, 6 }, new[] { Colour(3, 0), Colour(3, 1), Colour(3, 2) });
		AssertBoardFull();
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALineOfFourMakesAStripedCandy()
	{
		Play("902");
		Assert.Equal("", Player.Do("swipe 2 2 down"));
		Settle();

		// the candy that was swiped in stays as a striped candy of its colour (tag 1 or 2)
		int striped = 0;
		foreach (var row in gp._BlockList)
			foreach (BlockManager b in row)
				if (b._Candy.tag == "1" || b._Candy.tag == "2")
				{
					striped++;
					Assert.StartsWith("Candy_6", b._Candy.name);
				}
		Assert.Equal(1, striped);
		Assert.True(gp.levelScore >= 100);
		AssertBoardFull();
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ASwapWithNoMatchSwapsBack()
	{
		Play("901");
		GameObject left = Candy(0, 0), right = Candy(0, 1);
		float saved = Player.SettleSeconds;
		Player.SettleSeconds = 0.3f;
		try
		{
			Assert.Equal("", Player.Do("swipe 0 0 right"));
		}
		finally
		{
			Player.SettleSeconds = saved;
		}
		Assert.Same(right, Candy(0, 0));
		Assert.Same(left, Candy(0, 1));

		Settle();
		Assert.Same(left, Candy(0, 0));
		Assert.Same(right, Candy(0, 1));
		Assert.Equal(gp._BlockList[0][0]._Block.position.x, left.transform.position.x, 3);
		Assert.Equal(0, gp.levelScore);
		Assert.Equal(23, gp.moveCounter);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void MovesCountDownOnAMatchOnly()
	{
		Play("901");
		EasyFontTextMesh moves = GameObject.Find("txt-moves").GetComponent<EasyFontTextMesh>();
		// 20 moves in the file and the 3 extra moves that a new player has claimed
		Assert.Equal("23", moves.text);

		Player.Do("swipe 0 0 right");
		Settle();
		Assert.Equal("23", moves.text);

		Player.Do("swipe 2 2 down");
		Settle();
		Assert.Equal("22", moves.text);
		Assert.Equal(22, gp.moveCounter);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ReachingTheTargetScoreCompletesTheLevel()
	{
		Play("903");
		GameProcess process = gp.GetComponent<GameProcess>();
		Player.Do("swipe 2 2 down");
		for (float t = 0f; t < 30f && !process.levelResultCalled; t += Engine.FrameTime)
			Engine.Step();

		Assert.True(gp.levelScore >= 50);
		Assert.True(process.levelResultCalled);
		Assert.True(gp.sugerCrushComplete);
		Assert.False(gp.gameOver);
	}
}
