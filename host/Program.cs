// The console start: dotnet run --project host -- [--data DIR] [--scene0] [--creator] [--levels DIR] [--editor] [--country XX] [--notification id|TAG] [--reach N] [--update none|available|forced] [--spotad] [script]; commands from the script file or standard input.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".match3-standin");
		bool atScene0 = false;
		bool atEditor = false;
		string update = null;
		string script = null;
		string levels = null;
		int reach = 0;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) dataDir = args[++i];
			else if (args[i] == "--scene0") atScene0 = true;
			else if (args[i] == "--country" && i + 1 < args.Length) Boot.CountryCode = args[++i];
			// launched from a local notification with this reward data ("id|TAG", e.g. 1|RETENTIONREWARD_EPI1)
			else if (args[i] == "--notification" && i + 1 < args.Length) Boot.LaunchNotification = args[++i];
			// a player who has reached level N of the map (the levels before it done)
			else if (args[i] == "--reach" && i + 1 < args.Length) reach = int.Parse(args[++i]);
			// the scene carries the update check (GameUpdateManager); the server stand-in answers none, available or forced
			else if (args[i] == "--update" && i + 1 < args.Length) update = args[++i];
			// a creator build; --editor also opens the level editor as the creator selector's Edit does
			else if (args[i] == "--creator") GameEditor.withCreator = true;
			// the creator level files (Level-N.xml) that the server stand-in serves at the code's level address
			else if (args[i] == "--levels" && i + 1 < args.Length) levels = args[++i];
			else if (args[i] == "--editor") atEditor = GameEditor.withCreator = true;
			// the cross-promotion manager reports its banner ready (btn-spotad and the map's banner open it)
			else if (args[i] == "--spotad") spotAdmanager.SpotAdStatus = 2;
			else if (args[i].StartsWith("-"))
			{
				Console.Error.WriteLine("usage: host [--data DIR] [--scene0] [--creator] [--levels DIR] [--editor] [--country XX] [--notification id|TAG] [--reach N] [--update none|available|forced] [--spotad] [script]");
				return 2;
			}
			else script = args[i];
		}

		// HTTP_PROXY=http://127.0.0.1:PORT: the game-server stand-in answers there, in this process
		GameServer server = null;
		Uri proxy;
		if (Uri.TryCreate(Environment.GetEnvironmentVariable("HTTP_PROXY") ?? "", UriKind.Absolute, out proxy) && proxy.Host == "127.0.0.1" && !proxy.IsDefaultPort)
		{
			server = new GameServer(levels);
			server.Start(proxy.Port);
			if (update != null)
				server.UpdateAnswer = "<Game_Version currentVersion=\"2\" isUpdateAvailable=\"" + (update != "none").ToString().ToLower() + "\" isForcedUpdate=\"" + (update == "forced").ToString().ToLower() + "\" />";
		}

		try
		{
			Boot.Start(dataDir, atScene0);
			for (int level = 2; level <= reach; level++)
				if (GameDataManager.instance.getlevelNode(level) == null)
					GameDataManager.instance.CreateNode(level, 1);
			if (reach > GameController.LastUnlockedLevel)
			{
				GameController.LastUnlockedLevel = reach;
				UnityEngine.PlayerPrefs.SetInt("LastUnlockedEpisod", (reach + 14) / 15);
			}
			if (update != null)
			{
				GameUpdateManager.init();
				Boot.Run(1f);
			}
			if (atEditor)
			{
				UnityEngine.Application.LoadLevel("GameEditor");
				Boot.Run(1f);
			}
			if (UnityEngine.Engine.QuitRequested)
			{
				Console.WriteLine("the game has quit");
				return 0;
			}
			Console.WriteLine("scene " + UnityEngine.Application.loadedLevelName + " is running; commands: tap, drag, swipe, key, gui, type, wait, turn, pause, resume, show, quit");
			using (TextReader input = script == null ? Console.In : new StreamReader(script))
				Player.Run(input, Console.Out);
			Boot.Stop();
		}
		finally
		{
			if (server != null) server.Stop();
		}
		return 0;
	}
}
