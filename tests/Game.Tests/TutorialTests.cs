using System;
using System.IO;
using UnityEngine;
using Xunit;

// The help jobs (H1-H5) played through the host: the guided tutorial of level 1, the help gallery
// of the map's slider.
[Collection("Engine")]
public class TutorialTests : IDisposable
{
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "tutorial-" + Guid.NewGuid().ToString("N"));

	static string Do(params string[] commands)
	{
		string output = "";
		foreach (string command in commands)
			output += Player.Do(command);
		return output;
	}

	static string Text(string path)
	{
		GameObject go = GameObject.Find(path);
		Assert.True(go != null, "nothing at " + path);
		return go.GetComponent<TextMesh>().text;
	}

	public void Dispose()
	{
		Boot.Stop();
		if (Directory.Exists(dataDir))
			Directory.Delete(dataDir, true);
	}

	[Fact]
	public void H1_LevelOneTeachesMatchThreeThenTheStripedBalloonAndEnds()
	{
		Boot.Start(dataDir);
		UnityEngine.Random.InitState(7);
		Do("tap btn-Play", "wait 4");
		Assert.Equal("1", Constants.LevelNo);
		Assert.Equal("Swap two neighbouring balloons to make a line of 3 of the same colour.", Text("HelpMatch3/HelpBox1(Clone)/HelpText"));
		Assert.NotNull(GameObject.Find("HelpMatch3/Hand(Clone)"));

		Do("swipe 1 3 down", "wait 4");
		Assert.Null(GameObject.Find("HelpMatch3"));
		Assert.Equal("Match 4 balloons in a row to make a striped balloon.", Text("HelpMatch4/HelpBox1(Clone)/HelpText"));

		Do("swipe 3 1 right", "wait 4");
		Assert.Equal("Match the striped balloon to clear a whole row or column.", Text("HelpMatch4/HelpBox2(Clone)/HelpText"));

		Do("tap GamePlay/Board/_BlockRoot/5_2", "wait 5");
		Assert.Equal("Try to make striped balloons to clear the board faster.", Text("HelpMatch4/HelpBox(Clone)/HelpText"));
		Assert.NotNull(GameObject.Find("btnPurple(Clone)"));
		Do("tap btnPurple(Clone)", "wait 2");
		Assert.Null(GameObject.Find("HelpMatch4"));
		Assert.Null(GameObject.Find("GamePlay").GetComponent<HelpMatch4>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H2_TheSliderOpensTheHelpGalleryAndBackClosesIt()
	{
		Boot.Start(dataDir);
		GameController.LastUnlockedLevel = 2;
		PlayerPrefs.SetInt("GameLaunchedFirstTime", 1);
		Do("tap btn-Play", "wait 2", "tap btn-slider", "wait 1", "tap btn-Help", "wait 4");
		Assert.NotNull(GameObject.Find("Cameras").GetComponent<HelpAll>());
		Assert.Equal("Watch how it works.", Text("HelpAll/HelpBox4(Clone)/HelpText"));

		Do("key Escape", "wait 1");
		Assert.Null(GameObject.Find("HelpAll"));
		Assert.Null(GameObject.Find("Cameras").GetComponent<HelpAll>());
		Assert.Empty(Engine.Exceptions);
	}
}
