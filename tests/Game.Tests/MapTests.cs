/*
 * Plays the main screen, the episode map, the level-start screen and the start-up jobs through the
 * host, and checks scene objects, PlayerPrefs and game statics after each step. Each test starts
 * the engine on its own temporary data folder, either directly or through BootAt, and then sends
 * tap, wait, drag, key and swipe commands through Do. BootAt fakes a returning player by rewriting
 * level ratings and progress prefs before the first Play. LevelPath turns a level number into its
 * map node at 15 levels per episode, and LineUp picks a matching swap for the game-completion run.
 * Dispose stops the engine and puts back every static flag the tests change.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// The main screen's Play, the episode map, the level-start screen and the start-up jobs (S3-S10, M1-M8), played through the host.
[Collection("Engine")]
public class MapTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own fresh folder and saved
	/// files never carry over.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "map-" + Guid.NewGuid().ToString("N"));

	public void Dispose()
	{
		// Stops the engine before the folder is deleted and before the statics are reset, so
		// nothing still running writes to them afterwards.
		Boot.Stop();
		// Puts back the defaults that tests change directly: showHelp (M3, M2_G1), the country
		// code (S3), the banner status (S6) and the three map flags (M4, M5, M6).
		Constants.showHelp = true;
		Boot.CountryCode = "";
		spotAdmanager.SpotAdStatus = 0;
		s_episodeScreen.IsSpecialMode = false;
		s_episodeScreen.CallObjectMoveAnimation = false;
		s_episodeScreen.UnlockEpisod = false;
		// A test may never create the folder, so the recursive delete runs only when it exists.
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
	}

	// A player who has reached the given level (earlier ones won with 3 stars) and has pressed Play before.
	void BootAt(int level)
	{
		// Starts the engine first, so the level document and prefs it loads can be edited
		// afterwards.
		Boot.Start(dir);
		XElement root = GameDataManager.xdoc_levelData.Element("Resources");
		for (int id = 1; id <= level; id++)
		{
			// Finds the node whose id attribute matches. Levels with no saved node get a new one
			// with zero score and ratings.
			XElement node = root.Elements("level").FirstOrDefault(e => e.Attribute("id").Value == id.ToString());
			if (node == null)
				root.Add(node = new XElement("level", new XAttribute("id", id), new XAttribute("score", 0), new XAttribute("ratings", 0), new XAttribute("status", 1), new XAttribute("retry", 0), new XAttribute("category", "Default")));
			// Levels before the reached one get 3 stars and 5000 points, and the reached level
			// gets none. For BootAt(20), level 1 shows star3 and level 20 hides star1, which M1
			// checks.
			node.SetAttributeValue("ratings", id < level ? 3 : 0);
			node.SetAttributeValue("score", id < level ? 5000 : 0);
		}
		GameController.LastUnlockedLevel = level;
		// Marks Play as pressed before, which separates these players from the first-run path in
		// S5.
		PlayerPrefs.SetInt("GameLaunchedFirstTime", 1);
		// The episode rounds up. Level 15 gives 1, level 16 gives 2 and level 20 gives 2.
		PlayerPrefs.SetInt("LastUnlockedEpisod", Mathf.CeilToInt(level / 15f));
	}

	static string LevelPath(int level)
	{
		// Example: level 20 gives episode ceil(1.33) = 2 and index 20 - 15 = 5, so the path is
		// Episode-Container-2/EpisodeContainer/level-5. Level 420 gives episode 28, level-15.
		int episode = Mathf.CeilToInt(level / 15f);
		return "EpisodeContent/Episode-Container-" + episode + "/EpisodeContainer/level-" + (level - (episode - 1) * 15);
	}

	static GameObject Level(int level) { return GameObject.Find(LevelPath(level)); }

	[Fact]
	public void S5_PlayOnTheFirstRunStartsLevelOneAndSpendsALife()
	{
		// Only Boot.Start is used here, so this is a first-run player.
		Boot.Start(dir);
		int lives = s_Energy.Energy;
		Do("tap btn-Play", "wait 2");
		Assert.NotNull(GameObject.Find("GamePlay"));
		Assert.Equal("1", Constants.LevelNo);
		// One life is spent at the moment Play starts the level.
		Assert.Equal(lives - 1, s_Energy.Energy);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void M1_TheMapShowsStarsLockedLevelsAndTheMarkerAtTheLastLevel()
	{
		BootAt(20);
		Do("tap btn-Play", "wait 2");
		string screen = Player.Show();
		Assert.Contains("EpisodeScreen", screen);
		Assert.Null(GameObject.Find("MainScreen"));
		Assert.True(Level(1).transform.FindChild("enable/star/star3").gameObject.activeSelf);
		Assert.True(Level(20).GetComponent<Collider2D>().enabled);
		Assert.False(Level(20).transform.FindChild("enable/star/star1").gameObject.activeSelf);
		Assert.True(Level(21).transform.FindChild("disable").gameObject.activeSelf);
		Assert.False(Level(21).GetComponent<Collider2D>().enabled);
		// episodes next to the player's are shown, far ones are not
		Assert.NotNull(GameObject.Find("Episode-Container-4"));
		Assert.Null(GameObject.Find("Episode-Container-5"));
		Vector3 marker = GameObject.Find("EpisodeContent/Player").transform.position;
		// The marker for level 20 should sit at the start (t = 0) of the path named level-5 in
		// episode 2. The comparisons allow 3 decimal places.
		Vector3 start = GameObject.Find("Episode-Container-2/EpisodeContainer/levelpath/level-5").GetComponent<BezierSpline>().GetPoint(0);
		Assert.Equal(start.x, marker.x, 3);
		Assert.Equal(start.y, marker.y, 3);
		// the episode buttons and a drag across the map leave it in place
		Do("tap btn-nextEpisod", "wait 1.5", "tap btn-prevEpisod", "wait 1.5", "drag level-3 level-9", "wait 1");
		Assert.NotNull(GameObject.Find("EpisodeScreen"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void M2_ALockedLevelDoesNothingAndNoLivesOpensTheNoLivesPopup()
	{
		BootAt(3);
		Do("tap btn-Play", "wait 2");
		// The enable child of a locked level is inactive, so the host reports it cannot tap it.
		Assert.Contains("no active object", Do("tap Episode-Container-1/EpisodeContainer/level-4/enable"));
		Do("tap Episode-Container-1/EpisodeContainer/level-4", "wait 1");
		Assert.Null(GameObject.Find("Loading_indicator"));
		// Lives are set to zero directly, so the next tap on an open level must show the no-lives
		// popup and not the start screen.
		s_Energy.Energy = 0;
		Do("tap Episode-Container-1/EpisodeContainer/level-2", "wait 1.5");
		Assert.Null(GameObject.Find("Loading_indicator"));
		Assert.NotNull(GameObject.Find("p_NoLifeLeft"));
		Do("tap btn-close-noEnergy", "wait 1.5");
		Assert.Null(GameObject.Find("p_NoLifeLeft"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void M3_TheStartScreenShowsTheLevelAndPlaySpendsALifeAndSpawnsTheLevel()
	{
		BootAt(3);
		Do("tap btn-Play", "wait 2", "tap Episode-Container-1/EpisodeContainer/level-2", "wait 1.5");
		string screen = Player.Show();
		Assert.Contains("txt-Title text \"Level 2\"", screen);
		Assert.Contains("HelpTip_1 sprite HelpTip_1", screen);
		Assert.Contains("btn-FBConnect [tap]", screen);
		// French chosen with the start screen open: its title reads "Niveau 2"
		Do("tap btn-language", "wait 1", "tap btn_FR", "wait 1", "tap btn-close-fbFriend", "wait 1");
		Assert.Contains("txt-Title text \"Niveau 2\"", Player.Show());
		Do("tap btn-close_loading", "wait 1.5");
		Assert.Null(GameObject.Find("Loading_indicator"));

		int lives = s_Energy.Energy;
		// level 2 teaches the bomb balloon: this play goes without the tutorial
		Constants.showHelp = false;
		Do("tap Episode-Container-1/EpisodeContainer/level-2", "wait 1.5", "tap btn-Play", "wait 2");
		Assert.Equal(lives - 1, s_Energy.Energy);
		Assert.Equal("2", Constants.LevelNo);
		Assert.NotNull(GameObject.Find("GamePlay"));
		Assert.Null(GameObject.Find("Loading_indicator"));
		Assert.Null(GameObject.Find("EpisodeScreen"));
		Assert.Empty(Engine.Exceptions);
	}

	// Every level of the map has its level file: 8, 25 and 420 open from the map and play, and 420, won, ends the game.
	[Fact]
	public void M2_G1_EveryMapLevelPlaysAndWinningTheLastOneCompletesTheGame()
	{
		GamePlay gp = null;
		// Each level gets a separate boot. gp keeps the GamePlay of the last one, level 420, for
		// the play-through below.
		foreach (int level in new[] { 8, 25, 420 })
		{
			// BootAt starts the engine, so the previous run is stopped first.
			Boot.Stop();
			BootAt(level);
			Constants.showHelp = false;
			// Cleared before every level opens, so each level starts with the same extra-moves
			// pref.
			PlayerPrefs.SetInt("isExtraMovesClaimed", 0);
			Do("tap btn-Play", "wait 3", "tap " + LevelPath(level), "wait 2");
			Assert.Contains("txt-Title text \"Level " + level + "\"", Player.Show());
			Do("tap btn-Play", "wait 4");
			gp = GameObject.Find("GamePlay").GetComponent<GamePlay>();
			// Every one of these levels opens with 25 moves.
			Assert.Equal(25, gp.moveCounter);
			Assert.Empty(Engine.Exceptions);
		}

		// 420 played on: each time the board takes a swipe, the player makes the lowest swap that lines up three
		GameProcess process = gp.GetComponent<GameProcess>();
		// Stops after at most 25 swipes, or earlier once the level result has been reached.
		for (int move = 0; move < 25 && !process.levelResultCalled; move++)
		{
			// Steps frames for up to 15 seconds until the board takes a swipe again, so LineUp
			// reads a settled board.
			for (float t = 0f; t < 15f && !gp.canBeSwiped() && !process.levelResultCalled; t += Engine.FrameTime)
				Engine.Step();
			string swipe = LineUp(gp);
			// If no matching swap exists, it waits 3 seconds so the board can change before the
			// next try.
			Do(swipe == null ? "wait 3" : "swipe " + swipe, "wait 1");
		}
		GameObject popup = RunUntil("p_enjoypopup");
		Assert.NotNull(GameObject.Find("LevelComplete"));
		// The last level's result popup has no next button.
		Assert.Null(GameObject.Find("LevelComplete/PopUpBox/Buttons/btn-next"));
		Assert.Equal("gamecomplete", popup.GetComponent<s_RateUs>().Location);
		Assert.True(GameDataManager.instance.getlevelNode(420).Attribute("score").Value != "0");
		Assert.Empty(Engine.Exceptions);
	}

	// A swap of two neighbouring candies that lines up three of one colour, the lowest first, as "row col direction".
	static string LineUp(GamePlay gp)
	{
		// Takes a snapshot of candy names per cell. An empty cell stays null and never matches.
		int rows = gp.TotalRowCount, cols = gp.TotalColumnCount;
		string[,] colour = new string[rows, cols];
		for (int r = 0; r < rows; r++)
			for (int c = 0; c < cols; c++)
				colour[r, c] = gp._BlockList[r][c]._Candy == null ? null : gp._BlockList[r][c]._Candy.name;
		// Counts how many cells past (r, c) in the direction (dr, dc) share its colour, not
		// counting (r, c) itself. Counting stops at the board edge or the first different colour.
		Func<int, int, int, int, int> run = (r, c, dr, dc) =>
		{
			int n = 0;
			for (int i = r + dr, j = c + dc; i >= 0 && j >= 0 && i < rows && j < cols && colour[i, j] == colour[r, c]; i += dr, j += dc)
				n++;
			return n;
		};
		// A cell is lined when its runs on both sides of a row, or of a column, add to at least 2.
		// For example, 1 left plus 1 right gives three in a row.
		Func<int, int, bool> lined = (r, c) => colour[r, c] != null && (run(r, c, 0, 1) + run(r, c, 0, -1) >= 2 || run(r, c, 1, 0) + run(r, c, -1, 0) >= 2);
		// Scans from the last row upward and from left to right. The first hit is returned, so
		// swaps in higher-numbered rows win.
		for (int r = rows - 1; r >= 0; r--)
			for (int c = 0; c < cols; c++)
				foreach (int[] d in new[] { new[] { 0, 1 }, new[] { -1, 0 } })
				{
					// Only the right and upward neighbours are tried, so each pair of neighbours
					// is tested once.
					int r2 = r + d[0], c2 = c + d[1];
					// r2 < 0 covers the upward move from row 0 and c2 >= cols covers the right
					// move from the last column. Pairs with an empty cell are skipped.
					if (r2 < 0 || c2 >= cols || colour[r, c] == null || colour[r2, c2] == null)
						continue;
					string kept = colour[r, c];
					colour[r, c] = colour[r2, c2];
					colour[r2, c2] = kept;
					bool lines = lined(r, c) || lined(r2, c2);
					// Restores the two cells before any return, so later trials start from the
					// real board.
					colour[r2, c2] = colour[r, c];
					colour[r, c] = kept;
					if (lines)
						return r + " " + c + (d[0] == 0 ? " right" : " up");
				}
		return null;
	}

	[Fact]
	public void M4_TheMarkerWalksToTheNewLevelAndItsStartScreenOpens()
	{
		BootAt(4);
		// With the move animation on, the marker walks from level 3 to level 4. Level 4 stays
		// untappable until the walk ends.
		s_episodeScreen.CallObjectMoveAnimation = true;
		Do("tap btn-Play", "wait 1");
		Assert.False(Level(4).GetComponent<Collider2D>().enabled);
		Do("wait 5");
		Vector3 marker = GameObject.Find("EpisodeContent/Player").transform.position;
		// After the walk, the marker is at the end (t = 1) of the path named level-3.
		Vector3 end = GameObject.Find("Episode-Container-1/EpisodeContainer/levelpath/level-3").GetComponent<BezierSpline>().GetPoint(1);
		Assert.Equal(end.x, marker.x, 3);
		Assert.Equal(end.y, marker.y, 3);
		Assert.True(Level(4).GetComponent<Collider2D>().enabled);
		Assert.Contains("txt-Title text \"Level 4\"", Player.Show());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void M5_ANewEpisodeAndTheVillainAreIntroduced()
	{
		BootAt(16);
		// Sets the last unlocked episode back to 1 for a level-16 player, so episode 2 is shown
		// being unlocked.
		PlayerPrefs.SetInt("LastUnlockedEpisod", 1);
		s_episodeScreen.UnlockEpisod = true;
		Do("tap btn-Play", "wait 1.5");
		Assert.NotNull(GameObject.Find("EpisodeUnlockAnimation_2"));
		Do("wait 4");
		Assert.Null(GameObject.Find("EpisodeUnlockAnimation_2"));
		// The unlock animation stores the new episode.
		Assert.Equal(2, PlayerPrefs.GetInt("LastUnlockedEpisod"));
		Boot.Stop();

		BootAt(361);
		Do("tap btn-Play", "wait 3");
		Assert.NotNull(GameObject.Find("p_villanIntro"));
		Do("tap btn-ok", "wait 1.5");
		Assert.Null(GameObject.Find("p_villanIntro"));
		Assert.Equal(1, PlayerPrefs.GetInt("VillanIntroDone"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void M6_TheSpecialModeIsLockedBelowLevel20AndOpensItsFiveLevelsFromThere()
	{
		BootAt(12);
		Do("tap btn-Play", "wait 2", "tap btn-Christmas", "wait 1.5");
		Assert.NotNull(GameObject.Find("p_ChristmasLockedpopup"));
		Assert.Null(GameObject.Find("Episode-Container-1-special"));
		Boot.Stop();

		BootAt(20);
		// Sets the pref named by the default special category and the app version before Play.
		PlayerPrefs.SetInt("AppUpdated_" + GameDataManager.instance.DefaultSpecialModecategory + "_" + Constants.AppVersion, 1);
		Do("tap btn-Play", "wait 2", "tap btn-Christmas", "wait 1.5");
		Assert.NotNull(GameObject.Find("p_Christmaspopup"));
		Do("tap btn-ok", "wait 2");
		Assert.True(s_episodeScreen.IsSpecialMode);
		Assert.NotNull(GameObject.Find("Episode-Container-1-special"));
		// In special mode the regular map content is removed.
		Assert.Null(GameObject.Find("EpisodeContent"));
		Assert.NotNull(GameObject.Find("btn-SpecialExit"));
		Do("tap Episode-Container-1-special/EpisodeContainer/level-1", "wait 1.5");
		Assert.Contains("txt-Title text \"Level 1\"", Player.Show());
		Do("tap btn-close_loading", "wait 1.5", "tap btn-SpecialExit", "wait 1.5");
		Assert.False(s_episodeScreen.IsSpecialMode);
		Assert.Null(GameObject.Find("Episode-Container-1-special"));
		Assert.NotNull(GameObject.Find("EpisodeContent"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void M7_M8_TheSliderOpensMoreAppsOpensTheStoreAndHomeReturnsToTheMainScreen()
	{
		BootAt(3);
		Do("tap btn-Play", "wait 2");
		// Records the panel's closed height, and the open panel must sit higher than it.
		float closed = GameObject.Find("SliderPanel").transform.localPosition.y;
		Do("tap btn-slider", "wait 1");
		Assert.True(GameObject.Find("SliderPanel").transform.localPosition.y > closed);
		Do("tap btn-MoreApps", "wait 1");
		Assert.Contains(Constants.MOREAPPSURL, Engine.OpenedUrls);
		Do("tap btn-Home", "wait 2");
		Assert.NotNull(GameObject.Find("MainScreen"));
		Assert.Null(GameObject.Find("EpisodeScreen"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void S7_S8_BackLeavesTheMapThenAsksAndQuits()
	{
		BootAt(3);
		Do("tap btn-Play", "wait 2", "key Escape", "wait 1.5");
		Assert.NotNull(GameObject.Find("MainScreen"));
		Do("key Escape", "wait 1");
		Assert.NotNull(GameObject.Find("p_QuitGame"));
		Do("tap btn-no", "wait 1");
		Assert.Null(GameObject.Find("p_QuitGame"));
		Assert.False(Engine.QuitRequested);
		Do("key Escape", "wait 1", "tap btn-yes", "wait 1");
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void S9_LeavingAndResumingKeepsTheMapAndItsLives()
	{
		BootAt(3);
		Do("tap btn-Play", "wait 2");
		int lives = s_Energy.Energy;
		// Pauses for one second of run time, then resumes for another.
		Engine.ApplicationPause(true);
		Boot.Run(1f);
		Engine.ApplicationPause(false);
		Boot.Run(1f);
		Assert.NotNull(GameObject.Find("EpisodeScreen"));
		Assert.Equal(lives, s_Energy.Energy);
		Assert.Contains("txt-count text \"" + lives + "\"", Player.Show());
		// Lists every caught exception in the failure message.
		Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
	}

	[Fact]
	public void S3_S4_AnIndianDeviceGetsTheRegionalFirstLaunch()
	{
		// The country code has to be set before Boot.Start, because start-up reads it.
		Boot.CountryCode = "IN";
		Boot.Start(dir);
		Assert.Equal("IN", GameController.instance.CountryCode);
		Assert.True(Constants.instance.isRegionalLanugageEnabled);
		Assert.NotNull(GameObject.Find("LoadingBar_ind"));
		Do("wait 3");
		Assert.Contains("btn_HIN", Player.Show());
		Assert.NotNull(GameObject.Find("p_selectlanguage_ind_new"));
		Assert.Null(GameObject.Find("LoadingBar_ind"));
		Assert.Equal(1, PlayerPrefs.GetInt("firstLaunch_Regional"));

		// the store answered in rupees: the next launch is regional too
		Boot.Stop();
		Boot.Start(dir);
		Assert.Equal("in", PlayerPrefs.GetString("inappdetectedCountryCode"));
		Assert.True(Constants.instance.isRegionalLanugageEnabled);
	}

	[Fact]
	public void S3_ElsewhereTheRegionalModeStaysOff()
	{
		Boot.CountryCode = "FR";
		Boot.Start(dir);
		Assert.False(Constants.instance.isRegionalLanugageEnabled);
		Assert.Null(GameObject.Find("LoadingBar_ind"));
		Assert.NotNull(GameObject.Find("container_birthday"));
	}

	[Fact]
	public void S3_AVietnameseDeviceComesBackFromTheMapToTheRegularMainScreen()
	{
		Boot.CountryCode = "VN";
		BootAt(3);
		Assert.False(Constants.instance.isRegionalLanugageEnabled);
		// back from the map, the main screen is the regular one, not the birthday one
		Do("tap btn-Play", "wait 3", "key Escape", "wait 3");
		Assert.NotNull(GameObject.Find("container_regular"));
		Assert.Null(GameObject.Find("container_birthday"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void S6_TheCrossPromotionBannerOpensTheStoreAndGoesAway()
	{
		Boot.Start(dir);
		// Set after start so that the banner button shows.
		spotAdmanager.SpotAdStatus = 2;
		Do("tap btn-spotad", "wait 1");
		Assert.Contains("banner_icp sprite spot_banner_icp", Player.Show());
		Do("tap btn-Download", "wait 1");
		Assert.Contains(Engine.OpenedUrls, u => u.StartsWith("market://details?id="));
		// Closing through Download stores -1 in this pref.
		Assert.Equal(-1, PlayerPrefs.GetInt("ShowChristmasBanner"));
		Assert.Null(GameObject.Find("p_Spotbanner"));
		Assert.Null(GameObject.Find("thisTransform/btn-spotad"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void S10_TheScreenshotKeyWritesAnImage()
	{
		Boot.Start(dir);
		// Key A writes temp.png into the data folder.
		Do("key A", "wait 0.5");
		Assert.True(File.Exists(Path.Combine(dir, "temp.png")));
	}
}
