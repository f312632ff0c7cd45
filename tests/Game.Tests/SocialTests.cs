using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Facebook, Play Games and sharing (jobs F and K1-K5, K12), played through the host with the stand-ins' local users and the game server in-process.
[Collection("Engine")]
public class SocialTests : IDisposable
{
	const string Alex = "100000000000001";
	const string Bea = "100000000000002";

	readonly GameServer server = new GameServer();
	readonly List<string> dirs = new List<string>();

	public SocialTests()
	{
		Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + server.Start());
	}

	public void Dispose()
	{
		Boot.Stop();
		FBManager.LocalUserId = null;
		FBManager.ClearRequests();
		Environment.SetEnvironmentVariable("HTTP_PROXY", null);
		server.Stop();
		foreach (string dir in dirs)
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
	}

	// One phone per user: its own data folder, where the session is kept.
	string Phone(string user)
	{
		string dir = Path.Combine(Path.GetTempPath(), "social-" + user + "-" + Guid.NewGuid().ToString("N"));
		dirs.Add(dir);
		return dir;
	}

	static void Boot_(string dir, string user)
	{
		FBManager.LocalUserId = user;
		Boot.Start(dir);
	}

	// Logs in from the main screen's Connect button and lets the sync with the server finish.
	static void LogIn()
	{
		Do("tap btn-connect", "wait 6");
	}

	// Opens a popup as its opener in the game does (spawned from Resources and pushed as the top window).
	static GameObject Open(string popup)
	{
		GameObject go = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/" + popup);
		GameController.instance.PushWindow(go);
		Boot.Run(2f);
		return go;
	}

	[Fact]
	public void LoggingInGivesTheFirstLoginCoinsAndRegistersTheUserOnTheServer()
	{
		Boot_(Phone("alex"), Alex);
		int coins = GameController.Coins;

		LogIn();

		Assert.Empty(Engine.Exceptions);
		Assert.Equal(1, PlayerPrefs.GetInt("isUserLoggedin", 0));
		Assert.Equal(Alex, PlayerPrefs.GetString("FBLoginId", ""));
		Assert.Equal(coins + 20, GameController.Coins);
		Assert.Null(GameObject.Find("btn-connect"));
	}

	[Fact]
	public void AskingForALifeAsOneUserLetsTheOtherSendItAndTheFirstAcceptIt()
	{
		string alexPhone = Phone("alex");
		Boot_(alexPhone, Alex);
		LogIn();
		GameController.instance.DeductEnergy();
		int lives = s_Energy.Energy;

		Open("p_FBAskLife");
		Do("tap p_FBAskLife/PopupBox/FBMoveContainer/Content-FBFriends/FB_FriendsContainer_0/btn_select", "wait 1", "tap btn_asklive", "wait 2");

		Boot_(Phone("bea"), Bea);
		LogIn();
		Open("p_FBMessageBox");
		Assert.Contains("Alex asks you for a life.", Player.Show());
		Do("tap btn_msg_0", "wait 2");
		Assert.Null(GameObject.Find("btn_msg_0"));

		Boot_(alexPhone, Alex);
		Boot.Run(3f);
		Open("p_FBMessageBox");
		Assert.Contains("Bea sent you a life.", Player.Show());
		Do("tap btn_msg_0", "wait 2");
		Assert.Equal(lives + 1, s_Energy.Energy);
		Assert.Null(GameObject.Find("btn_msg_0"));
	}

	[Fact]
	public void SendingALifeToAFriendDisablesTheButtonForADayAndReachesTheFriend()
	{
		Boot_(Phone("alex"), Alex);
		LogIn();
		GameObject dialog = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBFriendGiftDialog");
		dialog.GetComponent<s_FBFriendGiftDialog>().Display_Friend(0);
		GameController.instance.PushWindow(dialog);
		Boot.Run(1f);
		Assert.Contains("Bea", Player.Show());

		Do("tap FB_FriendsContainer_0/btn_energy", "wait 1");
		Assert.NotNull(GameObject.Find("FB_FriendsContainer_0/btn_energy/btn-disable"));
		// the greyed button no longer takes a tap
		Assert.False(GameObject.Find("FB_FriendsContainer_0/btn_energy").GetComponent<Collider2D>().enabled);
		Do("key Escape", "wait 1");
		dialog = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBFriendGiftDialog");
		dialog.GetComponent<s_FBFriendGiftDialog>().Display_Friend(0);
		GameController.instance.PushWindow(dialog);
		Boot.Run(1f);
		Assert.False(GameObject.Find("FB_FriendsContainer_0/btn_energy").GetComponent<Collider2D>().enabled);

		Boot_(Phone("bea"), Bea);
		LogIn();
		Open("p_FBMessageBox");
		Assert.Contains("Alex sent you a life.", Player.Show());
	}

	[Fact]
	public void InvitingAFriendWhoDoesNotPlaySendsTheInvitation()
	{
		Boot_(Phone("alex"), Alex);
		LogIn();
		GameObject invite = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/p_FBInviteFriends");
		invite.GetComponent<s_FBInviteFriends>().LoadInviteFriendsData(false);
		GameController.instance.PushWindow(invite);
		Boot.Run(1f);
		Assert.Contains("Cory Local", Player.Show());
		Assert.DoesNotContain("Bea Local", Player.Show());

		FlurryAndroid.calls.Clear();
		Do("tap FB_FriendsContainer_0/btn_select", "wait 1", "tap btn_invite", "wait 2");
		Assert.Contains("logEvent Social 3_Invite_Friends=Popup", FlurryAndroid.calls);
	}
	// The won board (LevelEnd/Win.xml, see LevelEndTests) stands in for level n's file while the level loads.

	// A player who has reached level n on the map (the levels before it done).
	static void Reach(int n)
	{
		for (int i = 2; i <= n; i++)
			if (GameDataManager.instance.getlevelNode(i) == null)
				GameDataManager.instance.CreateNode(i, 1);
		GameController.LastUnlockedLevel = n;
	}

	// Level n's start screen (with its friends' panel) over the map, opened as the map's level tap does (s_episodeScreen.StartGameplay).
	// (The map is not tapped: logged in, the friends' photos' colliders cover it; see the report.)
	static void OpenLevelStart(int n)
	{
		PlayerPrefs.SetInt("GameLaunchedFirstTime", 1);
		Do("tap btn-Play", "wait 3");
		Constants.LevelNo = n.ToString();
		GameObject loading = GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/LoadingTips/Loading_indicator", false);
		loading.GetComponent<LoadingIndicator>().LoadingDelay = 0.1f;
		GameController.instance.PushWindow(loading);
		Boot.Run(4f);
	}

	// Starts level n from its start screen's Play, the board file given (beside this file) standing in for the level's file while it loads.
	static void StartLevel(int n, string board)
	{
		string file = Path.Combine(Engine.ResourcesRoot, "Xmls", "Levels", "Level-" + n + ".xml");
		string kept = File.Exists(file) ? File.ReadAllText(file) : null;
		File.Copy(Path.Combine(Here(), board), file, true);
		try
		{
			// level 9 teaches the party bar: these plays go without the tutorials
			Constants.showHelp = false;
			UnityEngine.Random.InitState(7);
			OpenLevelStart(n);
			Do("tap Loading_indicator/PopUpBox/btn-Play", "wait 3");
		}
		finally
		{
			Constants.showHelp = true;
			if (kept == null)
				File.Delete(file);
			else
				File.WriteAllText(file, kept);
		}
	}

	// Plays level n (LevelEnd/Win.xml makes a line with one swap and wins) to the level-complete screen; the player stands one level further on.
	static GameObject WinLevel(int n, string board = "LevelEnd/Win.xml")
	{
		Reach(n + 1);
		StartLevel(n, board);
		Do("swipe 2 2 down");
		return RunUntil("LevelComplete", 60f, 8f);
	}

	[Fact]
	public void F2_LoggingOutInSettingsBringsBackTheConnectButton()
	{
		Boot_(Phone("alex"), Alex);
		LogIn();
		Reach(12);
		PlayerPrefs.SetInt("GameLaunchedFirstTime", 1);
		Do("tap btn-Play", "wait 3", "tap btn-slider", "wait 1", "tap btn-Setting", "wait 1");
		Assert.Contains("status text \"Log out\"", Player.Show());

		Do("tap btn-facebooksettings", "wait 2");
		Assert.Equal(0, PlayerPrefs.GetInt("isUserLoggedin", 0));
		Assert.Equal("", PlayerPrefs.GetString("FBLoginId", ""));
		Assert.Contains("status text \"Connect\"", Player.Show());
		Do("tap btn-close-settings", "wait 1", "tap btn-Home", "wait 2");
		Assert.NotNull(GameObject.Find("btn-connect"));
		Assert.Empty(Engine.Exceptions);
	}

	// K1, K4, F11, K5: the finished level's score and start time reach the server; the share posts the result with its star image registered.
	[Fact]
	public void K1_F11_K5_AWonLevelIsSavedOnTheServerAndSharedWithItsStarImage()
	{
		Boot_(Phone("alex"), Alex);
		LogIn();
		FBManager.calls.Clear();
		GameObject screen = WinLevel(5);
		Assert.NotNull(screen);
		int score = screen.GetComponent<LevelComplete>().levelCompletedData.score;
		Boot.Run(2f);
		Assert.Equal(score, server.GetUser(Alex).Scores[5]);
		Assert.True(server.GetUser(Alex).StartTimes.ContainsKey(5));

		Do("tap btn-FBShare", "wait 4");
		Assert.Contains(FBManager.calls, c => c.StartsWith("PostDialog I've completed Level 5"));
		Assert.Equal(1, PlayerPrefs.GetInt("FBLevelCompletedShare"));
		Assert.Contains(server.ImagePosts, f => f["type"] == "star_2" && f["fbid1"] == Alex);
		Assert.Empty(Engine.Exceptions);
	}

	// issue 18: the score Alex made comes back to Bea on that level's start screen.
	[Fact]
	public void AFriendsScoreShowsOnTheLevelStartScreen()
	{
		Boot_(Phone("alex"), Alex);
		LogIn();
		int score = WinLevel(5).GetComponent<LevelComplete>().levelCompletedData.score;
		Boot.Run(2f);

		Boot_(Phone("bea"), Bea);
		LogIn();
		Reach(7);
		OpenLevelStart(5);
		string shown = Player.Show();
		Assert.Contains("Alex", shown);
		Assert.Contains(score.ToString("##,#", System.Globalization.CultureInfo.InvariantCulture), shown);
		Assert.Empty(Engine.Exceptions);
	}

	// F12: passing every friend offers a brag, which posts on publish with its image.
	[Fact]
	public void F12_PassingAllFriendsOffersABragThatPosts()
	{
		server.GetUser(Bea).Name = "Bea Local";
		server.GetUser(Bea).Scores[1] = 100;
		Boot_(Phone("alex"), Alex);
		LogIn();
		FBManager.calls.Clear();
		Assert.NotNull(WinLevel(5));
		Assert.NotNull(GameObject.Find("p_FB_AheadAll"));
		Do("tap btn-fbbragfriend", "wait 3");
		Assert.Contains(FBManager.calls, c => c.Contains("Passed level 5 and got ahead of all friends."));
		Assert.Null(GameObject.Find("p_FB_AheadAll"));
		Assert.Empty(Engine.Exceptions);
	}

	// F10 on the level-complete screen: signing in shows the Play Games board of the level with the player's score.
	[Fact]
	public void F10_TheLevelCompleteBoardSignsInAndShowsTheScore()
	{
		Boot_(Phone("alex"), Alex);
		// the stand-in's boards also last the whole process: a test before may have put a better level-9 score there
		PlayGameServices.scores("leaderboard_level_9").Clear();
		GameObject screen = WinLevel(9);
		int score = screen.GetComponent<LevelComplete>().levelCompletedData.score;
		// the stand-in's Play Games session lasts the whole process: a test before may have signed in
		if (GameObject.Find("server_leaderboard/Dafault_container/btn-googleSignIn") != null)
			Do("tap server_leaderboard/Dafault_container/btn-googleSignIn", "wait 3");
		Boot.Run(3f);
		Assert.True(PlayGameServices.isSignedIn());
		Assert.Contains(PlayGameServices.scores("leaderboard_level_9"), s => s.playerId == PlayGameServices.LocalPlayerId && s.value == score);
		Assert.Equal(score.ToString("##,#", System.Globalization.CultureInfo.InvariantCulture), GameObject.Find("server_leaderboard/Data_container/scroll_container/GoogleContainer_0/score").GetComponent<TextMesh>().text);
		Assert.Empty(Engine.Exceptions);
	}

	// F7: Alex sends Bea moves from her photo on the map; Bea accepts them in her message box.
	[Fact]
	public void F7_MovesSentFromAFriendsPhotoAreAcceptedInTheMessageBox()
	{
		Boot_(Phone("bea"), Bea);
		LogIn();
		Boot_(Phone("alex"), Alex);
		LogIn();
		Reach(3);
		PlayerPrefs.SetInt("GameLaunchedFirstTime", 1);
		Do("tap btn-Play", "wait 3", "tap FBLevelFRImg_1_0", "wait 1");
		Assert.Contains("txt-name text \"Bea\"", Player.Show());
		Do("tap btn_sendmoves", "wait 2");
		Assert.Null(GameObject.Find("p_FB_EpisodeGift"));

		Boot_(Phone("bea"), Bea);
		LogIn();
		Open("p_FBMessageBox");
		Assert.Contains("txt-message text \"Alex sent you extra moves.\"", Player.Show());
		Do("tap btn_msg_0", "wait 2");
		Assert.Equal(1, PlayerPrefs.GetInt("GetExtraMoves"));
		Assert.Null(GameObject.Find("btn_msg_0"));
		Assert.Empty(Engine.Exceptions);
	}

	// K4: starting an unbeaten level and leaving it report the times to the server.
	[Fact]
	public void K4_StartingAndLeavingAnUnbeatenLevelReportTheTimes()
	{
		Boot_(Phone("alex"), Alex);
		LogIn();
		Reach(8);
		StartLevel(8, "LevelEnd/OutOfMoves.xml");
		Assert.True(server.GetUser(Alex).StartTimes.ContainsKey(8));
		Assert.False(server.GetUser(Alex).QuitTimes.ContainsKey(8));
		Do("wait 3", "tap btn-Pause", "wait 1", "tap btn-menu", "wait 1", "tap btn-yes", "wait 2");
		Assert.NotNull(GameObject.Find("EpisodeScreen"));
		Assert.True(server.GetUser(Alex).QuitTimes.ContainsKey(8));
		Assert.Empty(Engine.Exceptions);
	}

	// K12: the stones broken in a level count towards their achievement, kept in the saved achievements.
	[Fact]
	public void K12_BrokenStonesCountTowardsTheirAchievement()
	{
		Boot_(Phone("alex"), Alex);
		Assert.NotNull(WinLevel(9, "Levels/Level-912.xml"));
		Achievements_Class stones = GameDataManager.instance.GetAchievement_List().Find(a => a.Id == 5);
		Assert.Equal(2, stones.TotalCount);
		Assert.Equal(0, stones.Status);
		Boot.Stop();
		Boot_(dirs[0], Alex);
		Assert.Equal(2, GameDataManager.instance.GetAchievement_List().Find(a => a.Id == 5).TotalCount);
		Assert.Empty(Engine.Exceptions);
	}

	// K10: logging in registers the user for pushes with the native push plugin, once.
	[Fact]
	public void K10_LoggingInRegistersTheUserForPushes()
	{
		Boot_(Phone("alex"), Alex);
		LogIn();
		Assert.Single(Engine.AndroidCalls, c => c.ClassName == "com.lannolin.parsepushnotification.ParsePushNotification" && c.Method == "UpdateUserData" && (string)c.Args[0] == Alex && (string)c.Args[1] == "Alex Local");
		Assert.Equal(Alex, PlayerPrefs.GetString("ParseUserId", ""));
		Assert.Empty(Engine.Exceptions);
	}

	// F14: the power-added popup shares the unlock on Facebook and closes.
	[Fact]
	public void F14_APowerUnlockIsSharedOnFacebook()
	{
		Boot_(Phone("alex"), Alex);
		LogIn();
		FBManager.calls.Clear();
		Open("p_PowerAdded");
		Do("tap p_PowerAdded/PopupBox/btn-share", "wait 2");
		Assert.Contains(FBManager.calls, c => c.StartsWith("PostDialog Area  Cleared!: I've just completed level"));
		Assert.Null(GameObject.Find("p_PowerAdded"));
		Assert.Empty(Engine.Exceptions);
	}

	// Sharing while logged out logs in first, then posts.
	[Fact]
	public void F14_SharingLoggedOutLogsInFirst()
	{
		Boot_(Phone("alex"), Alex);
		FBManager.calls.Clear();
		Open("p_PowerAdded");
		Do("tap p_PowerAdded/PopupBox/btn-share", "wait 6");
		Assert.Equal(Alex, PlayerPrefs.GetString("FBLoginId", ""));
		Assert.Contains(FBManager.calls, c => c.StartsWith("PostDialog Area  Cleared!"));
		Assert.Empty(Engine.Exceptions);
	}
}
