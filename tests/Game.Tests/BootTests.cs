using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is one static player: tests that run it share this collection, so they never run at the same time.
[Collection("Engine")]
public class BootTests
{
	[Fact]
	public void BootsToTheMainScreen()
	{
		string dir = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
		try
		{
			Boot.Start(dir);
			Assert.Empty(Engine.Exceptions);
			Assert.Equal("MainScreen", Application.loadedLevelName);
			Assert.NotNull(GameObject.Find("UI/UIPool/MainScreen/thisTransform/MainGlobe/btn-Play"));
			Assert.Contains("btn-Play [tap]", Player.Show());
			Assert.Contains("text \"Play\"", Player.Show());
			Boot.Stop();
			Assert.True(File.Exists(Path.Combine(dir, "LevelData.dat")));
			Assert.True(File.Exists(Path.Combine(dir, "playerprefs.json")));
		}
		finally
		{
			Boot.Stop();
			Directory.Delete(dir, true);
		}
	}
}
