using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The end of a level, played through the game's own handlers: the board files beside this one
// (LevelEnd/) stand in for the level being played. Win.xml makes a line with one swap and reaches its
// target; OutOfMoves.xml has one move, a target that one swap can't reach and an order of a colour that neither
// the board nor the refills hold (so what is left of it never depends on the refill); ScoreOutOfMoves.xml is the same
// without the order.
[Collection("Engine")]
public class LevelEndTests : IDisposable
{
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "levelend-" + Guid.NewGuid().ToString("N"));
	readonly Dictionary<string, string> installed = new Dictionary<string, string>();

	// Puts a board file in the game's Resources under a level's file name, keeping what was there.
	void Install(string board, string levelFile)
	{
		string target = Path.Combine(Engine.ResourcesRoot, "Xmls", "Levels", levelFile);
		if (!installed.ContainsKey(target))
			installed[target] = File.Exists(target) ? File.ReadAllText(target) : null;
		File.Copy(Path.Combine(Here(), "LevelEnd", board), target, true);
	}

	// Opens a level as the map's play path does: the map under it on the screen stack, a life spent.
	void StartLevel(string levelNo, string board, bool special = false)
	{
		Install(board, "Level-" + levelNo + (special ? "_SP" : "") + ".xml");
		UnityEngine.Random.InitState(7);
		PlayerPrefs.SetInt("isExtraMovesClaimed", 0);
		s_episodeScreen.IsSpecialMode = special;
		if (special)
			Constants.CurrentSpecialLevelNo = levelNo;
		else
			Constants.LevelNo = levelNo;
		GameController.instance.DeductEnergy();
		GameController.instance.PushScreen("EpisodeScreen");
		GameController.instance.SpawnUIScreen("GamePlay", false);
		GameController.instance.PushScreen("GamePlay");
		GameController.instance.DespawnUIScreen(GameObject.Find("MainScreen").transform);
		Boot.Run(1.5f);
	}

	// A player who has reached level n (the levels before it done); levels 1-4 open with a tutorial.
	static void Reach(int n)
	{
		for (int i = 2; i <= n; i++)
			if (GameDataManager.instance.getlevelNode(i) == null)
				GameDataManager.instance.CreateNode(i, 1);
		GameController.LastUnlockedLevel = n;
	}

	static string Text(string path)
	{
		GameObject go = GameObject.Find(path);
		Assert.True(go != null, "nothing at " + path);
		return go.GetComponent<TextMesh>().text;
	}

	public void Dispose()
	{
		Boot.Stop();
		s_episodeScreen.IsSpecialMode = false;
		foreach (KeyValuePair<string, string> file in installed)
		{
			if (file.Value == null)
				File.Delete(file.Key);
			else
				File.WriteAllText(file.Key, file.Value);
		}
		if (Directory.Exists(dataDir))
			Directory.Delete(dataDir, true);
	}

	[Fact]
	public void CompletingALevelShowsTheScoreAndStarsAndSavesTheNextLevel()
	{
		Boot.Start(dataDir);
		Reach(5);
		StartLevel("5", "Win.xml");
		Assert.Equal(4, s_Energy.Energy);
		int coins = GameController.Coins;

		Assert.Equal("", Player.Do("swipe 2 2 down"));
		GameObject screen = RunUntil("LevelComplete", 60f, 8f);
		Assert.NotNull(screen);
		Assert.Null(GameObject.Find("GamePlay"));

		int score = screen.GetComponent<LevelComplete>().levelCompletedData.score;
		Assert.True(score >= 50);
		Assert.Equal(score.ToString("##,#", System.Globalization.CultureInfo.InvariantCulture), Text("LevelComplete/PopUpBox/text_container/txt-scoreValue"));
		Assert.Equal("Level 5 Complete", Text("LevelComplete/PopUpBox/img-TitleBox/txt-Title"));
		Assert.NotNull(GameObject.Find("LevelComplete/PopUpBox/Star/star1"));
		Assert.NotNull(GameObject.Find("LevelComplete/PopUpBox/Star/star2"));
		Assert.Null(GameObject.Find("LevelComplete/PopUpBox/Star/star3"));
		Assert.Contains("btn-next [tap]", Player.Show());
		Assert.Equal(5, s_Energy.Energy);
		Assert.Equal(coins, GameController.Coins);

		// Next goes to the map, which opens the next level's start popup
		Assert.Equal("", Player.Do("tap btn-next"));
		Boot.Run(6f);
		Assert.Null(GameObject.Find("LevelComplete"));
		Assert.NotNull(GameObject.Find("EpisodeScreen"));
		Assert.Equal("Level 6", Text("Loading_indicator/PopUpBox/img-TitleBox/txt-Title"));
		Assert.Empty(Engine.Exceptions);

		// the progress survives a restart
		Boot.Stop();
		Boot.Start(dataDir);
		Assert.Equal(score.ToString(), GameDataManager.instance.getlevelNode(5).Attribute("score").Value);
		Assert.Equal("2", GameDataManager.instance.getlevelNode(5).Attribute("ratings").Value);
		Assert.Equal("1", GameDataManager.instance.getlevelNode(6).Attribute("status").Value);
		Assert.Equal(6, GameController.LastUnlockedLevel);
	}

	// E2 and E3: the rescue offer, declined, then the failed screen with what was left to do.
	[Fact]
	public void RunningOutOfMovesOffersARescueAndClosingItFailsTheLevel()
	{
		Boot.Start(dataDir);
		Reach(8);
		StartLevel("8", "OutOfMoves.xml");
		Assert.Equal("", Player.Do("swipe 2 2 down"));
		Assert.NotNull(RunUntil("Rescue", 30f, 1f));
		Assert.Equal("You ran out of moves.", Text("Rescue/PopupBox/txt-Title"));
		Assert.Equal("12", Text("Rescue/PopupBox/btn-rescue/coin/count"));
		Assert.Equal("5", GameObject.Find("Rescue/PopupBox/ObjBox/ObjectiveContainer/objBg1/objCounter").GetComponent<EasyFontTextMesh>().text);

		Assert.Equal("", Player.Do("tap btn-close-rescue"));
		Assert.NotNull(RunUntil("LevelFailed", 10f, 2f));
		Assert.Null(GameObject.Find("Rescue"));
		Assert.Equal("Level 8 Failed", Text("LevelFailed/img-TitleBox/txt-Title"));
		Assert.Equal("You ran out of moves.", Text("LevelFailed/txt-reason"));
		Assert.Equal("5", GameObject.Find("LevelFailed/ObjectiveContainer/objBg1/objCounter").GetComponent<EasyFontTextMesh>().text);
		Assert.Equal("cancel", GameObject.Find("LevelFailed/ObjectiveContainer/objBg1/status").GetComponent<tk2dSprite>().spriteName);
		Assert.Equal("1", GameDataManager.instance.getlevelNode(8).Attribute("retry").Value);
		Assert.Equal(1, PlayerPrefs.GetInt("localRetry"));

		// a life left: retry opens the level's start popup
		Assert.Equal("", Player.Do("tap btn-retry"));
		Assert.NotNull(GameObject.Find("Loading_indicator"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void RetryWithNoLivesLeftOpensTheNoLivesPopup()
	{
		Boot.Start(dataDir);
		Reach(8);
		StartLevel("8", "OutOfMoves.xml");
		Player.Do("swipe 2 2 down");
		RunUntil("Rescue", 30f, 1f);
		Player.Do("tap btn-close-rescue");
		Assert.NotNull(RunUntil("LevelFailed", 10f, 2f));
		s_Energy.Energy = 0;

		Assert.Equal("", Player.Do("tap btn-retry"));
		Assert.NotNull(GameObject.Find("p_NoLifeLeft"));
		Assert.Null(GameObject.Find("Loading_indicator"));
		Assert.Empty(Engine.Exceptions);
	}

	// A timed level left untouched fails with no points: the failed screen and its leaderboard show 0, not a blank.
	[Fact]
	public void ALevelFailedWithNoPointsShowsAScoreOfZero()
	{
		Boot.Start(dataDir);
		Reach(8);
		StartLevel("8", "../Levels/Level-910.xml");
		Assert.NotNull(RunUntil("Rescue", 30f, 1f));
		Player.Do("tap btn-close-rescue");
		Assert.NotNull(RunUntil("LevelFailed", 10f, 3f));
		Assert.Equal("0", Text("LevelFailed/txt-score"));
		Assert.Equal("0", Text("LevelFailed/server_leaderboard/Dafault_container/txt-score"));
		Assert.Empty(Engine.Exceptions);
	}

	// E3: twelve coins buy five more moves, and play goes on.
	[Fact]
	public void TheRescueBuysFiveMoreMovesForTwelveCoins()
	{
		Boot.Start(dataDir);
		Reach(8);
		StartLevel("8", "OutOfMoves.xml");
		int coins = GameController.Coins;
		Assert.True(coins >= 12);
		Player.Do("swipe 2 2 down");
		Assert.NotNull(RunUntil("Rescue", 30f, 1f));

		Assert.Equal("", Player.Do("tap btn-rescue"));
		Boot.Run(1f);
		Assert.Null(GameObject.Find("Rescue"));
		GamePlay gp = GameObject.Find("GamePlay").GetComponent<GamePlay>();
		Assert.Equal(5, gp.moveCounter);
		Assert.Equal("5", GameObject.Find("txt-moves").GetComponent<EasyFontTextMesh>().text);
		Assert.False(GameController.instance.isGamePaused);
		Assert.Equal(coins - 12, GameController.Coins);
		Assert.Equal(12, PlayerPrefs.GetInt("SpentCoinStatus"));
		Assert.Null(GameObject.Find("LevelFailed"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TooFewCoinsForTheRescueOpensTheShop()
	{
		Boot.Start(dataDir);
		Reach(8);
		StartLevel("8", "ScoreOutOfMoves.xml");
		Player.Do("swipe 2 2 down");
		Assert.NotNull(RunUntil("Rescue", 30f, 1f));
		GameController.Coins = 11;

		Assert.Equal("", Player.Do("tap btn-rescue"));
		Assert.NotNull(GameObject.Find("ShopScreen"));
		Assert.Equal(11, GameController.Coins);
		Assert.Null(GameObject.Find("LevelFailed"));

		// closed, the shop gives the rescue back
		Do("wait 1", "tap btn-close-shop", "wait 1");
		Assert.Null(GameObject.Find("ShopScreen"));
		Assert.Contains("btn-rescue", Player.Show());
		Assert.Empty(Engine.Exceptions);
	}

	// Level 5, saved with this best score and rating, won again with the same board.
	void WinLevel5After(string score, string ratings)
	{
		Boot.Start(dataDir);
		Reach(6);
		GameDataManager.instance.getlevelNode(5).Attribute("score").Value = score;
		GameDataManager.instance.getlevelNode(5).Attribute("ratings").Value = ratings;
		StartLevel("5", "Win.xml");
		Player.Do("swipe 2 2 down");
		Assert.NotNull(RunUntil("LevelComplete", 60f, 8f));
	}

	// E4: a better score is a new best and raises the stars, which the map shows afterwards.
	[Fact]
	public void ABetterScoreIsANewBestAndTheMapShowsItsStars()
	{
		WinLevel5After("10", "1");
		Assert.NotNull(GameObject.Find("LevelComplete/PopUpBox/text_container/img-newScore/NewBestText"));
		Assert.Equal("2", GameDataManager.instance.getlevelNode(5).Attribute("ratings").Value);

		Assert.Equal("", Player.Do("tap btn-close-Complete"));
		Boot.Run(2f);
		Assert.Null(GameObject.Find("LevelComplete"));
		string level5 = "EpisodeScreen/EpisodeContainer/EpisodeContent/Episode-Container-1/EpisodeContainer/level-5/enable/star/";
		Assert.NotNull(GameObject.Find(level5 + "star2"));
		Assert.Null(GameObject.Find(level5 + "star3"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALowerScoreKeepsTheBestScoreAndStars()
	{
		WinLevel5After("999999", "3");
		Assert.Null(GameObject.Find("LevelComplete/PopUpBox/text_container/img-newScore"));
		Assert.Equal("999999", GameDataManager.instance.getlevelNode(5).Attribute("score").Value);
		Assert.Equal("3", GameDataManager.instance.getlevelNode(5).Attribute("ratings").Value);
		Assert.Empty(Engine.Exceptions);
	}

	// E5: the last level has no next level; the game-complete rate popup opens once.
	[Fact]
	public void FinishingTheLastLevelOpensTheGameCompletePopup()
	{
		Boot.Start(dataDir);
		Reach(420);
		StartLevel("420", "Win.xml");
		Player.Do("swipe 2 2 down");
		Assert.NotNull(RunUntil("LevelComplete", 60f, 2f));
		Assert.Null(GameObject.Find("LevelComplete/PopUpBox/Buttons/btn-next"));
		GameObject popup = RunUntil("p_enjoypopup", 10f, 2f);
		Assert.NotNull(popup);
		Assert.Equal("gamecomplete", popup.GetComponent<s_RateUs>().Location);
		Assert.Equal(1, PlayerPrefs.GetInt("GameCompleteShow"));
		Assert.Null(GameDataManager.instance.getlevelNode(421));

		Assert.Equal("", Player.Do("tap btn-great"));
		Assert.Contains(Constants.REVIEWURL, Engine.OpenedUrls);
		Assert.StartsWith("market://details?id=", Constants.REVIEWURL);
		Assert.Equal("1", GameDataManager.instance.GetGameDataField("RateUsDone"));
		Assert.Empty(Engine.Exceptions);
	}

	// E6: the last special-mode level gives its reward once.
	[Fact]
	public void FinishingTheLastSpecialLevelGivesTheReward()
	{
		Boot.Start(dataDir);
		StartLevel(Constants.TotalSpecialLevelCount, "Win.xml", true);
		int coins = GameController.Coins, swaps = GameController.SwapPowerCount, scissors = GameController.ScissorPowerCount;
		Player.Do("swipe 2 2 down");
		Assert.NotNull(RunUntil("LevelComplete", 60f, 1f));
		Assert.Null(GameObject.Find("LevelComplete/PopUpBox/Buttons/btn-next"));
		Assert.NotNull(RunUntil("p_ChristmasReward", 10f, 3f));

		Assert.Equal("", Player.Do("tap btn-ok-rewards"));
		Assert.Null(GameObject.Find("p_ChristmasReward"));
		Assert.Equal(coins + 10, GameController.Coins);
		Assert.Equal(swaps + 1, GameController.SwapPowerCount);
		Assert.Equal(scissors + 1, GameController.ScissorPowerCount);
		Assert.Equal(1, PlayerPrefs.GetInt(GameDataManager.instance.DefaultSpecialModecategory + "_Reward_show"));
		Assert.Empty(Engine.Exceptions);
	}

	// E7: on the rate levels the complete screen offers the store's review page.
	[Fact]
	public void TheRateButtonOnTheCompleteScreenOpensTheReviewPage()
	{
		Boot.Start(dataDir);
		Reach(20);
		StartLevel("20", "Win.xml");
		Player.Do("swipe 2 2 down");
		Assert.NotNull(RunUntil("LevelComplete", 60f, 8f));

		Assert.Equal("", Player.Do("tap RateUs"));
		Assert.Contains(Constants.REVIEWURL, Engine.OpenedUrls);
		Assert.StartsWith("market://details?id=", Constants.REVIEWURL);
		Assert.Equal("1", GameDataManager.instance.GetGameDataField("RateUsDone"));
		Assert.Empty(Engine.Exceptions);
	}
}
