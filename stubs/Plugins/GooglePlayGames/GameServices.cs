// Stands in for the game's Play Games boundary GameServices: signs the local player in and reads the level leaderboards from PlayGameServices.
using System;
using System.Collections.Generic;

public class GameServices
{
	static GameServices _instance;

	public static event Action<bool, string> OnLoginResponse;

	public static readonly List<string> calls = new List<string>();

	public bool isSingleDataFetch = true;
	public bool isOtherScreenOpen;
	public List<SocialFriendsData> Leaderboard_data = new List<SocialFriendsData>();

	// Made on first use: the settings screen reads it even when Play Games is off.
	public static GameServices instance
	{
		get
		{
			if (_instance == null)
				_instance = new GameServices();
			return _instance;
		}
	}

	public static void init()
	{
		calls.Add("init");
		if (_instance == null)
			_instance = new GameServices();
	}

	// Signs in (the local player always accepts) and answers on the next frame with the request's name.
	public void RequestManager(string request)
	{
		calls.Add("RequestManager " + request);
		PlayGameServices.authenticate();
		bool signedIn = PlayGameServices.isSignedIn();
		PluginCallbacks.Later(() =>
		{
			if (OnLoginResponse != null)
				OnLoginResponse(signedIn, request);
		});
	}

	public void OnAchievementClick()
	{
		calls.Add("OnAchievementClick");
	}

	// Refreshes the rows of one level's board from the submitted scores.
	public void GetLeaderboard_Data(int levelNo)
	{
		Leaderboard_data.RemoveAll(row => row.ModeId == levelNo);
		if (!PlayGameServices.isSignedIn())
			return;
		string leaderboardId = GameDataManager.GetLeaderboard_MarketPlaceId(levelNo);
		foreach (PlayGameServices.LeaderboardScore score in PlayGameServices.scores(leaderboardId))
			Leaderboard_data.Add(new SocialFriendsData(score.playerId, score.displayName, (double)score.value, string.Empty, levelNo, 0));
	}

	public List<SocialFriendsData> Leaderboard_Fetchdata(int levelNo)
	{
		GetLeaderboard_Data(levelNo);
		return Leaderboard_data.FindAll(row => row.ModeId == levelNo);
	}
}
