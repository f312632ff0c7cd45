/*
 * Plays the settings and related popups through the host. Each test boots into its own temporary
 * folder, sends taps, keys, typing and waits, and checks the scene, PlayerPrefs, GameController
 * state and the calls the engine records (opened URLs, Android plugin calls, analytics lists).
 * BootAtTheMap and Open are the shared ways in, and a second boot on the same folder stands for a
 * restart. Dispose resets the country code and proxy that single tests change, then deletes the
 * folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Settings, sound and music, language, regional languages, rating, feedback, privacy and orientation (jobs T1-T9), played through the host.
[Collection("Engine")]
public class SettingsTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"));

	public void Dispose()
	{
		Boot.Stop();
		// T5 sets the country code and T7 the proxy. Both are static, so they are cleared here
		// even when those tests fail.
		Boot.CountryCode = "";
		Environment.SetEnvironmentVariable("HTTP_PROXY", null);
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
	}

	// A player who has pressed Play before, at the map with its slider open.
	void BootAtTheMap()
	{
		Boot.Start(dir);
		// Set before the Play tap so it is taken as a later launch, not the first.
		PlayerPrefs.SetInt("GameLaunchedFirstTime", 1);
		Do("tap btn-Play", "wait 2", "tap btn-slider", "wait 1");
	}

	// Opens a popup as its opener in the game does (spawned from Resources and pushed as the top window).
	static void Open(string popup)
	{
		GameController.instance.PushWindow(GameController.instance.SpawnPrefabFromResources("Prefabs/Popups/" + popup));
		// One second of game time lets the pushed popup come up before the test taps into it.
		Boot.Run(1f);
	}

	[Fact]
	public void T1_T2_T3_SoundAndMusicTurnedOffInSettingsStayOffAfterARestart()
	{
		BootAtTheMap();
		Do("tap btn-Setting", "tap Settings/PopupBox/CommonButtons/btn-sound", "wait 1", "tap Settings/PopupBox/CommonButtons/btn-music", "wait 1");
		Assert.True(GameObject.Find("Settings/PopupBox/CommonButtons/btn-sound/img-off") != null);
		Assert.True(GameObject.Find("Settings/PopupBox/CommonButtons/btn-music/img-off") != null);
		Assert.False(GameController.instance.BackgroundMusic.isPlaying);
		// Stopping and booting again on the same dir is the restart. The off states must come back
		// from what was saved, and one music tap turns music on again.
		Boot.Stop();
		BootAtTheMap();
		Assert.False(GameController.instance.isSoundEnabled);
		Assert.False(GameController.instance.isMusicEnabled);
		Do("tap btn-Setting", "tap Settings/PopupBox/CommonButtons/btn-music", "wait 1");
		Assert.True(GameController.instance.isMusicEnabled);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void T4_ChoosingFrenchChangesTheTextsOnScreenAndIsRemembered()
	{
		BootAtTheMap();
		Do("tap btn-language", "wait 1", "tap btn_FR", "wait 1");
		Assert.Contains("txt-Title text \"Choisissez votre langue\"", Player.Show());
		Do("tap btn-close-fbFriend", "wait 1", "tap btn-Setting");
		Assert.Contains("status text \"Connexion\"", Player.Show());
		Boot.Stop();
		// A plain Boot.Start stays on the main screen, where the Connect label shows the saved
		// French locale.
		Boot.Start(dir);
		Assert.Equal(LocaleManager.Locales.FR, LocaleManager.instance.currentLocale);
		Assert.Contains("txt-connect text \"Connexion\"", Player.Show());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void T5_InIndiaTheRegionalSelectorSwitchesToHindiAndReportsAScriptTheDeviceCannotDraw()
	{
		// Set before Boot.Start. The wait 4 lets the regional selector come up before btn_HIN is
		// tapped.
		Boot.CountryCode = "IN";
		Boot.Start(dir);
		Do("wait 4", "tap btn_HIN", "wait 2");
		Assert.Equal(LocaleManager.Locales.HIN, LocaleManager.instance.currentLocale);
		Assert.Null(GameObject.Find("p_selectlanguage_ind_new"));
		Do("tap btn-language", "wait 1");
		// this device draws no Gujarati: the label comes out empty
		GameObject.Find("p_selectlanguage_ind/PopupBox/FBMoveContainer/FlagContainer/btn_GUJ/txt-lang").GetComponent<TextMesh>().text = "";
		// With its label blank, the Gujarati tap opens the not-supported popup, and the locale
		// stays Hindi until OK closes it.
		Do("tap btn_GUJ", "wait 1");
		Assert.NotNull(GameObject.Find("p_languageNotSupported"));
		Assert.Equal(LocaleManager.Locales.HIN, LocaleManager.instance.currentLocale);
		Do("tap p_languageNotSupported/PopupBox/btn-ok", "wait 1");
		Assert.Null(GameObject.Find("p_languageNotSupported"));
	}

	[Fact]
	public void T6_RatingTheGameOpensTheStorePageOnce()
	{
		Boot.Start(dir);
		Open("p_enjoypopup");
		Do("tap btn-great", "wait 1");
		Assert.Contains(Constants.REVIEWURL, Engine.OpenedUrls);
		Assert.Equal("1", GameDataManager.instance.GetGameDataField("RateUsDone"));
		Assert.Null(GameObject.Find("p_enjoypopup"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void T7_FeedbackTypedAfterNoReachesTheServer()
	{
		// This class has no server of its own, so this test starts one, points the proxy at it and
		// stops it in finally. Dispose clears the proxy.
		GameServer server = new GameServer();
		Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + server.Start());
		try
		{
			Boot.Start(dir);
			Open("p_enjoypopup");
			Do("tap btn-no", "wait 1");
			Assert.NotNull(GameObject.Find("p_feedbackPopup"));
			Do("type More levels please", "tap btn-send", "wait 2");
			Assert.Null(GameObject.Find("p_feedbackPopup"));
			Assert.Single(server.Comments);
			Assert.Equal("More levels please", server.Comments[0]["Comment"]);
			Assert.Equal("0", server.Comments[0]["isPaying"]);
			Assert.Empty(Engine.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void T8_ThePrivacyLinkOpensTheNotice()
	{
		BootAtTheMap();
		Do("tap btn-Setting", "tap txt-quetrra-msg", "wait 1");
		Assert.Contains("http://www.quettra.com/privacy", Engine.OpenedUrls);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void T9_TurningThePhoneLaysTheMapOutForLandscape()
	{
		BootAtTheMap();
		// Taken before turning, so the column's position can be compared with its landscape
		// position afterwards.
		Transform column = GameObject.Find("EpisodeScreen/EpisodeContainer/common_elements/leftColumn").transform;
		Do("turn landscape", "wait 1");
		Assert.Equal(ScreenOrientation.LandscapeLeft, OrientationDetector.instance.currentOrientation);
		Assert.True(Screen.width > Screen.height);
		Assert.Equal(column.GetComponent<EpisodeUiOrientationChange>().landscapePosition, column.localPosition);
		Do("turn portrait", "wait 1");
		Assert.Equal(ScreenOrientation.Portrait, OrientationDetector.instance.currentOrientation);
		Assert.Empty(Engine.Exceptions);
	}
	[Fact]
	public void F15_TheBragSwitchTurnsBraggingOffAndBackOn()
	{
		BootAtTheMap();
		Do("tap btn-Setting", "tap btn-bragFriends", "wait 1");
		// The first tap sets AllowBrag to 1 and hides the unchecked mark. Closing and reopening
		// settings keeps that, and a second tap returns it to 0.
		Assert.Equal(1, PlayerPrefs.GetInt("AllowBrag"));
		Assert.Null(GameObject.Find("Container-bragtofriends/btn-bragFriends/img-uncheck"));
		Do("tap btn-close-settings", "wait 1", "tap btn-Setting");
		Assert.Null(GameObject.Find("Container-bragtofriends/btn-bragFriends/img-uncheck"));
		Do("tap btn-bragFriends", "wait 1");
		Assert.Equal(0, PlayerPrefs.GetInt("AllowBrag"));
		Assert.NotNull(GameObject.Find("Container-bragtofriends/btn-bragFriends/img-uncheck"));
		Assert.Empty(Engine.Exceptions);
	}

	// F10 in settings: signing in to Play Games, then the achievements screen.
	[Fact]
	public void F10_SigningInToPlayGamesInSettingsThenOpeningTheAchievements()
	{
		// a new phone: no Play Games session left over from a test before (the stand-in's session lasts the process)
		typeof(PlayGameServices).GetField("signedIn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		BootAtTheMap();
		// The call list is static. Clearing it after the boot means the checks below see only
		// calls from the settings taps.
		GameServices.calls.Clear();
		Do("tap btn-Setting", "tap btn-googleSignIn", "wait 1");
		Assert.True(PlayGameServices.isSignedIn());
		Assert.Contains("RequestManager settingscreen", GameServices.calls);
		// Player.Show prints the button and its status label on consecutive lines, so the label
		// text tells the sign-in state.
		Assert.Contains("btn-googleSignIn sprite btn-google [tap]\n      status text \"Log out\"", Player.Show());
		Do("tap btn-achievements", "wait 1");
		Assert.Contains("OnAchievementClick", GameServices.calls);
		// tapping "Log out" signs the player out and the button reads "Sign in" again
		Do("tap btn-googleSignIn", "wait 1");
		Assert.False(PlayGameServices.isSignedIn());
		Assert.Contains("btn-googleSignIn sprite btn-google [tap]\n      status text \"Sign in\"", Player.Show());
		Assert.Empty(Engine.Exceptions);
	}

	// K9: leaving the app with a life missing schedules the lives notification; a launch from the stuck-player notification offers extra moves.
	[Fact]
	public void K9_PausingSchedulesTheLivesNotificationAndItsLaunchOffersExtraMoves()
	{
		BootAtTheMap();
		// One life spent and the retention counter set to Constants.retentionTries1 are the
		// conditions under which pausing is checked to schedule both notifications.
		GameController.instance.DeductEnergy();
		PlayerPrefs.SetInt("retentionRetryE1", Constants.retentionTries1);
		Engine.ApplicationPause(true);
		// Args[3] is matched as the notification's name: ENERGY here, and the retention reward
		// just below. For that one, Args[0] is held to 4 * 86400 = 345600 seconds, four days.
		Assert.Contains(Engine.AndroidCalls, c => c.ClassName == "com.lannolin.androidunityplugin.LocalNotification" && c.Method == "SetLocalNotification" && (string)c.Args[3] == "ENERGY");
		// the stuck-player notification comes in days, not decades
		Assert.Contains(Engine.AndroidCalls, c => c.Method == "SetLocalNotification" && (string)c.Args[3] == "RETENTIONREWARD_EPI1" && (float)c.Args[0] <= 4 * 86400);
		Boot.Stop();

		// Set before the second boot so the game starts as if opened from that notification. The
		// finally clears it so later boots start normally.
		Boot.LaunchNotification = "1|RETENTIONREWARD_EPI1";
		try
		{
			Boot.Start(dir);
			Boot.Run(2f);
		}
		finally
		{
			Boot.LaunchNotification = "";
		}
		Assert.NotNull(GameObject.Find("p_ExtraMoves"));
		Assert.Empty(Engine.Exceptions);
	}

	// K11: the analytics sessions start at launch; screens and settings choices are logged.
	[Fact]
	public void K11_AnalyticsRecordTheSessionTheScreenAndTheChoice()
	{
		// Both analytics call lists are static and collect across tests, so they are cleared
		// before the boot whose session start is checked.
		FlurryAndroid.calls.Clear();
		GoogleAnalyticsV3.calls.Clear();
		BootAtTheMap();
		Assert.Contains("onStartSession", FlurryAndroid.calls);
		Assert.Contains("StartSession", GoogleAnalyticsV3.calls);
		Do("tap btn-Setting", "tap Settings/PopupBox/CommonButtons/btn-sound", "wait 1");
		Assert.Contains("LogScreen Settings", GoogleAnalyticsV3.calls);
		Assert.Contains("logEvent Setting_Screen 1_Sound=Off", FlurryAndroid.calls);
		Assert.Empty(Engine.Exceptions);
	}
}
