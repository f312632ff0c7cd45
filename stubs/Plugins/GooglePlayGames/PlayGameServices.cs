// Stands in for Prime31's Play Game Services plugin: a local player signs in; leaderboards hold the scores submitted in this process.
using System.Collections.Generic;

public static class PlayGameServices
{
	public class LeaderboardScore
	{
		public string playerId;
		public string displayName;
		public long value;
	}

	// The local player that signs in; the host or tests may change them (two players make a two-row board).
	public static string LocalPlayerId = "local_player";
	public static string LocalPlayerName = "Local Player";

	static bool signedIn;
	static readonly Dictionary<string, List<LeaderboardScore>> leaderboards = new Dictionary<string, List<LeaderboardScore>>();

	public static void authenticate()
	{
		signedIn = true;
	}

	public static void signOut()
	{
		signedIn = false;
	}

	public static bool isSignedIn()
	{
		return signedIn;
	}

	// Keeps each player's best score on the board.
	public static void submitScore(string leaderboardId, long score, string scoreTag)
	{
		if (!signedIn)
			return;
		List<LeaderboardScore> board = scores(leaderboardId);
		LeaderboardScore mine = board.Find(s => s.playerId == LocalPlayerId);
		if (mine == null)
		{
			mine = new LeaderboardScore { playerId = LocalPlayerId, displayName = LocalPlayerName, value = score };
			board.Add(mine);
		}
		else if (score > mine.value)
		{
			mine.value = score;
		}
	}

	// The board's scores, best first.
	public static List<LeaderboardScore> scores(string leaderboardId)
	{
		List<LeaderboardScore> board;
		if (!leaderboards.TryGetValue(leaderboardId, out board))
		{
			board = new List<LeaderboardScore>();
			leaderboards[leaderboardId] = board;
		}
		board.Sort((a, b) => b.value.CompareTo(a.value));
		return board;
	}
}
