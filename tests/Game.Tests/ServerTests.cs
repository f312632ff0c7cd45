/*
 * Drives the game through its host against an in-process game server, which the game reaches
 * because the constructor points HTTP_PROXY at the port server.Start returns before any test
 * boots. Each test sets what the server answers or serves, boots into its own temporary folder,
 * advances time with Boot.Run and checks the scene, the server's stored users and
 * Engine.Exceptions. Dispose undoes the shared static state so the next test in the Engine
 * collection starts clean.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game-server stand-in through the game's own callers: the update check (K6) and a saved score (issue 18).
[Collection("Engine")]
public class ServerTests : IDisposable
{
	readonly GameServer server = new GameServer();
	readonly string dir = Path.Combine(Path.GetTempPath(), "server-" + Guid.NewGuid().ToString("N"));

	public ServerTests()
	{
		Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + server.Start());
	}

	public void Dispose()
	{
		Boot.Stop();
		// LocalUserId is static and would otherwise carry a logged-in user into the next test.
		FBManager.LocalUserId = null;
		Environment.SetEnvironmentVariable("HTTP_PROXY", null);
		server.Stop();
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
	}

	[Fact]
	public void AForcedUpdateFromTheServerOpensAPopupThatBackCannotClose()
	{
		server.UpdateAnswer = "<Game_Version currentVersion=\"2\" isUpdateAvailable=\"true\" isForcedUpdate=\"true\" />";
		Boot.Start(dir);
		GameUpdateManager.init();
		Boot.Run(2f);
		Assert.Contains("txt-main-msg text \"A new version of the game is available.\"", Player.Show());
		Assert.Null(GameObject.Find("p_GameUpdate/PopupBox/btn-close"));
		Assert.Null(GameObject.Find("LoadingBar"));
		// Escape is the back key, and the popup must still be there afterwards. The update tap
		// then opens the review URL without closing the popup either.
		Player.Do("key Escape");
		Assert.NotNull(GameObject.Find("p_GameUpdate"));
		Player.Do("tap btn-update");
		Assert.Contains(Constants.REVIEWURL, Engine.OpenedUrls);
		Assert.NotNull(GameObject.Find("p_GameUpdate"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AnOptionalUpdateCanBeClosed()
	{
		server.UpdateAnswer = "<Game_Version currentVersion=\"2\" isUpdateAvailable=\"true\" isForcedUpdate=\"false\" />";
		Boot.Start(dir);
		GameUpdateManager.init();
		Boot.Run(2f);
		Player.Do("tap p_GameUpdate/PopupBox/btn-close");
		Assert.Null(GameObject.Find("p_GameUpdate"));
		Assert.Empty(Engine.Exceptions);
	}

	// the loading bar goes when the check answers with an error or with no XML
	[Theory]
	[InlineData(null)]
	[InlineData("Service Unavailable")]
	public void AFailedUpdateCheckTakesTheLoadingBarDown(string answer)
	{
		server.UpdateAnswer = answer;
		Boot.Start(dir);
		GameUpdateManager.init();
		Boot.Run(2f);
		Assert.Null(GameObject.Find("LoadingBar"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALoggedInPlayersScoreIsSavedOnTheServer()
	{
		// Set before Boot.Start so the Connect tap logs in as this id, which then becomes the
		// server user id read back below.
		FBManager.LocalUserId = "100000000000001";
		Boot.Start(dir);
		Player.Do("tap btn-connect");
		Player.Do("wait 6");
		string id = PlayerPrefs.GetString("ServerUserId", "");
		Assert.Equal("100000000000001", id);
		// Level 3 with 4200 points. A later 100 on the same level must leave the server's stored
		// 4200 in place.
		ServerDataManager.instance.SetUserLevelDataToXML(3, 4200);
		Boot.Run(2f);
		Assert.Equal(4200, server.GetUser(id).Scores[3]);
		// a lower score later keeps the best
		ServerDataManager.instance.SetUserLevelDataToXML(3, 100);
		Boot.Run(2f);
		Assert.Equal(4200, server.GetUser(id).Scores[3]);
		Assert.Empty(Engine.Exceptions);
	}

	// issue 18: in a creator build with a designer's folder chosen, the level file asked for at the code's level address comes from the stand-in.
	[Fact]
	public void ACreatorLevelFileIsServedByTheStandIn()
	{
		server.LevelsFolder = Path.Combine(dir, "levels");
		Directory.CreateDirectory(server.LevelsFolder);
		File.Copy(Path.Combine(Here(), "LevelEnd", "OutOfMoves.xml"), Path.Combine(server.LevelsFolder, "Level-5.xml"));
		// These statics are shared by every test, so the finally block puts back their defaults.
		GameEditor.withCreator = true;
		GameEditor.localPath = false;
		Constants.currentUser = "Alexlead";
		try
		{
			// The game's data goes in a subfolder of dir, beside the levels folder, so Dispose
			// removes both.
			Boot.Start(Path.Combine(dir, "data"));
			PlayerPrefs.SetInt("isExtraMovesClaimed", 0);
			// These calls follow the steps of starting level 5 by hand: one life is spent, the map
			// and then GamePlay are pushed, and the main screen is removed.
			Constants.LevelNo = "5";
			GameController.instance.DeductEnergy();
			GameController.instance.PushScreen("EpisodeScreen");
			GameController.instance.SpawnUIScreen("GamePlay", false);
			GameController.instance.PushScreen("GamePlay");
			GameController.instance.DespawnUIScreen(GameObject.Find("MainScreen").transform);
			Boot.Run(2f);
			// the served file has one move; the game's own Level-5 has 24
			Assert.Equal(1, GameObject.Find("GamePlay").GetComponent<GamePlay>().moveCounter);
			Assert.Empty(Engine.Exceptions);
		}
		finally
		{
			GameEditor.withCreator = false;
			GameEditor.localPath = true;
			Constants.currentUser = "DemoUser";
		}
	}

}
