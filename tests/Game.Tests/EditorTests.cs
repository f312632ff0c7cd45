using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// The level editor of a creator build. Its unlock check stays in force: each test begins behind it by setting the editor's state.
[Collection("Engine")]
public class EditorTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N"));

	public EditorTests()
	{
		GameEditor.withCreator = true;
		Constants.LevelNo = "1";
		Constants.toggle = false;
	}

	public void Dispose()
	{
		Boot.Stop();
		GameEditor.withCreator = false;
		Constants.LevelNo = "1";
		Constants.toggle = false;
		Constants.showHelp = true;
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
	}

	// Opens the editor as the creator selector's Edit does, past its unlock prompt.
	static void OpenEditor()
	{
		Application.LoadLevel("GameEditor");
		Boot.Run(1f);
		Assert.Contains("Old Level Editor Detected", Player.Show());
		GameEditor editor = GameObject.Find("GameEditor").GetComponent<GameEditor>();
		typeof(GameEditor).GetField("isCreatorUpdated", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(editor, true);
		Boot.Run(0.1f);
	}

	static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Assert.Equal("", Player.Do(command));
	}

	// Level 4: a 4x4 board with an empty cell and a set candy, 12 moves, 3 colours (always a move to make), a score goal.
	static void MakeLevel4()
	{
		Do("gui Level", "type 4", "gui Rows", "type 4", "gui Cols", "type 4", "gui Generate",
			"gui 47 Empty", "gui Block_0_0",
			"gui Candy", "gui 3 Purple", "gui Candy_1_2", "gui Menu",
			"gui Objective", "gui Score", "gui Target Score", "type 500", "gui Moves", "type 12", "gui Colors", "type 3", "gui Stars", "type 400",
			"gui Menu", "gui Save");
	}

	[Fact]
	public void EditsSavesAndLoadsALevel()
	{
		Boot.Start(dir);
		OpenEditor();
		MakeLevel4();

		XElement level = XDocument.Load(Path.Combine(dir, "Level-4.xml")).Root;
		Assert.Equal(new[] { "47,46,46,46", "46,46,46,46", "46,46,46,46", "46,46,46,46" }, level.Descendants("BlockTag").Select(e => e.Value));
		Assert.Equal(new[] { "0,0,0,0", "0,0,3,0", "0,0,0,0", "0,0,0,0" }, level.Descendants("CandyTag").Select(e => e.Value));
		Assert.Equal("Moves", level.Element("Mode").Value);
		Assert.Equal("12", level.Element("NoOfMoves").Value);
		Assert.Equal("3", level.Element("NoOfColors").Value);
		Assert.Equal("True,False,False,False,False,False,False", level.Element("Objectives").Value);
		Assert.Equal("500", level.Element("TargetScore").Value);

		// cleared and loaded back, the board shows the level; saved again as level 5, every setting is the same
		Do("gui Clear", "gui Load");
		string screen = Player.Show();
		Assert.Contains("Block_0_0 sprite Empty", screen);
		Assert.Contains("Candy_1_2 sprite Purple", screen);
		Assert.Contains("Block_3_3 sprite Normal", screen);
		Assert.DoesNotContain("Block_4_0", screen);
		Do("gui Level", "type 5", "gui Save");
		Assert.Equal(File.ReadAllText(Path.Combine(dir, "Level-4.xml")), File.ReadAllText(Path.Combine(dir, "Level-5.xml")));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PlaysTheSavedLevel()
	{
		Boot.Start(dir);
		OpenEditor();
		MakeLevel4();

		// the game starts again and plays level 1; the creator selector in play switches to level 4
		// (with the in-level help off: the map's level 4 teaches the colour bomb on its own board)
		Boot.Start(dir);
		Constants.showHelp = false;
		Constants.LevelNo = "1";
		GameController.instance.SpawnUIScreen("GamePlay");
		GameController.instance.PushScreen("GamePlay");
		Boot.Run(3f);
		Do("gui", "gui Level Selector", "type 4", "gui Play", "wait 2");

		// the saved board: 4x4 cells, no candy in the empty cell, the set candy at 1_2, 12 moves (the level's first play had the 3 extra)
		Transform blocks = GameObject.Find("GamePlay/Board/_BlockRoot").transform;
		Transform candies = GameObject.Find("GamePlay/Board/_CandyRoot").transform;
		Assert.Equal(16, blocks.childCount);
		Assert.NotNull(blocks.FindChild("3_3"));
		Assert.Equal(15, candies.childCount);
		Vector3 cell = blocks.FindChild("1_2").position;
		Transform set = candies.Cast<Transform>().Single(t => Vector2.Distance(t.position, cell) < 0.01f);
		Assert.Equal("Candy_3", set.GetComponent<tk2dSprite>().spriteName);
		Assert.Contains("txt-moves text \"12\"", Player.Show());
		Assert.Empty(Engine.Exceptions);
	}

	// L6: a creator build's start copies every bundled level beside the saved ones, and the game plays level 9 from its copy.
	[Fact]
	public void CopiesTheLevelsAndPlaysFromTheCopy()
	{
		Boot.Start(dir);
		Boot.Run(1f);
		Assert.True(File.Exists(Path.Combine(dir, "Level-420.xml")));
		Assert.True(File.Exists(Path.Combine(dir, "Level-5_SP.xml")));
		string copy = Path.Combine(dir, "Level-9.xml");
		File.WriteAllText(copy, File.ReadAllText(copy).Replace("<NoOfMoves>25</NoOfMoves>", "<NoOfMoves>11</NoOfMoves>"));

		Constants.showHelp = false;
		Constants.LevelNo = "9";
		PlayerPrefs.SetInt("isExtraMovesClaimed", 0);
		GameController.instance.SpawnUIScreen("GamePlay");
		GameController.instance.PushScreen("GamePlay");
		Boot.Run(3f);
		Assert.Contains("txt-moves text \"11\"", Player.Show());
		Assert.Empty(Engine.Exceptions);
	}

	// No typed code unlocks the editor; "Ok, Thanks." leaves it for scene 0, whose bundle check then quits.
	[Fact]
	public void TheEditorStaysLocked()
	{
		Boot.Start(dir);
		Application.LoadLevel("GameEditor");
		Boot.Run(1f);
		Do("gui Still want to use editor? Enter unlock code to use it!", "type 1234", "gui Continue");
		Assert.Contains("Old Level Editor Detected", Player.Show());
		Assert.DoesNotContain("Generate", Player.Show());
		Do("gui Ok, Thanks.");
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
		Assert.True(Engine.QuitRequested);
	}
}
