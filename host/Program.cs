// The console start: dotnet run --project host -- [--data DIR] [--scene0] [--creator] [--editor] [--country XX] [--update none|available|forced] [script]; commands from the script file or standard input.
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
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) dataDir = args[++i];
			else if (args[i] == "--scene0") atScene0 = true;
			else if (args[i] == "--country" && i + 1 < args.Length) Boot.CountryCode = args[++i];
			// the scene carries the update check (GameUpdateManager); the server stand-in answers none, available or forced
			else if (args[i] == "--update" && i + 1 < args.Length) update = args[++i];
			// a creator build; --editor also opens the level editor as the creator selector's Edit does
			else if (args[i] == "--creator") GameEditor.withCreator = true;
			else if (args[i] == "--editor") atEditor = GameEditor.withCreator = true;
			else if (args[i].StartsWith("-"))
			{
				Console.Error.WriteLine("usage: host [--data DIR] [--scene0] [--creator] [--editor] [--country XX] [--update none|available|forced] [script]");
				return 2;
			}
			else script = args[i];
		}

		// HTTP_PROXY=http://127.0.0.1:PORT: the game-server stand-in answers there, in this process
		GameServer server = null;
		Uri proxy;
		if (Uri.TryCreate(Environment.GetEnvironmentVariable("HTTP_PROXY") ?? "", UriKind.Absolute, out proxy) && proxy.Host == "127.0.0.1" && !proxy.IsDefaultPort)
		{
			server = new GameServer();
			server.Start(proxy.Port);
			if (update != null)
				server.UpdateAnswer = "<Game_Version currentVersion=\"2\" isUpdateAvailable=\"" + (update != "none").ToString().ToLower() + "\" isForcedUpdate=\"" + (update == "forced").ToString().ToLower() + "\" />";
		}

		try
		{
			Boot.Start(dataDir, atScene0);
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
			Console.WriteLine("scene " + UnityEngine.Application.loadedLevelName + " is running; commands: tap, drag, swipe, key, gui, type, wait, turn, show, quit");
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
