using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The end of a level, played through the game's own handlers: the board files beside this one
// (LevelEnd/) stand in for the level being played. Win.xml makes a line with one swap and reaches its
// target; OutOfMoves.xml has one move and a target that one swap can't reach.
[Collection("Engine")]
public class LevelEndTests : IDisposable
{
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "levelend-" + Guid.NewGuid().ToString("N"));
	readonly Dictionary<string, string> installed = new Dictionary<string, string>();

	static string Here([CallerFilePath] string path = "") { return Path.GetDirectoryName(path); }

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

	// Runs frames until the object is there (and then a little more), or the time is up.
	static GameObject RunUntil(string name, float seconds = 30f, float after = 0f)
	{
		for (float t = 0f; t < seconds && GameObject.Find(name) == null; t += Engine.FrameTime)
			Engine.Step();
		Boot.Run(after);
		return GameObject.Find(name);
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
		Install("Win.xml", "Level-1.xml");
		Assert.Equal("", Player.Do("tap btn-Play"));
		Boot.Run(1f);
		Assert.Equal(4, s_Energy.Energy);
		int coins = GameController.Coins;

		Assert.Equal("", Player.Do("swipe 2 2 down"));
		GameObject screen = RunUntil("LevelComplete", 30f, 8f);
		Assert.NotNull(screen);
		Assert.Null(GameObject.Find("GamePlay"));

		LevelComplete complete = screen.GetComponent<LevelComplete>();
		int score = complete.levelCompletedData.score;
		Assert.True(score >= 50);
		Assert.Equal(score.ToString("##,#", System.Globalization.CultureInfo.InvariantCulture), Text("LevelComplete/PopUpBox/text_container/txt-scoreValue"));
		Assert.Equal("Level 1 Complete", Text("LevelComplete/PopUpBox/img-TitleBox/txt-Title"));
		Assert.NotNull(GameObject.Find("LevelComplete/PopUpBox/Star/star1"));
		Assert.NotNull(GameObject.Find("LevelComplete/PopUpBox/Star/star2"));
		Assert.Null(GameObject.Find("LevelComplete/PopUpBox/Star/star3"));
		Assert.Contains("btn-next [tap]", Player.Show());
		Assert.Equal(5, s_Energy.Energy);
		Assert.Equal(coins, GameController.Coins);
		Assert.Empty(Engine.Exceptions);

		// the progress survives a restart
		Boot.Stop();
		Boot.Start(dataDir);
		Assert.Equal(score.ToString(), GameDataManager.instance.getlevelNode(1).Attribute("score").Value);
		Assert.Equal("2", GameDataManager.instance.getlevelNode(1).Attribute("ratings").Value);
		Assert.Equal("1", GameDataManager.instance.getlevelNode(2).Attribute("status").Value);
		Assert.Equal(2, GameController.LastUnlockedLevel);
	}
}
