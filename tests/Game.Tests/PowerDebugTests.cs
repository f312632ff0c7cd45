using System;
using System.IO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[Collection("Engine")]
public class PowerDebugTests
{
	readonly ITestOutputHelper o;
	public PowerDebugTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Dbg()
	{
		string dataDir = Path.Combine(Path.GetTempPath(), "pdbg-" + Guid.NewGuid().ToString("N"));
		Boot.Start(dataDir);
		Constants.LevelNo = Environment.GetEnvironmentVariable("PLEVEL");
		GameController.instance.SpawnUIScreen("GamePlay", false);
		GameController.instance.PushScreen("GamePlay");
		GameController.instance.DespawnUIScreen(GameObject.Find("MainScreen").transform);
		GamePlay gp = GameObject.Find("GamePlay").GetComponent<GamePlay>();
		Boot.Run(3f);
		o.WriteLine("swipe " + gp.canBeSwiped() + " paused " + GameController.instance.isGamePaused + " inuse " + GameController.instance.isPowerInUse + " touch " + GameController.instance.isTouchAvailable() + " help " + GameController.instance.isHelpOnScreen);
		foreach (string c in Environment.GetEnvironmentVariable("PDBG").Split('|')) o.WriteLine(c + " -> " + Player.Do(c));
		foreach (var e in Engine.Exceptions) o.WriteLine(e.ToString());
		if (Environment.GetEnvironmentVariable("PSHOW") != null) o.WriteLine(Player.Show());
		Boot.Stop();
	}
}
