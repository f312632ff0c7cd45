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

	static string Do(params string[] commands)
	{
		string output = "";
		foreach (string command in commands)
			output += Player.Do(command);
		return output;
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
}
